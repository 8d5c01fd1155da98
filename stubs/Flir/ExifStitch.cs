// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Cronos.IR.Formats
{
    public class ExifStitch
    {
        public uint StitchXCoor;
        public uint StitchYCoor;
        public uint StitchSeqID;
        public uint StitchLastImage;
    }
}
