// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Flir.Atlas.Image.Measurements
{
    /// <summary>
    ///     The measurement shapes of an image, named by kind and number (Sp1, Bx1, ...)
    /// </summary>
    public class MeasurementShapeCollection : IEnumerable<MeasurementShape>
    {
        readonly List<MeasurementShape> shapes = new List<MeasurementShape>();

        public event EventHandler<MeasurementEventArgs> Added;
        public event EventHandler<MeasurementEventArgs> Removed;
        public event EventHandler<MeasurementEventArgs> Changed;

        public MeasurementSpot Add(Point point) => Insert(new MeasurementSpot { Point = point }, "Sp");

        public MeasurementLine Add(Point start, Point end) => Insert(new MeasurementLine { Start = start, End = end }, "Li");

        public MeasurementPolyLine AddPolyLine(Point[] points) => Insert(new MeasurementPolyLine { Points = points }, "Pl");

        public MeasurementRectangle Add(Rectangle rectangle) => Insert(new MeasurementRectangle { Rectangle = rectangle }, "Bx");

        public MeasurementEllipse AddEllipse(Rectangle rectangle) => Insert(new MeasurementEllipse { Rectangle = rectangle }, "El");

        public MeasurementPolygon Add(Point[] points) => Insert(new MeasurementPolygon { Points = points }, "Po");

        public MeasurementDelta Add(string measurement1, MeasurementValueType valueMember1, string measurement2, MeasurementValueType valueMember2)
        {
            return Insert(new MeasurementDelta(measurement1, valueMember1, measurement2, valueMember2), "Dt");
        }

        T Insert<T>(T shape, string prefix) where T : MeasurementShape
        {
            int n = 1;
            while (shapes.Any(s => s.Name == prefix + n))
            {
                n++;
            }
            shape.Name = prefix + n;
            shape.Owner = this;
            shapes.Add(shape);
            Added?.Invoke(this, new MeasurementEventArgs(shape));
            return shape;
        }

        public bool Remove(MeasurementShape shape)
        {
            if (!shapes.Remove(shape))
            {
                return false;
            }
            shape.Owner = null;
            Removed?.Invoke(this, new MeasurementEventArgs(shape));
            return true;
        }

        public void Clear()
        {
            foreach (var shape in shapes.ToList())
            {
                Remove(shape);
            }
        }

        public IEnumerable<MeasurementDelta> MeasurementDeltas => shapes.OfType<MeasurementDelta>().ToList();

        internal void OnChanged(MeasurementShape shape)
        {
            Changed?.Invoke(this, new MeasurementEventArgs(shape));
        }

        public IEnumerator<MeasurementShape> GetEnumerator() => shapes.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
