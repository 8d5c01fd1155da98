using System;
using System.Drawing;
using System.IO;
using Flir;
using ImgProc;
using Xunit;

namespace ImgProc.Tests
{
    /// <summary>
    ///     Radiometric JPEGs of known temperature grids, made through the camera stand-in
    /// </summary>
    internal static class Samples
    {
        public const int Width = 8, Height = 6;

        /// <summary>
        ///     Width x Height grid: pixel (x, y) is 300 + x + 10 y kelvin, plus warm
        /// </summary>
        public static float[,] Grid(float warm = 0)
        {
            var grid = new float[Height, Width];
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    grid[y, x] = 300 + x + 10 * y + warm;
            return grid;
        }

        /// <summary>
        ///     Frame k of a sequence: Grid(100 k), taken 100 k ms after Fff's frame
        /// </summary>
        public static byte[] Frame(int k) => Camera.Frame(Grid(100 * k), DateTimeOffset.FromUnixTimeMilliseconds(1700000000000 + 100 * k));

        public static CameraStandIn Camera => new CameraStandIn("Cam T8", "SN4711");

        public static byte[] Fff(float[,] grid) => Camera.Frame(grid, DateTimeOffset.FromUnixTimeMilliseconds(1700000000000));

        /// <summary>
        ///     A radiometric JPEG of the grid with EXIF and a user comment, as the camera's software saves it
        /// </summary>
        public static MemoryStream Jpeg(float[,] grid, string comment = "north wall")
        {
            var live = new LiveThermalImage();
            Assert.True(live.Load(Fff(grid)));
            using (var jpg = live.GetImage())
            using (var thumbnail = new Bitmap(grid.GetLength(1), grid.GetLength(0)))
            {
                jpg.CreateExif();
                jpg.ThermalImage.Description = comment;
                var stream = new MemoryStream();
                jpg.Save(stream, thumbnail);
                stream.Position = 0;
                return stream;
            }
        }

        public static JpgThermalImage Open(Stream stream)
        {
            var jpg = new JpgThermalImage();
            jpg.Open(stream);
            return jpg;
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

        public static double At(ThermalImageBase image, int x, int y) => image.Measurements.GetStatistics(new[] { new Point(x, y) }).Max.Value;
    }
}
