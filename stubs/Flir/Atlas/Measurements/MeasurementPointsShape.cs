// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System.Drawing;
using System.Linq;

namespace Flir.Atlas.Image.Measurements
{
    /// <summary>
    ///     A shape placed by a list of points: MeasurementPolyLine, MeasurementPolygon
    /// </summary>
    public abstract class MeasurementPointsShape : MeasurementShape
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

        public override bool IsEqual(MeasurementShape other) => other?.GetType() == GetType() && ((MeasurementPointsShape)other).points.SequenceEqual(points);

        public override void Copy(MeasurementShape source) => Points = ((MeasurementPointsShape)source).points;
    }
}
