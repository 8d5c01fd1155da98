// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System.Drawing;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     Statistics of a region in kelvin; Sum is null for the difference of a delta measurement
    /// </summary>
    public class StatisticsValues
    {
        public Point HotSpot { get; set; }
        public Point ColdSpot { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Avg { get; set; }
        public double StdDev { get; set; }
        public double? Sum { get; set; }
    }
}
