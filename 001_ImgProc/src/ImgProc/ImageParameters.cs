/*
 * Carries one double, NormOffset, which stays zero until set.
 */
namespace ImgProc
{
    public class ImageParameters
    {
        public double NormOffset { get; set; }
    }
}
