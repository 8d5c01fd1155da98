// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     Statistics of a whole frame, in kelvin
    /// </summary>
    public class ImageResults
    {
        public double ImageMin { get; set; }
        public double ImageMax { get; set; }
        public double ImageAvg { get; set; }
        public DateTime DateTime { get; set; }
    }
}
