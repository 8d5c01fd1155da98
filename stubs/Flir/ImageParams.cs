// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     FFF IMAGE_PARAMS record
    /// </summary>
    public class ImageParams
    {
        public double NormOffset { get; set; }
    }
}
