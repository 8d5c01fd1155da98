using System;
using System.Drawing;
using System.IO;
using Flir;
using ImgProc.Recorder;
using Xunit;

namespace ImgProc.Tests
{
    /// <summary>
    ///     Thermal images of known temperature grids, made through the camera stand-in, and what the tests read from them
    /// </summary>
    internal static class Samples
    {
        public const int Width = 8, Height = 6;

        /// <summary>
        /// A fixed base time makes every frame's timestamp known to the tests.
        /// </summary>
        public static readonly DateTimeOffset Time = DateTimeOffset.FromUnixTimeMilliseconds(1700000000000);

        /// <summary>
        /// A new instance on each access.
        /// </summary>
        public static CameraStandIn Camera => new CameraStandIn("Cam T8", "SN4711");

        public static float[,] Scene(int width, int height, Func<int, int, float> kelvin)
        {
            // Indexed [y, x], so enumerating it goes row by row, the order Values returns.
            var grid = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    grid[y, x] = kelvin(x, y);
            return grid;
        }

        /// <summary>
        ///     Width x Height grid: pixel (x, y) is 300 + x + 10 y kelvin, plus warm
        /// </summary>
        public static float[,] Grid(float warm = 0) => Scene(Width, Height, (x, y) => 300 + x + 10 * y + warm);

        /// <summary>
        /// Every frame made here has the same time, Time.
        /// </summary>
        public static byte[] Fff(float[,] grid) => Camera.Frame(grid, Time);

        /// <summary>
        ///     Frame k of a sequence: Grid(100 k), taken 100 k ms after Time; pixel (3, 4) is 343 + 100 k
        /// </summary>
        public static byte[] Frame(int k) => Camera.Frame(Grid(100 * k), Time.AddMilliseconds(100 * k));

        /// <summary>
        ///     A radiometric JPEG of the grid with EXIF and a user comment, as the camera's software saves it
        /// </summary>
        public static MemoryStream Jpeg(float[,] grid, string comment = "north wall")
        {
            using var live = new LiveThermalImage();
            Assert.True(live.Load(Fff(grid)));
            using var jpg = live.GetImage();
            jpg.CreateExif();
            jpg.ThermalImage.Description = comment;
            var stream = new MemoryStream();
            // The thumbnail is the grid's size: GetLength(1) is the width, GetLength(0) the
            // height.
            using (var thumbnail = new Bitmap(grid.GetLength(1), grid.GetLength(0)))
                jpg.Save(stream, thumbnail);
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        ///     A plain JPEG picture
        /// </summary>
        public static byte[] Picture(int width, int height)
        {
            using var bitmap = new Bitmap(width, height);
            var stream = new MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            return stream.ToArray();
        }

        /// <summary>
        ///     A CSQ stream of the frames recorded from its start, positioned at 0
        /// </summary>
        public static MemoryStream Record(params byte[][] frames) => Record(new ThermalRecorder(), r => Assert.All(frames, f => Assert.True(r.Add(f))));

        public static MemoryStream Record(ThermalRecorder recorder, Action<ThermalRecorder> add)
        {
            var stream = new MemoryStream();
            // The recorder given is disposed after Stop. The stream is read afterwards, so
            // disposing must leave it open.
            using (recorder)
            {
                recorder.Start(stream);
                add(recorder);
                recorder.Stop();
            }
            // Rewound so callers read from the first byte.
            stream.Position = 0;
            return stream;
        }

        public static JpgThermalImage Open(Stream stream)
        {
            var jpg = new JpgThermalImage();
            jpg.Open(stream);
            return jpg;
        }

        public static SequenceThermalImage OpenSeq(Stream stream)
        {
            var seq = new SequenceThermalImage();
            seq.Open(stream);
            return seq;
        }

        /// <summary>
        ///     Saves the JPEG with a plain picture and opens it again
        /// </summary>
        public static JpgThermalImage Reopen(JpgThermalImage jpg)
        {
            var saved = new MemoryStream();
            jpg.Save(saved, Picture(Width, Height));
            saved.Position = 0;
            return Open(saved);
        }

        /// <summary>
        /// The statistics of a single point; its max is that pixel's value.
        /// </summary>
        public static double At(ThermalImageBase image, int x, int y) => image.Measurements.GetStatistics(new[] { new Point(x, y) }).Max.Value;

        /// <summary>
        ///     The whole image's values, row by row
        /// </summary>
        public static double[] Values(ThermalImageBase image)
        {
            double[] values = null;
            // GetValues fills the array through ref, starting from null.
            image.Measurements.GetValues(ref values, new Rectangle(0, 0, image.ThermalImage.Width, image.ThermalImage.Height));
            return values;
        }
    }
}
