// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System.Drawing;

namespace Flir.Atlas.Image.Measurements
{
    public class MeasurementLine : MeasurementShape
    {
        Point start, end;

        public Point Start
        {
            get => start;
            set
            {
                start = value;
                OnChanged();
            }
        }

        public Point End
        {
            get => end;
            set
            {
                end = value;
                OnChanged();
            }
        }

        public override bool IsEqual(MeasurementShape other) => other is MeasurementLine line && line.start == start && line.end == end;

        public override void Copy(MeasurementShape source)
        {
            var line = (MeasurementLine)source;
            start = line.start;
            End = line.end;
        }
    }
}
