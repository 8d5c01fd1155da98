/*
 * Names three recorder states; Stopped, value zero, is default(RecorderState).
 */
namespace ImgProc.Recorder
{
    public enum RecorderState
    {
        Stopped,
        Recording,
        Paused
    }
}
