// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Atlas.Image
{
    public class ThermalImageFile : ThermalImage
    {
        public ThermalImageFile()
        {
        }

        public ThermalImageFile(byte[] fff)
        {
            OpenFff(fff);
        }

        public void OpenFff(byte[] fff)
        {
            Open(fff);
        }
    }
}
