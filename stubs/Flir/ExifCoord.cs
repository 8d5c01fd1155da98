// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Cronos.IR.Formats
{
    public class ExifCoord
    {
        public double degrees;
        public double minutes;
        public double seconds;
        public byte direction;
    }
}
