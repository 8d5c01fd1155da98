/*
 * Plain records for stored results: each carries a timestamp, index and validity flag with min,
 * max and average values, and measurements add an id.
 */
using System;

namespace ImgProc
{
    public class MeasurementBase
    {
        public DateTime DateTime;
        public int Index;
        public bool IsValid { get; set; }
    }

    public class Measurement : MeasurementBase
    {
        public Flir.Atlas.Image.ThermalValue Min;
        public Flir.Atlas.Image.ThermalValue Max;
        public Flir.Atlas.Image.ThermalValue Avg;
        public Guid Id;
    }

    public class ImageResult : MeasurementBase
    {
        public Flir.Atlas.Image.ThermalValue Min;
        public Flir.Atlas.Image.ThermalValue Max;
        public Flir.Atlas.Image.ThermalValue Avg;
    }
}
