// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using Flir.Cronos.IR.Formats;

namespace Flir.Atlas.Image
{
    /// <summary>
    ///     The image's fusion with its visual image (FFF FUSION record)
    /// </summary>
    public class Fusion
    {
        readonly IRFormat format;

        internal Fusion(IRFormat format)
        {
            this.format = format;
            PictureInPicture = new PictureInPicture(format);
        }

        public PictureInPicture PictureInPicture { get; }

        /// <summary>
        ///     Writes the picture-in-picture area into the image data, so that it is saved
        /// </summary>
        public void ApplyPIP()
        {
            format.Fff?.SetFusionRecord(format.Frame.Get(FffData.FUSION));
        }
    }
}
