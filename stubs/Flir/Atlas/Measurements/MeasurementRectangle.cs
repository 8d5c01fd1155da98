// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System.Drawing;

namespace Flir.Atlas.Image.Measurements
{
    public class MeasurementRectangle : MeasurementShape
    {
        Rectangle rectangle;

        public Rectangle Rectangle
        {
            get => rectangle;
            set
            {
                rectangle = value;
                OnChanged();
            }
        }

        public Point Location => rectangle.Location;

        public int Width => rectangle.Width;

        public int Height => rectangle.Height;

        public override bool IsEqual(MeasurementShape other) => other is MeasurementRectangle shape && shape.rectangle == rectangle;

        public override void Copy(MeasurementShape source) => Rectangle = ((MeasurementRectangle)source).rectangle;
    }
}
