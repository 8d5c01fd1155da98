/*
 * Keeps a thermal image fed with a stream of FFF frames: Load parses each frame into FffBase,
 * passes the resulting file format to the thermal image, and refreshes the histogram on the first
 * frame and then every IntervalRefreshHistogram frames. The constructor links FffBase to the
 * thermal image's format before any frame arrives.
 */
using Flir.Atlas.Image;
using Flir.Cronos.IR.Formats;

namespace ImgProc
{
    public class LiveThermalImage : FffImage
    {
        ThermalImage thermalImage;

        public LiveThermalImage()
        {
            IntervalRefreshHistogram = 5;

            FffBase = new ManagedFffBase();

            ThermalImage = new ThermalImage();

            ThermalImage.Create("2BCCDA76-3A41-48ec-99D4-C3289324D535;IR;FFF", false);
            this.FffBase.SetIFormat(ThermalImage.IrsdkWrapper.Format);
        }

        public override Flir.Atlas.Image.ThermalImage ThermalImage
        {
            get
            {
                // Every read of this property takes the lock and calls Swap; Load uses the field
                // directly and does not trigger it.
                if (thermalImage != null)
                {
                    thermalImage.EnterLock();
                    try
                    {
                        thermalImage.Swap();
                    }
                    finally 
                    { 
                        thermalImage.ExitLock(); 
                    }
                }
                return thermalImage;
            }
            set 
            {
                thermalImage = value; 
            }
        }

        int FrameCount { get; set; }

        public bool Load(byte[] fff)
        {
            bool success = false;

            try
            {
                success = FffBase.Load(fff);

                if (success)
                {
                    var flirFileFormat = this.GetFlirFileFormat();
                    thermalImage.Load(flirFileFormat);

                    // With the default interval of 5 the histogram updates on the 1st, 5th, 10th,
                    // 15th frame and so on; an interval of 0 makes the modulus throw after the
                    // first frame, which the catch turns into false.
                    if (FrameCount++ == 0 || ((FrameCount % IntervalRefreshHistogram) == 0))
                    {
                        this.UpdateHistogram();
                    }
                }
                else
                {
                    // After a failed load, FffBase is reloaded from the thermal image's current
                    // data when there is any.
                    if (ThermalImage != null)
                    {
                        var data = thermalImage.GetData();

                        if (data != null)
                        {
                            FffBase.Load(data);
                        }
                    }
                }
            }
            catch
            {
                success = false;
            }
            return success;
        }

        public int IntervalRefreshHistogram { get; set; }

        public void DisableYCbCr()
        {
            FffBase.DisableYCbCr();
        }

        public void EnableYCbCr()
        {
            FffBase.EnableYCbCr();
        }
    }
}
