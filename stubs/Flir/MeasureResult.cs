// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     Statistics of one measurement shape on one frame, in kelvin
    /// </summary>
    public class MeasureResult
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public double Avg { get; set; }
        public DateTime DateTime { get; set; }
    }
}
