/*
 * Names two histogram modes; Auto, value zero, is default(HistogramType).
 */
namespace ImgProc
{
    public enum HistogramType
    {
        Auto,
        Fixed
    }
}
