// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System.Drawing;

namespace Flir.Atlas.Image.Measurements
{
    /// <summary>
    ///     A shape placed by a rectangle: MeasurementRectangle, MeasurementEllipse
    /// </summary>
    public abstract class MeasurementRectangularShape : MeasurementShape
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

        public override bool IsEqual(MeasurementShape other) => other?.GetType() == GetType() && ((MeasurementRectangularShape)other).rectangle == rectangle;

        public override void Copy(MeasurementShape source) => Rectangle = ((MeasurementRectangularShape)source).rectangle;
    }
}
