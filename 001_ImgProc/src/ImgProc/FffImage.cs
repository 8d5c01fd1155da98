/*
 * Builds a standalone JpgThermalImage from the current formatted FFF data while holding the
 * thermal image's lock. The finally block releases the lock even when formatting returns null and
 * the method throws.
 */
using System;

namespace ImgProc
{
    public abstract class FffImage : ThermalImageBase
    {
        public JpgThermalImage GetImage()
        {
            ThermalImage.EnterLock();

            try
            {
                var fff = this.FffBase.GetFormattedFff();
                if (fff == null)
                {
                    throw new System.InvalidOperationException("Invalid formatted fff data");
                }
                JpgThermalImage jpg = new JpgThermalImage();
                // The new image inherits this image's current upsample setting.
                jpg.OpenFromFff(fff, this.IsUpsampleEnabled);

                return jpg;
            }
            finally
            {
                ThermalImage.ExitLock();
            }
        }
    }

    
}
