/*
 * Tests the image features beyond plain viewing: a drawn sketch saved with the JPEG, UltraMax
 * frame selection and upscaling, panoramas stitched from shots, a list of JPEG and FFF images,
 * fusion removal, and ImageMeta with rotation and units. Each test builds its input in memory with
 * the Samples helpers, usually the grid or a scene of known temperatures, then drives the image
 * API. It checks the pixels, geometry or metadata against numbers worked out from that input. Only
 * the panorama test writes temporary files, and it deletes them once every panorama has been
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Flir.Atlas.Image;
using ImgProc.Meta;
using Xunit;
using static ImgProc.Tests.Samples;

namespace ImgProc.Tests
{
    /// <summary>
    ///     Sketch, UltraMax, panorama, image lists, fusion removal and metadata
    /// </summary>
    public class ExtrasTests
    {
        [Fact]
        public void SketchIsSetReadEnabledClearedAndSavedWithTheJpeg()
        {
            using var jpg = Open(Jpeg(Grid()));
            Assert.Null(jpg.Sketch.GetSketchImage());
            using (var sketch = new Bitmap(5, 4))
            {
                sketch.SetPixel(2, 1, Color.Red);
                jpg.Sketch.SetSketchImage(sketch);
            }
            Assert.True(jpg.Sketch.IsEnabled);
            // Disabling the sketch after setting it shows that IsEnabled is stored apart from the
            // bitmap: after reopening, the sketch is still there but the flag stays false.
            jpg.Sketch.IsEnabled = false;

            using var again = Reopen(jpg);
            using (var sketch = again.Sketch.GetSketchImage())
                Assert.Equal((5, 4, Color.Red.ToArgb()), (sketch.Width, sketch.Height, sketch.GetPixel(2, 1).ToArgb()));
            Assert.False(again.Sketch.IsEnabled);
            // another image opened on the same instance shows its own sketch
            jpg.Open(Jpeg(Grid()));
            Assert.Null(jpg.Sketch.GetSketchImage());
            // The flag is turned on first so the next assertion proves that Clear resets it as
            // well as removing the image.
            again.Sketch.IsEnabled = true;
            again.Sketch.Clear();
            Assert.Equal((null, false), (again.Sketch.GetSketchImage(), again.Sketch.IsEnabled));
        }

        [Fact]
        public void UltraMaxFramesAreSelectedAndConvertedToTwiceTheResolution()
        {
            // a 16 x 12 scene seen by four 8 x 6 frames, frame k shifted by (k % 2, k / 2) half pixels
            var scene = Scene(2 * Width, 2 * Height, (x, y) => 300 + x + 20 * y + x * y % 3);
            var frames = Enumerable.Range(0, 4).Select(k => Camera.Frame(Scene(Width, Height, (x, y) => scene[2 * y + k / 2, 2 * x + k % 2]), Time)).ToArray();
            using var jpg = Open(new MemoryStream(Camera.Jpeg(null, frames)));
            Assert.True(jpg.IsUltraMax);
            Assert.Equal(4, jpg.UltraMax.Frames);
            // Only frame 0 contains scene[0, 0] = 300 K, so this minimum shows that the first
            // frame is displayed before any Select.
            Assert.Equal(scene[0, 0], jpg.Histogram.Min);
            jpg.UltraMax.Select(3);
            Assert.Equal((scene[1, 1], scene[2 * Height - 1, 2 * Width - 1]), (jpg.Histogram.Min, jpg.Histogram.Max));
            Assert.Equal(scene[2 * 2 + 1, 2 * 5 + 1], At(jpg, 5, 2));
            Assert.Equal(jpg.GetFlirFileFormat(), jpg.ThermalImage.GetData());

            // A spot, a box and a picture-in-picture area are placed before Convert so their
            // scaling by 2 can be checked afterwards: (5, 2) becomes (10, 4), (1, 2, 3, 4) becomes
            // (2, 4, 6, 8), and (2, 1, 4, 3) becomes (4, 2, 8, 6).
            var spot = jpg.ThermalImage.Measurements.Add(new Point(5, 2));
            var box = jpg.ThermalImage.Measurements.Add(new Rectangle(1, 2, 3, 4));
            jpg.SetFusion(Picture(32, 24), 32, 24, 1, 0, 0);
            jpg.ThermalImage.Fusion.PictureInPicture.Area = new Rectangle(2, 1, 4, 3);
            jpg.ThermalImage.Fusion.ApplyPIP();
            jpg.UltraMax.Convert();

            Assert.Equal((2 * Width, 2 * Height), (jpg.ThermalImage.Width, jpg.ThermalImage.Height));
            // Cast enumerates the scene row by row. Every pixel of the converted image must equal
            // the scene exactly, so the four half-pixel-shifted frames are interleaved rather than
            // interpolated.
            Assert.Equal(scene.Cast<float>().Select(t => (double)t), Values(jpg));
            Assert.Equal((new Point(10, 4), new Rectangle(2, 4, 6, 8)), (spot.Point, box.Rectangle));
            Assert.Equal(new Rectangle(4, 2, 8, 6), jpg.ThermalImage.Fusion.PictureInPicture.Area);

            // A JPEG with one frame gives a null UltraMax, not an UltraMax with Frames equal to 1.
            using var single = Open(new MemoryStream(Camera.Jpeg(null, frames[0])));
            Assert.Null(single.UltraMax);
        }

        [Fact]
        public void PanoramaOfJpegFilesPlacedByStitchCoordinatesBlendsTheSeam()
        {
            // two shots of a wall of 300 + x + y K, the second 5 pixels to the right and read 10 K warmer: 3 columns overlap
            var files = new[] { 0, 5 }.Select(shift =>
            {
                var file = Path.GetTempFileName();
                var wall = Scene(Width, Height, (x, y) => 300 + shift + x + y + (shift == 0 ? 0 : 10));
                File.WriteAllBytes(file, Camera.Jpeg(new Point(10 + shift, 4), Camera.Frame(wall, Time)));
                return file;
            }).ToList();
            var seams = new Dictionary<Blending, double>();
            foreach (var mode in new[] { Blending.None, Blending.Average, Blending.Smooth })
            {
                using var panorama = Panorama.Create(files, mode);
                // The shots are 5 pixels apart horizontally and share their row, so the panorama
                // is 5 columns wider than one shot and exactly as tall.
                Assert.Equal((Width + 5, Height), (panorama.ThermalImage.Width, panorama.ThermalImage.Height));
                // Column 0 lies only in the first shot: 300 + 0 + 2 = 302. Column 10 lies only in
                // the second shot, at its column 5: 300 + 5 + 5 + 2 + 10 = 322.
                Assert.Equal((302.0, 322.0), (At(panorama, 0, 2), At(panorama, 10, 2)));
                seams[mode] = At(panorama, 5, 2);
            }
            // Each panorama was disposed at the end of its loop pass, so the files are no longer
            // in use when deleted.
            files.ForEach(File.Delete);
            // Panorama column 5 is the first overlapping column. There the first shot (its column
            // 5) reads 300 + 5 + 2 = 307 and the second shot (its column 0) reads 300 + 5 + 0 + 2
            // + 10 = 317.
            double first = 300 + 5 + 2, second = first + 10;
            // None keeps the shot registered last, 317. Average gives the mean, 312.
            Assert.Equal((second, (first + second) / 2), (seams[Blending.None], seams[Blending.Average]));
            // The seam pixel sits on the second shot's left edge but well inside the first shot,
            // so Smooth weights the first shot more. Its result must fall strictly between 307 and
            // the 312 average.
            Assert.InRange(seams[Blending.Smooth], first + 0.1, (first + second) / 2 - 0.1);
        }

        [Fact]
        public void ListOfJpegAndFffImagesIsSavedAndOpensAgain()
        {
            var list = new MemoryStream();
            var writer = new BinaryWriter(list);
            // The list format is an int count, then each image as an int length followed by its
            // bytes, little-endian as BinaryWriter writes them.
            writer.Write(2);
            foreach (var image in new[] { Jpeg(Grid()).ToArray(), Fff(Grid()) })
            {
                writer.Write(image.Length);
                writer.Write(image);
            }
            list.Position = 0;
            using var images = new ListJpgFff();
            // Saving before anything is opened throws instead of writing an empty list.
            Assert.Throws<InvalidOperationException>(() => images.Save(new MemoryStream()));
            images.Open(list);
            var saved = new MemoryStream();
            images.Save(saved);
            // The saved list must match the input byte for byte, so Save reproduces the same count
            // and length framing.
            Assert.Equal(list.ToArray(), saved.ToArray());
        }

        [Fact]
        public void RemoveFusionKeepsTheThermalPixels()
        {
            using var jpg = Open(Jpeg(Grid()));
            var visual = Picture(32, 24);
            jpg.SetFusion(visual, 32, 24, 2, 3, 4);
            Assert.NotNull(jpg.ThermalImage.Fusion);
            var saved = new MemoryStream();
            jpg.Save(saved, Picture(Width, Height));
            saved.Position = 0;

            using var removed = EditThermalImage.RemoveFusion(saved);
            // The result must be at least as many bytes smaller as the visual JPEG passed to
            // SetFusion, so that picture is really removed, not merely unlinked.
            Assert.True(removed.Length <= saved.Length - visual.Length);
            using var again = Open(removed);
            Assert.Null(again.ThermalImage.Fusion);
            Assert.Equal(Values(jpg), Values(again));
        }

        [Theory]
        [InlineData(RotateFlipType.RotateNoneFlipNone, 0)]
        [InlineData(RotateFlipType.Rotate90FlipNone, 90)]
        [InlineData(RotateFlipType.Rotate270FlipNone, 270)]
        public void MetadataOfTheImageWithSpotsMappedForItsRotation(RotateFlipType rotateFlip, int rotation)
        {
            using var jpg = Open(new MemoryStream(Camera.Jpeg(null, Camera.Frame(Grid(), Time, new Point(2, 1), new Point(7, 0)))));
            jpg.Rotation = rotation;
            var meta = new ImageMeta(jpg.GetFlirFileFormat(), TemperatureUnit.Kelvin, DistanceUnit.Meter, rotateFlip, Width, Height);
            Assert.Equal(("Cam T8", "SN4711"), (meta.CameraInformation.Model, meta.CameraInformation.SerialNumber));
            Assert.Equal(new[] { "Sp1", "Sp2" }, meta.Measurements.Spots.Select(s => s.Name));
            Assert.Equal(new[] { 312.0, 307.0 }, meta.Measurements.Spots.Select(s => s.Measurement.Value));
            // For each rotation the spot coordinates reported by ImageMeta must point at the pixel
            // of the rotated image that holds the same temperature.
            foreach (var spot in meta.Measurements.Spots)
                Assert.Equal(spot.Measurement.Value, At(jpg, spot.X, spot.Y));
        }

        /// <summary>
        /// The expected values are the camera parameters converted. For example 300 K is 26.85 °C
        /// and 26.85 × 1.8 + 32 = 80.33 °F, and the 312 K spot is 38.85 °C or 101.93 °F. The
        /// distance of 3.048 m is 10 ft.
        /// </summary>
        [Theory]
        [InlineData(TemperatureUnit.Kelvin, DistanceUnit.Meter, 300.0, 290.0, 312.0, 3.048)]
        [InlineData(TemperatureUnit.Celsius, DistanceUnit.Feet, 26.85, 16.85, 38.85, 10.0)]
        [InlineData(TemperatureUnit.Fahrenheit, DistanceUnit.Meter, 80.33, 62.33, 101.93, 3.048)]
        public void ImageParametersAndSpotsInTheUnitsAsked(TemperatureUnit temperature, DistanceUnit distance, double reflected, double atmospheric, double spot, double objectDistance)
        {
            var camera = Camera;
            camera.Parameters.Emissivity = 0.9;
            camera.Parameters.Distance = 3.048;
            camera.Parameters.ReflectedTemperature = 300;
            camera.Parameters.AtmosphericTemperature = 290;
            camera.Parameters.RelativeHumidity = 0.4;
            var meta = new ImageMeta(camera.Frame(Grid(), Time, new Point(2, 1)), temperature, distance, RotateFlipType.RotateNoneFlipNone, Width, Height);
            var p = meta.ImageParameters;
            Assert.Equal((0.9, 0.4), (Math.Round(p.Emissivity, 5), Math.Round(p.RelativeHumidity, 5)));
            Assert.Equal((reflected, atmospheric, objectDistance), (Math.Round(p.ReflectedTemperature, 3), Math.Round(p.AtmosphericTemperature, 3), Math.Round(p.ObjectDistance, 3)));
            Assert.Equal(spot, meta.Measurements.Spots.Single().Measurement.Value, 3);
        }
    }
}
