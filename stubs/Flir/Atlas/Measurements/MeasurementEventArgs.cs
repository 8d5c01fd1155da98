// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;

namespace Flir.Atlas.Image.Measurements
{
    public class MeasurementEventArgs : EventArgs
    {
        internal MeasurementEventArgs(MeasurementShape shape)
        {
            MeasurementShape = shape;
        }

        public MeasurementShape MeasurementShape { get; }
    }
}
