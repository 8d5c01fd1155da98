// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System.Drawing;
using System.Linq;

namespace Flir.Atlas.Image.Measurements
{
    public class MeasurementPolyLine : MeasurementShape
    {
        Point[] points;

        public Point[] Points
        {
            get => (Point[])points.Clone();
            set
            {
                points = (Point[])value.Clone();
                OnChanged();
            }
        }

        public override bool IsEqual(MeasurementShape other) => other is MeasurementPolyLine shape && shape.points.SequenceEqual(points);

        public override void Copy(MeasurementShape source) => Points = ((MeasurementPolyLine)source).points;
    }
}
