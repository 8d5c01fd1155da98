/*
 * Names three plot states; Idle, value zero, is default(PlotState).
 */
namespace ImgProc.Plot
{
    public enum PlotState
    {
        Idle,
        Working,
        Suspended
    }
}
