/*
 * Names three blending modes; None, value zero, is default(Blending).
 */
namespace ImgProc
{
    public enum Blending
    {
        None,
        Average,
        Smooth
    }
}
