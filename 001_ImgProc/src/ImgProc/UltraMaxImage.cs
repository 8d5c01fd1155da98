/*
 * Exposes a JpgThermalImage's super-resolution frames: the count is read once at construction,
 * Select picks a frame and reloads the image, and Convert delegates conversion.
 */
using ImgProc;
using System;

namespace ImgProc
{
    public class UltraMaxImage
    {
        internal UltraMaxImage(JpgThermalImage jpgThermalImage)
        {
            this.JpgThermalImage = jpgThermalImage;

            // Not refreshed after Convert or Select.
            this.Frames = jpgThermalImage.JpgHelper.GetCountSuperResolutionFrames();
        }

        public JpgThermalImage JpgThermalImage { get; }
        public void Convert()
        {
            this.JpgThermalImage.ConvertToUltraMax();
        }


        public int Frames { get; }

        public void Select(int index)
        {
            this.JpgThermalImage.JpgHelper.SelectFrame(index);
            this.JpgThermalImage.ReloadFff();
        }
    }
}
