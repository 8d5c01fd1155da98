// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Drawing;
using System.Linq;
using Flir.Cronos.IR.Formats;

namespace Flir.Atlas.Image
{
    /// <summary>
    ///     Area of the thermal image shown over the visual image, in thermal pixels; the whole image unless the FUSION record sets one
    /// </summary>
    public class PictureInPicture
    {
        readonly IRFormat format;

        internal PictureInPicture(IRFormat format)
        {
            this.format = format;
        }

        public Rectangle Area
        {
            get
            {
                var fusion = format.Frame.Get(FffData.FUSION);
                return fusion.Length < 40 ? new Rectangle(0, 0, format.Frame.Width, format.Frame.Height)
                                          : new Rectangle(BitConverter.ToInt32(fusion, 24), BitConverter.ToInt32(fusion, 28), BitConverter.ToInt32(fusion, 32), BitConverter.ToInt32(fusion, 36));
            }
            set
            {
                var area = new[] { value.X, value.Y, value.Width, value.Height }.SelectMany(BitConverter.GetBytes);
                format.Frame.Set(FffData.FUSION, format.Frame.Get(FffData.FUSION).Take(24).Concat(area).ToArray());
            }
        }
    }
}
