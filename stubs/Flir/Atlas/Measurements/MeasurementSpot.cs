// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System.Drawing;

namespace Flir.Atlas.Image.Measurements
{
    public class MeasurementSpot : MeasurementShape
    {
        Point point;

        public Point Point
        {
            get => point;
            set
            {
                point = value;
                OnChanged();
            }
        }

        public int X => point.X;

        public int Y => point.Y;

        public override bool IsEqual(MeasurementShape other) => other is MeasurementSpot spot && spot.point == point;

        public override void Copy(MeasurementShape source) => Point = ((MeasurementSpot)source).point;
    }
}
