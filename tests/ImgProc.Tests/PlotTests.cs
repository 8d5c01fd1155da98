/*
 * Tests a time-temperature plot over a recorded sequence. A helper opens a three-frame sequence,
 * adds a spot and a box, and subscribes both shapes and the whole image. It then runs the plot's
 * worker and blocks until the worker reports Idle with all per-frame values computed. The tests
 * read the plot only after such a wait. They check the events and per-frame statistics,
 * recomputation after edits to shapes, parameters, crop and rotation, SeriesRemoved on removal,
 * and that Subscribe finishes while another thread holds the sequence's lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Flir.Atlas.Image.Measurements;
using ImgProc.Plot;
using Xunit;
using static ImgProc.Tests.Samples;

namespace ImgProc.Tests
{
    public class PlotTests
    {
        /// <summary>
        ///     A plot of a spot and a box on a three-frame sequence, run; Events holds the plot's event args in order
        /// </summary>
        sealed class Watched : IDisposable
        {
            public readonly SequenceThermalImage Seq = OpenSeq(Record(Frame(0), Frame(1), Frame(2)));
            public readonly TimeTemperaturePlot Plot;
            /// <summary>
            /// Concurrent, since the plot raises its events on its worker thread while the test
            /// thread reads them.
            /// </summary>
            public readonly ConcurrentQueue<EventArgs> Events = new ConcurrentQueue<EventArgs>();
            readonly AutoResetEvent idle = new AutoResetEvent(false);
            /// <summary>
            /// Written by StateUpdated on the worker and read in Settle's loop; volatile so the
            /// loop sees each write.
            /// </summary>
            volatile bool isIdle;

            /// <param name="before">What is done to the sequence before its plot is made</param>
            public Watched(Action<SequenceThermalImage> before = null)
            {
                // Runs before any shape is added or the plot taken, so the plot starts from the
                // changed sequence.
                before?.Invoke(Seq);
                Seq.ThermalImage.Measurements.Add(new Point(3, 4));
                Seq.ThermalImage.Measurements.Add(new Rectangle(1, 1, 3, 2));
                Plot = Seq.PlotManager;
                // Records whether the latest state is Idle, then wakes Settle so it checks again.
                Plot.StateUpdated += (s, e) => { Events.Enqueue(e); isIdle = e.State == PlotState.Idle; idle.Set(); };
                Plot.Updated += (s, e) => Events.Enqueue(e);
                Plot.MeasurementPlotValueUpdated += (s, e) => Events.Enqueue(e);
                Plot.ImagePlotValueUpdated += (s, e) => Events.Enqueue(e);
                foreach (var shape in Seq.ThermalImage.Measurements)
                    Plot.Subscribe(shape);
                Plot.SubscribeToImage();
                Plot.Run();
                Settle();
            }

            /// <summary>
            ///     Waits until the worker has reported Idle with every value computed
            /// </summary>
            public void Settle()
            {
                // Idle alone is not enough while values are still invalid. Each pass waits up to
                // 10 s for a state change and fails the test if none comes. MeasurementShapes is
                // null once unsubscribed, and the shape check then passes.
                while (!isIdle || Plot.ImageMeasurements.Any(m => !m.IsValid)
                       || (Plot.MeasurementShapes?.Any(s => s.Measurements.Any(m => !m.IsValid)) ?? false))
                    Assert.True(idle.WaitOne(10000), "The plot worker did not get idle");
            }

            /// <summary>
            ///     Min, max, average of each frame of the watched sequence, measured on it directly
            /// </summary>
            public double[] Expected(Func<Measurements, Statistics> stats)
            {
                // Moves through every frame, measures it directly and flattens min, max and
                // average per frame, the order Values uses, so the result compares with a plot
                // series.
                var result = Enumerable.Range(0, Seq.Count).SelectMany(i => { Seq.MoveTo(i); var s = stats(Seq.Measurements); return new[] { s.Min.Value, s.Max.Value, s.Avg.Value }; }).ToArray();
                // Back to frame 0, so later checks see the first frame again.
                Seq.First();
                return result;
            }

            public void Dispose()
            {
                Plot.Stop();
                Seq.Dispose();
            }
        }

        static double[] Values(IEnumerable<Measurement> m) => m.SelectMany(v => new[] { v.Min.Value, v.Max.Value, v.Avg.Value }).ToArray();

        static double[] Values(IEnumerable<ImageResult> m) => m.SelectMany(v => new[] { v.Min.Value, v.Max.Value, v.Avg.Value }).ToArray();

        [Fact]
        public void PlotsEachFrameOfTheSubscribedShapesAndImage()
        {
            using var w = new Watched();
            var (seq, plot, events) = (w.Seq, w.Plot, w.Events);
            Assert.Equal(new[] { PlotState.Working, PlotState.Idle }, events.OfType<PlotStateEventArgs>().Select(e => e.State));
            Assert.Equal(new[] { 0, 1, 2 }, events.OfType<PlotUpdatedEventArgs>().Select(e => e.Index));
            Assert.Equal(6, events.OfType<MeasurementPlotValueUpdatedEventArgs>().Count());
            Assert.Equal(new[] { 0, 1, 2 }, events.OfType<ImagePlotValueUpdatedEventArgs>().Select(e => e.Measurement.Index));
            // Frame k is 300 + x + 10 y + 100 k kelvin: spot (3, 4); box x 1..3, y 1..2; the whole 8 x 6 image
            var shapes = plot.MeasurementShapes;
            // Spot (3, 4) is 343 + 100 k, and its min, max and average coincide.
            Assert.Equal(new double[] { 343, 343, 343, 443, 443, 443, 543, 543, 543 }, Values(shapes[0].Measurements));
            // Box min is pixel (1, 1) = 311, max (3, 2) = 323, average 317, each plus 100 k.
            Assert.Equal(new double[] { 311, 323, 317, 411, 423, 417, 511, 523, 517 }, Values(shapes[1].Measurements));
            // Whole image: min 300, max 300 + 7 + 50 = 357, and average their midpoint 328.5,
            // since the grid rises evenly.
            Assert.Equal(new[] { 300, 357, 328.5, 400, 457, 428.5, 500, 557, 528.5 }, Values(plot.ImageMeasurements));
            var all = shapes.SelectMany(s => s.Measurements).Concat<MeasurementBase>(plot.ImageMeasurements).ToList();
            Assert.Equal(new[] { 0, 1, 2, 0, 1, 2, 0, 1, 2 }, all.Select(m => m.Index));
            // Each value is valid and stamped with the timestamp of its own frame.
            Assert.All(all, m => Assert.Equal((true, seq.GetTimestamps()[m.Index]), (m.IsValid, m.DateTime)));
            Assert.Equal(seq.ThermalImage.Measurements.Select(s => s.Identity), shapes.Select(s => s.IdentityOriginal));
            // Each value's Id is its shape's original identity.
            Assert.Equal(shapes[1].IdentityOriginal, shapes[1].Measurements[2].Id);

            plot.Stop();
            Assert.Equal(PlotState.Suspended, plot.State);
            var removed = new List<Guid>();
            plot.SeriesRemoved += (s, e) => removed.Add(e.Id);
            // Unsubscribe raises SeriesRemoved for the subscribed shapes in their order and drops
            // both series.
            plot.Unsubscribe();
            Assert.Equal(seq.ThermalImage.Measurements.Select(s => s.Identity), removed);
            Assert.Null(plot.MeasurementShapes);
            Assert.Null(plot.ImageMeasurements);
        }

        [Fact]
        public void ChangesToTheWatchedSequenceAreComputedAgain()
        {
            using var w = new Watched();
            var (seq, plot) = (w.Seq, w.Plot);
            var spot = (MeasurementSpot)seq.ThermalImage.Measurements.First();
            var box = (MeasurementRectangle)seq.ThermalImage.Measurements.Last();

            // New box x 4..5, y 2..4: min 300 + 4 + 20 = 324, max 300 + 5 + 40 = 345, average
            // 334.5.
            box.Rectangle = new Rectangle(4, 2, 2, 3);
            w.Settle();
            Assert.Equal(new double[] { 324, 345, 334.5, 424, 445, 434.5, 524, 545, 534.5 }, Values(plot.MeasurementShapes[1].Measurements));

            // a subscribed delta follows its spot; the plot syncs its own copies, not the sequence's shapes
            var delta = seq.ThermalImage.Measurements.Add(spot.Name, MeasurementValueType.Max, box.Name, MeasurementValueType.Min);
            plot.Subscribe(delta);
            var changed = new List<MeasurementShape>();
            seq.ThermalImage.Measurements.Changed += (s, e) => changed.Add(e.MeasurementShape);
            spot.Point = new Point(5, 1);
            w.Settle();
            // Only the moved spot raises Changed on the sequence's collection.
            Assert.Equal(new MeasurementShape[] { spot }, changed);
            // The spot moved to (5, 1) reads 315 and the box's min is 324. Both rise 100 per
            // frame, so all nine values of the delta are 315 - 324 = -9.
            Assert.Equal(Enumerable.Repeat(315.0 - 324, 9), Values(plot.MeasurementShapes[2].Measurements));
            // Removing the delta drops its series, so indexes 0 and 1 stay the spot and the box.
            seq.ThermalImage.Measurements.Remove(delta);

            seq.ThermalImage.ThermalParameters.Emissivity = 0.5;
            w.Settle();
            // A new emissivity changes every frame's values, and the plot must match measurements
            // taken on the sequence itself.
            Assert.Equal(w.Expected(m => m.GetStatistics(new[] { spot.Point })), Values(plot.MeasurementShapes[0].Measurements));
            Assert.Equal(w.Expected(m => m.GetStatistics(box.Rectangle)), Values(plot.MeasurementShapes[1].Measurements));
            Assert.Equal(w.Expected(m => m.GetStatistics(new Rectangle(0, 0, Width, Height))), Values(plot.ImageMeasurements));
            // With emissivity 0.5 the computed maximum lies above the 357 set in the frame.
            Assert.True(plot.ImageMeasurements[0].Max.Value > 357);

            var removed = new List<Guid>();
            plot.SeriesRemoved += (s, e) => removed.Add(e.Id);
            seq.ThermalImage.Measurements.Remove(spot);
            // SeriesRemoved is raised within Remove, before any Settle.
            Assert.Equal(new[] { spot.Identity }, removed);
            Assert.Equal(new[] { box.Identity }, plot.MeasurementShapes.Select(s => s.IdentityOriginal));

            var whole = Values(plot.ImageMeasurements);
            seq.SetCrop(new Rectangle(2, 1, 3, 2));
            w.Settle();
            // The image series follows the crop: its expected values are the whole 3 x 2 cropped
            // image.
            Assert.Equal(w.Expected(m => m.GetStatistics(new Rectangle(0, 0, 3, 2))), Values(plot.ImageMeasurements));
            seq.ResetCrop();
            w.Settle();
            Assert.Equal(whole, Values(plot.ImageMeasurements));

            // disposing the watched sequence closes the plot and ends its worker
            seq.Dispose();
            Assert.Equal(PlotState.Suspended, plot.State);

            // a plot made after the sequence was turned, cropped and given other parameters measures what it shows
            using var late = new Watched(s => { s.Rotation = 90; s.SetCrop(new Rectangle(0, 1, 6, 6)); s.ThermalImage.ThermalParameters.Emissivity = 0.7; });
            Assert.Equal(late.Expected(m => m.GetStatistics(new[] { new Point(3, 4) })), Values(late.Plot.MeasurementShapes[0].Measurements));
            // The crop is 6 x 6, so the image series measures that whole area.
            Assert.Equal(late.Expected(m => m.GetStatistics(new Rectangle(0, 0, 6, 6))), Values(late.Plot.ImageMeasurements));

            // a subscription goes on while another thread holds the sequence's lock and adds a shape
            var other = OpenSeq(Record(Frame(0)));
            var first = other.ThermalImage.Measurements.Add(new Point(3, 4));
            var otherPlot = other.PlotManager;
            var locked = new ManualResetEventSlim();
            // Takes the lock, signals, then holds it 200 ms while adding a shape, so Subscribe
            // starts while the lock is held and the add happens under it.
            var adding = Task.Factory.StartNew(() =>
            {
                other.ThermalImage.EnterLock();
                locked.Set();
                Thread.Sleep(200);
                other.ThermalImage.Measurements.Add(new Point(1, 1));
                other.ThermalImage.ExitLock();
            }, TaskCreationOptions.LongRunning);
            // Subscribe starts only once the lock is taken.
            locked.Wait();
            var subscribing = Task.Factory.StartNew(() => otherPlot.Subscribe(first), TaskCreationOptions.LongRunning);
            // Both tasks ending within 10 s shows that neither blocks the other for good.
            Assert.True(Task.WaitAll(new[] { adding, subscribing }, 10000), "Subscribe and the shape's Added event wait on each other");
            // Only the subscribed shape is plotted, not the one the other thread added.
            Assert.Equal(first.Identity, Assert.Single(otherPlot.MeasurementShapes).IdentityOriginal);
            other.Dispose();
        }
    }
}
