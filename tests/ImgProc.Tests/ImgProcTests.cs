/*
 * Tests the core thermal image API: telling the kind of file, opening a JPEG with EXIF, saving and
 * reopening, display settings, rotation and crop with their events, parameters and application
 * data, palette values, histogram, region statistics and masks. The Samples grid is expected to
 * read 300 + x + 10y kelvin, so an 8 x 6 grid spans 300 to 357 K. Every expected number below is
 * worked from that formula. Images are built in memory except in the first test, which also writes
 * a temporary file to check the path overload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Flir.Atlas.Image.Measurements;
using ImgProc.FlirFileFormat;
using Xunit;
using static ImgProc.Tests.Samples;

namespace ImgProc.Tests
{
    public class ImgProcTests
    {
        [Fact]
        public void TellsTheKindOfThermalImage()
        {
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, Jpeg(Grid()).ToArray());
            Assert.Equal(ThermalImageType.RadiometricJpg, ThermalImageBase.IsThermalImage(file));
            Assert.Equal(ThermalImageType.Fff, ThermalImageBase.IsThermalImage(new MemoryStream(Fff(Grid()))));
            // Two FFF blocks joined back to back are reported as a sequence rather than as a
            // single FFF.
            Assert.Equal(ThermalImageType.Sequence, ThermalImageBase.IsThermalImage(new MemoryStream(Fff(Grid()).Concat(Fff(Grid())).ToArray())));
            File.Delete(file);
        }

        [Fact]
        public void PlainJpegAndOtherBytesAreNoThermalImage()
        {
            var plain = new MemoryStream(Picture(4, 4));
            Assert.Equal(ThermalImageType.None, ThermalImageBase.IsThermalImage(plain));
            // IsThermalImage must leave the stream at position 0 after reading it, so the caller
            // can still use it.
            Assert.Equal(0, plain.Position);
            // Three bytes are too short for any format; the answer is None rather than an
            // exception.
            Assert.Equal(ThermalImageType.None, ThermalImageBase.IsThermalImage(new MemoryStream(new byte[] { 1, 2, 3 })));
        }

        [Fact]
        public void OpensJpegWithExifAndDescription()
        {
            using var jpg = Open(Jpeg(Grid(), "roof, east side"));
            Assert.Equal((Width, Height), (jpg.ThermalImage.Width, jpg.ThermalImage.Height));
            Assert.Equal(("FLIR Systems", "Cam T8", "SN4711"), (jpg.Exif.Make, jpg.Exif.Model, jpg.Exif.SerialNumber));
            Assert.Equal((Width, Height), (jpg.Exif.ImageWidth, jpg.Exif.ImageHeight));
            Assert.Equal("roof, east side", jpg.ThermalImage.Description);
            // The grid value at x 3, y 4 is 300 + 3 + 40 = 343 K.
            Assert.Equal(300 + 3 + 10 * 4, At(jpg, 3, 4));
        }

        [Fact]
        public void SavesReopensAndSavesOverlay()
        {
            using var jpg = Open(Jpeg(Grid()));
            jpg.ThermalImage.Description = "after repair";
            jpg.XmpData = System.Text.Encoding.UTF8.GetBytes("<x:xmpmeta/>");
            var saved = new MemoryStream();
            jpg.Save(saved, Picture(20, 10));
            saved.Position = 0;
            using (var picture = Image.FromStream(new MemoryStream(saved.ToArray())))
                Assert.Equal((20, 10), (picture.Width, picture.Height));

            using var again = Open(saved);
            Assert.Equal(Values(jpg), Values(again));
            // The Description set before saving comes back as the EXIF UserComment.
            Assert.Equal("after repair", again.Exif.UserComment);
            Assert.Equal(("Cam T8", "<x:xmpmeta/>"), (again.Exif.Model, System.Text.Encoding.UTF8.GetString(again.XmpData)));

            // the EXIF block moves into a camera JPEG that has none
            using (var bare = Open(new MemoryStream(Camera.Jpeg(null, Fff(Grid())))))
            {
                // A camera JPEG made without EXIF gives a null Exif rather than an empty one.
                Assert.Null(bare.Exif);
                bare.ExifData = again.ExifData;
                using var moved = Reopen(bare);
                Assert.Equal(("Cam T8", "SN4711"), (moved.Exif.Model, moved.Exif.SerialNumber));
            }

            var overlay = new MemoryStream();
            using (var bitmap = new Bitmap(16, 12))
                jpg.SaveOverlay(overlay, bitmap);
            overlay.Position = 0;
            // The overlay is a plain picture, so it carries no thermal data and is reported as
            // None.
            Assert.Equal(ThermalImageType.None, ThermalImageBase.IsThermalImage(overlay));
            using (var picture = Image.FromStream(overlay))
                Assert.Equal(16, picture.Width);
        }

        [Fact]
        public void DisplaySettingsComeFromTheFusion()
        {
            using var jpg = Open(Jpeg(Grid()));
            Assert.Equal(1, jpg.DisplaySettings.Zoom);
            // The four bytes are only the JPEG start and end markers. The zoom of 2.5 and pan of
            // (5, -7) must come back as DisplaySettings after reopening.
            jpg.SetFusion(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }, 64, 48, 2.5, 5, -7);
            using var again = Reopen(jpg);
            Assert.Equal((2.5f, 5, -7), (again.DisplaySettings.Zoom, again.DisplaySettings.PanX, again.DisplaySettings.PanY));
        }

        [Fact]
        public void RotatesCropsAndResetsCrop()
        {
            using var jpg = Open(Jpeg(Grid()));
            jpg.ThermalImage.Measurements.Add(new Point(1, 1));
            double rotation = 0;
            Rectangle? crop = Rectangle.Empty;
            jpg.RotationChanged += (s, e) => rotation = e.Rotation;
            jpg.CropChanged += (s, e) => crop = e.RegionOfInterest;

            jpg.Rotation = 90;
            Assert.Equal((90.0, Height, Width), (rotation, jpg.ThermalImage.Width, jpg.ThermalImage.Height));
            // Rotating clears the measurements, because their coordinates no longer fit.
            Assert.Empty(jpg.ThermalImage.Measurements);
            // A 90° turn moves pixel (x, y) to (Height - 1 - y, x). Pixel (2, 1), at 312 K, lands
            // at column 4, row 2.
            Assert.Equal(300 + 2 + 10 * 1, At(jpg, Height - 1 - 1, 2));

            jpg.Rotation = 0;
            jpg.SetCrop(new Rectangle(2, 1, 3, 4));
            Assert.Equal((true, new Rectangle(2, 1, 3, 4)), (jpg.IsCropped, crop.Value));
            Assert.Equal((3, 4), (jpg.ThermalImage.Width, jpg.ThermalImage.Height));
            // The crop's origin is original pixel (2, 1), 312 K. Its pixel (2, 3) is original (4,
            // 4): 300 + 4 + 40 = 344 K.
            Assert.Equal(300 + 2 + 10 * 1, At(jpg, 0, 0));
            Assert.Equal(300 + 4 + 10 * 4, At(jpg, 2, 3));

            jpg.ResetCrop();
            // ResetCrop raises CropChanged with a null region and restores the full image, whose
            // corner (7, 5) reads 300 + 7 + 50 = 357 K.
            Assert.Equal((false, (Rectangle?)null, Width, 357.0), (jpg.IsCropped, crop, jpg.ThermalImage.Width, At(jpg, 7, 5)));
        }

        [Fact]
        public void ParametersApplicationDataTagsPaletteAndFusion()
        {
            using var jpg = Open(Jpeg(Grid()));
            jpg.Parameters = new ImageParameters { NormOffset = 1.25 };
            jpg.SetApplicationData(new byte[] { 9, 8, 7 }, 42);
            Assert.Null(jpg.GetApplicationData(43));
            // the image's FFF data carries them
            using (var live = new LiveThermalImage())
            {
                Assert.True(live.Load(jpg.GetFlirFileFormat()));
                Assert.Equal(1.25, live.Parameters.NormOffset);
                Assert.Equal(new byte[] { 9, 8, 7 }, live.GetApplicationData(42));
            }
            // Removing tag 7 drops the application data stored under 42 but keeps the parameters.
            jpg.RemoveTags(new List<short> { 7 });
            Assert.Equal((null, 1.25), (jpg.GetApplicationData(42), jpg.Parameters.NormOffset));

            double min = 300, max = 300 + 7 + 50;
            Assert.Equal(min, jpg.GetValueFromPaletteIndex(0));
            Assert.Equal(max, jpg.GetValueFromPaletteIndex(255));
            // Palette indices map linearly from 300 K at index 0 to 357 K at index 255. Index 51
            // gives 300 + 51 × 57 / 255 = 311.4 K.
            Assert.Equal(min + 51 * (max - min) / 255, jpg.GetValueFromPaletteIndex(51), 4);

            Assert.Null(jpg.ThermalImage.Fusion);
            jpg.SetFusion(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }, 64, 48, 1, 0, 0);
            // Without an explicit area, the picture-in-picture covers the whole thermal image.
            Assert.Equal(new Rectangle(0, 0, Width, Height), jpg.ThermalImage.Fusion.PictureInPicture.Area);
        }

        [Fact]
        public void HistogramOfTheImage()
        {
            using var jpg = Open(Jpeg(Grid()));
            var histogram = jpg.Histogram;
            int changes = 0;
            histogram.Changed += (s, e) => changes++;
            histogram.Count = 10;
            // Setting Count raises Changed exactly once and rebuilds the buckets over the image's
            // 300 to 357 K range.
            Assert.Equal((1, 10, 300.0, 357.0), (changes, histogram.Frequency.Length, histogram.Min, histogram.Max));
            // buckets of 5.7 K: the first holds 300..305 K
            Assert.Equal((Width * Height, Width * Height, 6), (histogram.Frequency.Sum(), histogram.SampleCount, histogram.Frequency[0]));

            histogram.SetFixedValues(310, 320);
            Assert.Equal((HistogramType.Fixed, 310.0, 320.0), (histogram.ScaleType, histogram.Min, histogram.Max));
            // The fixed 310 to 320 K range holds the eight pixels of row 1 (310 to 317) plus pixel
            // (0, 2) at 320, so 9 samples.
            Assert.Equal(9, histogram.SampleCount);
        }

        [Fact]
        public void StatisticsOfRegionsWithSettingsAndMask()
        {
            using var jpg = Open(Jpeg(Grid()));
            var m = jpg.Measurements;
            var box = m.GetStatistics(new Rectangle(2, 1, 3, 2));
            // The box covers x 2 to 4 and y 1 to 2, that is 312, 313 and 314 plus 322, 323 and
            // 324. This gives a minimum of 312, a maximum of 324 and an average of 318, with the
            // coldest pixel at (2, 1) and the hottest at (4, 2).
            Assert.Equal((312.0, 324.0, 318.0), (box.Min.Value, box.Max.Value, box.Avg.Value));
            Assert.Equal((new Point(2, 1), new Point(4, 2)), (box.ColdSpot, box.HotSpot));
            var points = m.GetStatistics(new[] { new Point(0, 0), new Point(7, 5) });
            // The two corner points are 300 and 357 K, so their sum is 657.
            Assert.Equal((300.0, 357.0, 657.0), (points.Min.Value, points.Max.Value, points.Sum));
            var lines = m.GetStatistics(new[] { new ScanLine { Start = new Point(1, 3), Items = 4 } });
            // The scan line covers x 1 to 4 of row 3, which is 331 to 334 K.
            Assert.Equal((331.0, 334.0), (lines.Min.Value, lines.Max.Value));

            // the same signal seen with emissivity 0.5 instead of the camera's 0.95 (same distance and reflected temperature)
            var settings = new RadiometricSettings { Distance = 1, Emissivity = 0.5, ReflectedTemperatureInKelvin = 293.15 };
            // Solves 0.95 × 357⁴ + 0.05 × 293.15⁴ = 0.5 × T⁴ + 0.5 × 293.15⁴ for T: the signal
            // stays the same while the emissivity is changed.
            double expected = Math.Pow((0.95 * Math.Pow(357, 4) + 0.05 * Math.Pow(293.15, 4) - 0.5 * Math.Pow(293.15, 4)) / 0.5, 0.25);
            Assert.Equal(expected, m.GetStatistics(new[] { new Point(7, 5) }, settings).Max.Value, 2);

            var mask = Enumerable.Repeat((byte)1, Width * Height).ToArray();
            // A zero masks out pixel (4, 2), the box's 324 K maximum, so with the mask enabled the
            // maximum drops to 323.
            mask[2 * Width + 4] = 0;
            m.Mask = mask;
            m.IsMaskEnabled = true;
            Assert.Equal(323.0, m.GetStatistics(new Rectangle(2, 1, 3, 2)).Max.Value);
            double[] values = null;
            m.GetValues(ref values, new Rectangle(3, 2, 2, 1));
            // The row covers pixels (3, 2) and (4, 2). The masked pixel comes back as NaN, not
            // skipped, so the array keeps one slot per pixel.
            Assert.Equal(new[] { 323.0, double.NaN }, values);
        }

        [Fact]
        public void MaskShorterThanTheImageIsRefused()
        {
            using var jpg = Open(Jpeg(Grid()));
            // A mask must hold one byte per pixel; one byte short is refused as soon as it is
            // assigned.
            Assert.Throws<InvalidOperationException>(() => jpg.Measurements.Mask = new byte[Width * Height - 1]);
        }
    }
}
