// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.FormatPlugin.IRSDK.Fff
{
    /// <summary>
    ///     Application data of a frame (FFF APPDATA record)
    /// </summary>
    public class ApplicationData
    {
        public ApplicationData(byte[] data, short identifier)
        {
            Data = data;
            Identifier = identifier;
        }

        public byte[] Data { get; }
        public short Identifier { get; }
    }
}
