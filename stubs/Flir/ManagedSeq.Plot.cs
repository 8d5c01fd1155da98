// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Flir.Atlas.Image.Measurements;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     What a time-temperature plot needs: a second view of a sequence, and statistics of its selected frame. A pixel
    ///     belongs to a shape when its centre lies inside it; a line takes the pixels it passes through.
    /// </summary>
    public partial class ManagedSeq
    {
        /// <summary>
        ///     Opens stream as a second view of the sequence that source shows: the same frames, its own selection,
        ///     rotation, crop and thermal parameters
        /// </summary>
        public void Open(Stream stream, ManagedSeq source, bool upsample)
        {
            this.source = stream;
            start = source.start;
            frames = source.frames;
            selectedIndex = 0;
            StartFrom(source);
            Open(frames.FirstOrDefault()?.ToArray(), upsample);
        }

        /// <summary>
        ///     Statistics, on the selected frame, of the measurement shape with this identity in the linked image; a delta
        ///     gives its difference as min, max and average. Null when there is no such shape or none of its pixels is in
        ///     the frame.
        /// </summary>
        public MeasureResult GetStats(Guid identity)
        {
            var shape = Format?.Measurements.FirstOrDefault(s => s.Identity == identity);
            var stats = shape == null ? null : shape is MeasurementDelta delta ? Difference(delta) : Stats(Pixels(shape));
            return stats == null ? null : new MeasureResult { Min = stats.Min, Max = stats.Max, Avg = stats.Avg, DateTime = SelectedTime };
        }

        /// <summary>
        ///     Statistics of the whole selected frame
        /// </summary>
        public ImageResults GetStats()
        {
            var frame = Shown;
            var stats = Statistics(frame, Pixels(new Rectangle(0, 0, frame.Width, frame.Height)), null, null);
            return new ImageResults { ImageMin = stats.Min, ImageMax = stats.Max, ImageAvg = stats.Avg, DateTime = SelectedTime };
        }

        DateTime SelectedTime => DateTimeOffset.FromUnixTimeMilliseconds(UnixTimeInMilli(frames[selectedIndex])).DateTime;

        StatisticsValues Stats(IEnumerable<Point> pixels)
        {
            var frame = Shown;
            var inside = pixels.Where(p => p.X >= 0 && p.Y >= 0 && p.X < frame.Width && p.Y < frame.Height).Distinct().ToList();
            return inside.Count == 0 ? null : Statistics(frame, inside, null, null);
        }

        StatisticsValues Difference(MeasurementDelta delta)
        {
            double? Value(string name, MeasurementValueType type)
            {
                var shape = Format.Measurements.FirstOrDefault(s => s.Name == name && !(s is MeasurementDelta));
                var stats = shape == null ? null : Stats(Pixels(shape));
                return stats == null ? null : type == MeasurementValueType.Min ? stats.Min : type == MeasurementValueType.Max ? stats.Max : stats.Avg;
            }
            var value = Value(delta.Measurement1, delta.ValueMember1) - Value(delta.Measurement2, delta.ValueMember2);
            return value == null ? null : new StatisticsValues { Min = value.Value, Max = value.Value, Avg = value.Value };
        }

        static IEnumerable<Point> Pixels(MeasurementShape shape)
        {
            switch (shape)
            {
                case MeasurementSpot spot:
                    return new[] { spot.Point };
                case MeasurementRectangle box:
                    return Pixels(box.Rectangle);
                case MeasurementEllipse ellipse:
                    var r = ellipse.Rectangle;
                    return Area(r, (x, y) => Math.Pow((x - r.X) / r.Width * 2 - 1, 2) + Math.Pow((y - r.Y) / r.Height * 2 - 1, 2) <= 1);
                case MeasurementLine line:
                    return Line(line.Start, line.End);
                case MeasurementPolyLine polyLine:
                    return polyLine.Points.Zip(polyLine.Points.Skip(1), Line).SelectMany(l => l);
                case MeasurementPolygon polygon:
                    var p = polygon.Points;
                    var edges = p.Zip(p.Skip(1).Append(p[0]), (a, b) => (a, b)).ToList();
                    return Area(Rectangle.FromLTRB(p.Min(q => q.X), p.Min(q => q.Y), p.Max(q => q.X), p.Max(q => q.Y)),
                                (x, y) => edges.Count(e => (e.a.Y > y) != (e.b.Y > y) && x < e.a.X + (y - e.a.Y) * (e.b.X - e.a.X) / (e.b.Y - e.a.Y)) % 2 == 1);
                default:
                    return Enumerable.Empty<Point>();
            }
        }

        /// <summary>
        ///     Pixels of bounds whose centre (x, y) is inside
        /// </summary>
        static IEnumerable<Point> Area(Rectangle bounds, Func<double, double, bool> inside)
        {
            return Pixels(bounds).Where(q => inside(q.X + 0.5, q.Y + 0.5));
        }

        static IEnumerable<Point> Line(Point a, Point b)
        {
            int n = Math.Max(Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y));
            return Enumerable.Range(0, n + 1).Select(i => n == 0 ? a : new Point((int)Math.Round(a.X + (double)(b.X - a.X) * i / n), (int)Math.Round(a.Y + (double)(b.Y - a.Y) * i / n)));
        }
    }
}
