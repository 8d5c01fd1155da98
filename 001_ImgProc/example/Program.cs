/*
 * Prints the pixel size, camera make and model, and the minimum, maximum and average temperatures
 * in °C of the radiometric JPEG given as the only argument. Statistics come for the whole thermal
 * image and for its centre pixel. It returns 1 after a usage line when the argument count is not
 * exactly one, and 0 otherwise.
 */
using System;
using System.Drawing;
using System.IO;
using Flir.Atlas.Image;

namespace ImgProc.Example
{
    /// <summary>
    ///     Prints the size, the camera and the temperatures of the radiometric JPEG named on the command line
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: example <radiometric JPEG>");
                return 1;
            }

            using (var stream = File.OpenRead(args[0]))
            using (var jpg = new JpgThermalImage())
            {
                jpg.Open(stream);
                int width = jpg.ThermalImage.Width, height = jpg.ThermalImage.Height;
                // Integer division: a 640 x 480 image gives the spot (320, 240), and an odd width
                // of 5 gives column 2, the middle one.
                var centre = new Point(width / 2, height / 2);

                Console.WriteLine($"size: {width} x {height}");
                Console.WriteLine($"camera: {jpg.Exif?.Make} {jpg.Exif?.Model}");
                Print("image", jpg.Measurements.GetStatistics(new Rectangle(0, 0, width, height)));
                Print($"spot at ({centre.X}, {centre.Y})", jpg.Measurements.GetStatistics(new[] { centre }));
            }
            return 0;
        }

        static void Print(string name, Statistics statistics)
        {
            Console.WriteLine($"{name}: min {Celsius(statistics.Min)}, max {Celsius(statistics.Max)}, average {Celsius(statistics.Avg)}");
        }

        static string Celsius(ThermalValue value) => $"{TemperatureConverter.KelvinToCelsius(value.Value):F2} °C";
    }
}
