/*
 * Stitches several radiometric JPEG files into one image. Create opens every file to register its
 * format with a Cronos Panorama, reopens the first file as the base, lets the panorama write the
 * stitched result into that base's format, and round-trips it through a memory stream so the
 * returned JpgThermalImage is opened from the stitched data.
 */
using Flir.Cronos.ImageProcessing;
using System.Collections.Generic;
using System.IO;

namespace ImgProc
{
    public class Panorama
    {
        static Flir.Cronos.ImageProcessing.Blending ConvertBlendingModeToCronos(global::ImgProc.Blending mode)
        {
            switch (mode)
            {
                // Unknown values fall through to None.
                default:
                case global::ImgProc.Blending.None:
                    return Flir.Cronos.ImageProcessing.Blending.None;

                case global::ImgProc.Blending.Average:
                    return Flir.Cronos.ImageProcessing.Blending.Average;

                case global::ImgProc.Blending.Smooth:
                    return Flir.Cronos.ImageProcessing.Blending.Smooth;
            }
        }

        /// <summary>
        /// this can be slow since it actually loads you jpgs and concatenates them together for you.
        /// </summary>
        public static JpgThermalImage Create(List<string> listOfJpgs, ImgProc.Blending mode = ImgProc.Blending.Smooth)
        {
            List<JpgThermalImage> openedImages = new List<JpgThermalImage>();
            List<ImageData> images = new List<ImageData>();
            Flir.Cronos.ImageProcessing.Panorama panorama = null;
            try
            {
                foreach (var path in listOfJpgs)
                {
                    using (var str = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        JpgThermalImage thm = new JpgThermalImage();
                        thm.Open(str);
                        // Inputs stay open until the finally block, where they are disposed
                        // together with the panorama, also when an exception is thrown.
                        openedImages.Add(thm);
                        var imgData = new ImageData(thm.ThermalImage.IrsdkWrapper.Format);
                        images.Add(imgData);
                    }
                }

                panorama = new Flir.Cronos.ImageProcessing.Panorama
                {
                    BlendingAlgorithm = ConvertBlendingModeToCronos(mode)
                };

                panorama.RegisterImages(images);

                var jpg = new JpgThermalImage();

                // The first path is the base image, so the list needs at least one entry.
                using (var str = new FileStream(listOfJpgs[0], FileMode.Open, FileAccess.Read))
                {
                    jpg.Open(str);

                    panorama.CreatePanorama(0, jpg.ThermalImage.IrsdkWrapper.Format);

                    using (var ms = new MemoryStream())
                    {
                        jpg.ThermalImage.IrsdkWrapper.Format.Save(ms);
                        ms.Position = 0;
                        // Reopening from the saved bytes rebuilds the wrapper's FFF and Exif state
                        // from the stitched result; the caller owns and disposes the returned
                        // image.
                        jpg.Open(ms);
                    }
                }

                return jpg;
            }
            finally
            {
                foreach (var j in openedImages)
                {
                    j.Dispose();
                }

                panorama?.Dispose();
            }
        }
    }
}
