// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System.Drawing;

namespace Flir.Atlas.Image.Measurements
{
    /// <summary>
    ///     Items pixels from Start to the right
    /// </summary>
    public class ScanLine
    {
        public Point Start { get; set; }
        public int Items { get; set; }
    }
}
