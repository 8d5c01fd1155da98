/*
 * Helpers for System.Drawing bitmaps: writing JPEG to a file or stream at a chosen quality, and
 * copying any bitmap into a new 32-bit ARGB bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace ImgProc
{
    internal static class ImageExtensions
    {
        public static void SaveJpeg(this Image img, string filePath, long quality)
        {
            var encoderParameters = new EncoderParameters(1);
            // The GDI+ quality parameter runs from 0 to 100; JpgThermalImage passes 90.
            encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
            img.Save(filePath, GetEncoder(ImageFormat.Jpeg), encoderParameters);
        }

        public static void SaveJpeg(this Image img, System.IO.Stream stream, long quality)
        {
            var encoderParameters = new EncoderParameters(1);
            encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
            img.Save(stream, GetEncoder(ImageFormat.Jpeg), encoderParameters);
        }

        static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            // Single throws InvalidOperationException if no codec, or more than one, has the JPEG
            // format GUID.
            return ImageCodecInfo.GetImageDecoders().Single(codec => codec.FormatID == format.Guid);
        }

        public static Bitmap ImageTo32bpp(this System.Drawing.Bitmap img)
        {
            // Drawing onto a new 32bpp ARGB canvas of the same size converts any source pixel
            // format; the source is left unchanged and the caller owns the returned bitmap.
            var clone = new System.Drawing.Bitmap(img.Width, img.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(clone))
            {
                gr.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height));
                return clone;
            }
        }
    }
}
