/*
 * Builds snapshots in a plain-text format, writes them to a temporary folder and loads them
 * through the SDK, then checks what the SDK reads and computes. A snapshot's text is a header
 * line, key lines, square level matrices, a two-frame 4 x 2 video and audio samples. Each test
 * supplies its own keys and, where needed, its own matrices or audio. The tests cover the class
 * chosen per type, load errors, metadata, input data and vendor blobs, and saving. They also cover
 * images, sound, sound pressure, leak, partial discharge and mechanical analysis, remote control
 * and the example program.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;
using static OBRONEX.LeakSnapshot;
using static OBRONEX.MechanicalSnapshot;

namespace OBRONEX.Tests;

// Writes snapshots in the stand-in's .nlz format (see stubs/obronex/obronex.cpp) and loads them.
static class Nlz
{
    /// <summary>
    /// One folder for every written snapshot, created once when the class is first used.
    /// </summary>
    static readonly string Dir = Directory.CreateTempSubdirectory("obronex-tests").FullName;

    /// <summary>
    /// Round-trip format with the invariant culture, so each float reads back exactly and with a
    /// point as separator.
    /// </summary>
    static string F(float v) => v.ToString("R", CultureInfo.InvariantCulture);

    // The 4x2 video of two frames at 10 fps.
    public static Color Pixel(int frame, int x, int y) => Color.FromArgb(frame * 200, x * 60, y * 100 + 20);

    public static float[] Wave(int n, Func<int, float> f) => Enumerable.Range(0, n).Select(f).ToArray();

    // Default: one matrix {{30, 60}, {40, 50}}; 512 samples of a 125 Hz sine at 1000 Hz.
    public static string Text(string keys, float[][,] matrices = null, float[] audio = null)
    {
        matrices ??= new[] { new float[,] { { 30, 60 }, { 40, 50 } } };
        audio ??= Wave(512, i => MathF.Sin(2 * MathF.PI * 125 * i / 1000));
        // Side length taken from the first matrix; every matrix is written as n rows of n values.
        int n = matrices[0].GetLength(0);
        var text = new StringBuilder($"nlz: 1\n{keys}\nmatrices: {n} {matrices.Length} 100000\n");
        foreach (var m in matrices)
            for (int r = 0; r < n; r++)
                text.AppendLine(string.Join(" ", Enumerable.Range(0, n).Select(c => F(m[r, c]))));
        text.AppendLine("video: 4 2 10 2");
        for (int f = 0; f < 2; f++)
            for (int y = 0; y < 2; y++)
                text.AppendLine(string.Join(" ", Enumerable.Range(0, 4).Select(x => (Pixel(f, x, y).ToArgb() & 0xFFFFFF).ToString("x6"))));
        // The audio line gives the sampling rate and the sample count, then the samples follow on
        // one line.
        return text.Append($"audio: 1000 {audio.Length}\n{string.Join(" ", audio.Select(F))}\n").ToString();
    }

    public static string Write(string text)
    {
        // A new GUID per call keeps snapshots from overwriting each other.
        string path = Path.Combine(Dir, Guid.NewGuid() + ".nlz");
        File.WriteAllText(path, text);
        return path;
    }

    /// <summary>
    /// Fails the test unless the SDK returns exactly class T.
    /// </summary>
    public static T Load<T>(string keys, float[][,] matrices = null, float[] audio = null) where T : Snapshot
        => Assert.IsType<T>(new SDK().LoadSnapshot(Write(Text(keys, matrices, audio))));
}

// One class, so that the tests run one after another: the remote control test sets the camera variable, the examples test the working folder.
public class SdkTests
{
    /// <summary>
    /// Leak keys shared by several tests: threshold 45 dB, a 12.5 l/min leak, costs, specific
    /// power, and utilization of 16 hours, 5 days and 48 weeks.
    /// </summary>
    const string Leak = "type: leak\nthreshold_db: 45\nleak_size_lpmin: 12.5\ngas_type: AIR\nallowed_gas_types: AIR,NITROGEN\n" +
        "cost_mode: energy\nenergy_cost: 0.2\nvolume_cost: 0.03\nmass_cost: 0.4\nspecific_power: 6.5\n" +
        "utilization_hours: 16\nutilization_days: 5\nutilization_weeks: 48";
    static readonly TimeSpan Zero = TimeSpan.Zero;

    static TimeSpan Ms(double ms) => TimeSpan.FromMilliseconds(ms);

    /// <summary>
    /// The C library's setenv sets the variable in the process environment that native code reads.
    /// </summary>
    [DllImport("libc")]
    static extern int setenv(string name, string value, int overwrite);

    [Fact]
    public void LoadsTheClassOfEachTypeFromFileAndStream()
    {
        var sdk = new SDK();
        // Types with their own class load as it, and level loads as the base Snapshot.
        foreach (var (type, expected) in new[] { ("leak", typeof(LeakSnapshot)), ("pd", typeof(PdSnapshot)),
                     ("mechanical", typeof(MechanicalSnapshot)), ("level", typeof(Snapshot)) })
            Assert.IsType(expected, sdk.LoadSnapshot(Nlz.Write(Nlz.Text("type: " + type))));
        // The same text loads from a stream as well.
        using var stream = new MemoryStream(Encoding.UTF8.GetBytes(Nlz.Text("type: pd")));
        Assert.IsType<PdSnapshot>(sdk.LoadSnapshot(stream));
    }

    [Fact]
    public void MissingOrCorruptFilesFail()
    {
        var sdk = new SDK();
        string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".nlz");
        // A fresh GUID path that no file has.
        Assert.Contains("cannot open", Assert.Throws<Exception>(() => sdk.LoadSnapshot(missing)).Message);
        Assert.Contains("corrupt", Assert.Throws<Exception>(() => sdk.LoadSnapshot(Nlz.Write("not a snapshot"))).Message);
        // Cutting the last 100 characters leaves the audio samples short.
        var truncated = new MemoryStream(Encoding.UTF8.GetBytes(Nlz.Text("type: leak")[..^100]));
        Assert.Contains("ends early", Assert.Throws<Exception>(() => sdk.LoadSnapshot(truncated)).Message);
    }

    [Fact]
    public void Metadata()
    {
        var s = Nlz.Load<Snapshot>("type: level\ncreated_unixtime: 1700000000\ncreated_offset_min: 90\nlabel: Valve 3\n" +
            "currency: EUR\ncamera_type: SI2\ncamera_mode: Leak\nserial_number: SN-1\ndevice_label: Cam\nsoftware_version: 2.1\n" +
            "threshold_db: 45\ncalibration_db: 1.5\ndistance_m: 3\ndynamic_range: 0.5\ncomments: line 1\\nline 2\n" +
            "latitude: 48.5\nlongitude: 16.25\ngps_dilution: 1.5\nheatmap_multimode: 1");
        DateTime created = DateTimeOffset.FromUnixTimeSeconds(1700000000).UtcDateTime;
        // Local time is the UTC time plus the 90-minute offset.
        Assert.Equal((created, created.AddMinutes(90)), (s.CreatedUtc, s.CreatedLocal));
        Assert.Equal(("Valve 3", "EUR", Snapshot.CameraTypes.SI2, "Leak", "SN-1", "Cam", "2.1"),
            (s.Label, s.Currency, s.CameraType, s.CameraMode, s.SerialNumber, s.DeviceLabel, s.SoftwareVersion));
        // The comments key holds a backslash and an n, which read back as a line break.
        Assert.Equal((45f, 1.5f, 0.5f, "line 1\nline 2"), (s.ThresholdDb, s.CalibrationDb, s.DynamicRange, s.Comments));
        Assert.Equal((true, 48.5f, 16.25f, 1.5f, true), (s.HasLocation, s.Latitude, s.Longitude, s.GpsDilutionOfPrecision, s.HeatmapMultimode));
        // 3 m is 3 / 0.3048 ≈ 9.843 ft, and 10 ft set back reads as 3.048 m.
        Assert.Equal(3 / 0.3048, s.DistanceInFeet, 3);
        s.DistanceInFeet = 10;
        Assert.Equal(3.048, s.DistanceInMeters, 3);
        // 512 audio samples at 1000 Hz outlast one 100 ms matrix and two video frames at 10 fps
        Assert.Equal((Ms(512), Ms(200), 10f), (s.Duration, s.VideoDuration, s.VideoFrameRate));
    }

    [Fact]
    public void InputDataAndVendorBlobs()
    {
        // Input lines are key, tab, value; blob lines are key, tab, hex bytes.
        var s = Nlz.Load<Snapshot>("type: level\ninput: Plant\tNorth\ninput: Line\t4\nblob: acme\t00ff10");
        Assert.Equal(new Dictionary<string, string> { ["Plant"] = "North", ["Line"] = "4" }, s.InputData);
        s.PutInputData("Line", "5");
        s.DeleteInputData("Plant");
        Assert.Equal(new Dictionary<string, string> { ["Line"] = "5" }, s.InputData);
        Assert.Equal(new[] { "acme" }, s.VendorBlobKeys);
        Assert.Equal(new byte[] { 0, 255, 16 }, s.ReadVendorBlob("acme"));
        s.WriteVendorBlob("other", new byte[] { 1, 2 });
        s.DeleteVendorBlob("acme");
        Assert.Equal(new[] { "other" }, s.VendorBlobKeys);
        Assert.Null(s.ReadVendorBlob("acme"));
        // Deleting a blob that no longer exists throws.
        Assert.Throws<Exception>(() => s.DeleteVendorBlob("acme"));
    }

    [Fact]
    public void SavesChangesThatLoadAgain()
    {
        var s = Nlz.Load<LeakSnapshot>(Leak);
        // A tab inside a value must survive the save.
        s.Comments = "tab\there";
        s.DynamicRange = 0.25f;
        s.HeatmapMultimode = true;
        s.SpecificPower(7.5f);
        s.UtilizationWeeks = 40;
        s.PutInputData("k", "v");
        s.WriteVendorBlob("b", new byte[] { 9 });
        var saved = new MemoryStream();
        s.Save(saved);
        saved.Position = 0;
        var again = Assert.IsType<LeakSnapshot>(new SDK().LoadSnapshot(saved));
        Assert.Equal(("tab\there", 0.25f, true, 7.5f, 40, "v"),
            (again.Comments, again.DynamicRange, again.HeatmapMultimode, again.SpecificPower(), again.UtilizationWeeks, again.InputData["k"]));
        Assert.Equal(new byte[] { 9 }, again.ReadVendorBlob("b"));
        // Matrices, audio and video are written back unchanged.
        Assert.Equal(s.SplMatrixAtTime(Zero), again.SplMatrixAtTime(Zero));
        Assert.Equal(s.AudioData(), again.AudioData());
        Assert.Equal(s.VideoFrameAtTime(Ms(100)).GetPixel(3, 1), again.VideoFrameAtTime(Ms(100)).GetPixel(3, 1));
        s.Dispose(); // a failed save gives the SDK's reason
        Assert.Equal("no snapshot", Assert.Throws<Exception>(() => s.Save(new MemoryStream())).Message);
    }

    [Fact]
    public void Images()
    {
        // matrix {{30, 60}, {40, 50}} over the 4x2 frame: at threshold 45 only its right column (x 2..3) shows
        var s = Nlz.Load<Snapshot>("type: level\nthreshold_db: 45\ndynamic_range: 1\ncamera_type: SI2");
        using Bitmap video = s.VideoFrameAtTime(Ms(100)), cover = s.CoverImage(8, 4);
        using Bitmap acoustic = s.AcousticImageAtTime(Zero), blended = s.BlendedImageAtTime(Zero);
        // Worked alpha: 60 dB gives 1/2 + 1/2 × 15/15 = 1, i.e. 255, at y 0, and 50 dB gives 1/2 +
        // 1/2 × 5/15 = 2/3, i.e. 170, at y 1. The 30 and 40 dB cells lie under 45 and give 0.
        for (int x = 0; x < 4; x++)
            for (int y = 0; y < 2; y++)
            {
                int first = Nlz.Pixel(0, x, y).ToArgb();
                // At 100 ms, with 10 frames per second, the video shows its second frame.
                Assert.Equal(Nlz.Pixel(1, x, y).ToArgb(), video.GetPixel(x, y).ToArgb());
                // The 8 x 4 cover is the first frame doubled, so pixel (2 x, 2 y) is frame 0's
                // pixel (x, y).
                Assert.Equal(first, cover.GetPixel(2 * x, 2 * y).ToArgb());
                // alpha: 0 under the threshold, 1/2 + 1/2 * (level - 45) / (60 - 45) over it
                Assert.Equal(x < 2 ? 0 : y == 0 ? 255 : 170, acoustic.GetPixel(x, y).A);
                // Where the acoustic image is clear, the blend shows the video's first frame.
                if (x < 2) Assert.Equal(first, blended.GetPixel(x, y).ToArgb());
            }
        // Where the acoustic image is opaque, the blend equals it.
        Assert.Equal(acoustic.GetPixel(3, 0).ToArgb(), blended.GetPixel(3, 0).ToArgb());
        Assert.Equal((Tuple.Create(4u, 2u), Tuple.Create(4u, 2u), 2f), (s.VideoFrameDimensions, s.AcousticImageDimensions, s.AcousticImageScaleFactor));
        // A 0 x 0 request gives 1280 x 720.
        Assert.Equal(new Size(1280, 720), s.CoverImage(0, 0).Size);
        // Frame times step 100 ms up to 500, within the 512 ms of audio.
        Assert.Equal(new[] { 0, 100, 200, 300, 400, 500 }, s.FrameTimes.Select(t => (int)t.TotalMilliseconds));
        // the images of a range stay usable once collected
        var frames = s.VideoFramesForRange(Zero, Ms(200)).ToList();
        // A range of 0 to 200 ms gives both frames, read after the list is built.
        Assert.Equal(new[] { Nlz.Pixel(0, 1, 1).ToArgb(), Nlz.Pixel(1, 1, 1).ToArgb() }, frames.Select(f => f.GetPixel(1, 1).ToArgb()));
        Assert.Equal(acoustic.GetPixel(3, 0), s.AcousticImagesForRange(Zero, Ms(100)).ToList()[0].GetPixel(3, 0));
        Assert.Equal(blended.GetPixel(3, 0), s.BlendedImagesForRange(Zero, Ms(100)).ToList()[0].GetPixel(3, 0));

        // zoom 2 shows the frame's middle; the unscaled placements show it all
        var zoomed = Nlz.Load<Snapshot>("type: level\nzoom: 2");
        Assert.Equal(2f, zoomed.VideoFrameScaleFactor);
        using var unscaled = new Bitmap(4, 2, PixelFormat.Format24bppRgb);
        var data = unscaled.LockBits(new Rectangle(0, 0, 4, 2), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
        // Writes the video frame, without the zoom, straight into the locked bitmap's memory.
        zoomed.PlaceUnscaledVideoFrameData(data.Scan0, data.Stride, Zero, PixelFormat.Format24bppRgb);
        Assert.Equal("Unsupported pixel format", Assert.Throws<Exception>(() => zoomed.PlaceUnscaledVideoFrameData(data.Scan0, data.Stride, Zero, PixelFormat.Format16bppRgb565)).Message);
        // The acoustic image takes no 24-bit format, while the video does.
        Assert.Equal("Unsupported pixel format", Assert.Throws<Exception>(() => zoomed.PlaceUnscaledAcousticImageData(data.Scan0, data.Stride, Zero, PixelFormat.Format24bppRgb)).Message);
        Assert.Equal("Negative stride not supported", Assert.Throws<Exception>(() => zoomed.PlaceUnscaledVideoFrameData(data.Scan0, -data.Stride, Zero, PixelFormat.Format24bppRgb)).Message);
        // A negative stride is refused for both kinds of image.
        Assert.Equal("Negative stride not supported", Assert.Throws<Exception>(() => zoomed.PlaceUnscaledAcousticImageData(data.Scan0, -16, Zero, PixelFormat.Format32bppArgb)).Message);
        // Pixels written through the lock are read only after UnlockBits.
        unscaled.UnlockBits(data);
        // Pixel (0, 0) is the frame's own corner, so zoom 2 did not apply.
        Assert.Equal(Nlz.Pixel(0, 0, 0).ToArgb(), unscaled.GetPixel(0, 0).ToArgb());
    }

    [Fact]
    public void Sound()
    {
        // a 125 Hz sine at 1000 Hz: bin 64 of the 512-point DFT, row 32 of the 256-sample frames, a period of 8 samples
        float[] audio = Nlz.Wave(512, i => 0.8f * MathF.Sin(2 * MathF.PI * 125 * i / 1000));
        var s = Nlz.Load<Snapshot>("type: level", audio: audio);
        Assert.Equal(audio, s.AudioData());
        Assert.Equal(1000f, s.AudioSamplingRate);
        float[] spectrum = s.SpectrumData();
        // A 512-point spectrum has 512 / 2 + 1 = 257 bins, and bin 64 is 64 × 1000 / 512 = 125 Hz.
        Assert.Equal((257, 64, 125f), (spectrum.Length, Array.IndexOf(spectrum, spectrum.Max()), s.SpectrumFrequencyForIndex(64)));
        // A sine of amplitude 0.8 shows as 0.4 in its bin.
        Assert.Equal(0.4, spectrum[64], 4);
        float[] spectrogram = s.SpectrogramData();
        // Three frames of 256 samples, each with 256 / 2 + 1 = 129 rows, stored row by row three
        // wide.
        Assert.Equal((3, 129, 3 * 129), (s.SpectrogramWidth, s.SpectrogramHeight, spectrogram.Length));
        // Column 2 of each row sits at index row × 3 + 2.
        float[] column = Enumerable.Range(0, 129).Select(row => spectrogram[row * 3 + 2]).ToArray();
        // Row 32 is 32 × 1000 / 256 = 125 Hz, and column 2 is at 0.256 s.
        Assert.Equal((125f, 0.256f), (s.SpectrogramFrequencyForRow(Array.IndexOf(column, column.Max())), s.SpectrogramTimeForColumn(2)));
        float[] autocorr = s.AutocorrData();
        // Normalized to 1 at lag 0; among lags 1 to 10 the peak falls at 8, which is 8 ms.
        Assert.Equal((512, 1f, 8, 0.008f), (autocorr.Length, autocorr[0], Enumerable.Range(1, 10).MaxBy(i => autocorr[i]), s.AutocorrTimeForIndex(8)));
        // 256 values, and index 5 is 5 ms at 1000 Hz.
        Assert.Equal((256, 0.005f), (s.CepstrumData().Length, s.CepstrumTimeForIndex(5)));
        float[] auralized = s.AuralizeAudio(Zero, Ms(100));
        float peak = audio.Take(100).Max(Math.Abs);
        // 0 to 100 ms is the first 100 samples, scaled so their largest magnitude becomes 1.
        Assert.Equal(audio.Take(100).Select(v => v / peak), auralized);
        Assert.Equal(1000, s.AuralizedAudioSampleRate);
    }

    [Fact]
    public void SoundPressure()
    {
        // Each matrix has one loud cell: 70 at (1, 1) in the first, 80 at (2, 0) in the second.
        var matrices = new[] { new float[,] { { 30, 31, 32 }, { 33, 70, 34 }, { 35, 36, 37 } },
                               new float[,] { { 40, 41, 42 }, { 43, 44, 45 }, { 80, 46, 47 } } };
        var s = Nlz.Load<Snapshot>("type: level", matrices);
        Assert.Equal(10f, s.SplMatrixRate);
        // 150 ms falls within the second matrix, which starts at 100 ms.
        Assert.Equal(matrices[1], s.SplMatrixAtTime(Ms(150)));
        Assert.Equal(new[] { 70f, 80f }, s.MaxSplValues(Zero, Ms(200)).Select(v => v.Item2));
        Assert.Equal(new[] { Tuple.Create(1, 1), Tuple.Create(2, 0) }, s.MaxSplLocations(Zero, Ms(200)).Select(v => v.Item2));
        Assert.Equal(20f, s.DynamicRangeToDb(Zero, 0.5f)); // half of 70 - 30
        // The third index is time: range[x, y, i] is the matrix at 100 i ms.
        float[,,] range = s.SplMatrixesAtRange(Zero, Ms(200));
        Assert.Equal(2, range.GetLength(2));
        for (int i = 0; i < 2; i++)
        {
            float[,] slice = s.SplMatrixAtTime(Ms(100 * i));
            for (int x = 0; x < 3; x++)
                for (int y = 0; y < 3; y++)
                    Assert.Equal(slice[x, y], range[x, y, i]);
        }
    }

    [Fact]
    public void LeakAnalysis()
    {
        var s = Nlz.Load<LeakSnapshot>(Leak); // its max SPL, 60 dB, reaches the 45 dB threshold
        // used scales the hours of a year by the utilization keys: 16 of 24 hours, 5 of 7 days, 48
        // of 52 weeks.
        double size = 12.5, year = 8760, used = 16 / 24.0 * 5 / 7 * 48 / 52 * year, air = 28.96 / 22.414, nitrogen = 28.01 / 22.414;
        Assert.Equal((true, 12.5f), (s.LeakDetected(Zero), s.LeakSizeLpmin(Zero)));
        Assert.Equal(size / 28.316847, s.LeakSizeCfm(Zero), 4);
        Assert.Equal(size / 60, s.LeakSizeGsCelsius(Zero, 0), 4);
        Assert.Equal(size / 60 * 273.15 / 293.15, s.LeakSizeGsFahrenheit(Zero, 68), 4);
        // Litres per minute carried to kilograms over all 8760 hours of a year.
        Assert.Equal(size / 1000 * air * 60 * year, s.LeakSizeKga(Zero), 1);
        Assert.Equal(size / 1000 * 6.5 * year * 0.2, s.LeakCostEnergy(Zero, 0.2f, 6.5f), 2);
        Assert.Equal(size * 60 * year / 1000 * 0.03, s.LeakCostVolume(Zero, 0.03f), 2);
        Assert.Equal(size * 60 * year / 1000 * air * 0.4, s.GasLeakCostMass(Zero, GasTypes.AIR, 0.4f), 2);
        // A nitrogen leak scales by the square root of air over nitrogen, and true counts only the
        // utilized hours instead of the whole year.
        Assert.Equal(size * Math.Sqrt(air / nitrogen) * 60 * used / 1000 * 0.03, s.GasLeakCostVolume(Zero, GasTypes.NITROGEN, 0.03f, true), 2);
        Assert.Equal((float)Math.Round(size / 1000 * 6.5 * used) * 0.4f, s.CO2Cost(Zero, 6.5f, 0.4f)); // kWh used times CO2 per kWh
        Assert.Equal((6.5f, "energy", 0.2f, 0.03f, 0.4f, 16, 5), (s.SpecificPower(), s.CostMode, s.EnergyCost(), s.VolumeCost(), s.MassCost(), s.UtilizationHours, s.UtilizationDays));
        Assert.Equal(Math.Round(6.5 / SPECIFIC_POWER_MULTIPLIER, 1), s.SpecificPowerCfm(), 4);
        Assert.Equal(new[] { GasTypes.AIR, GasTypes.NITROGEN }, s.AllowedGasTypes());
        s.GasType(GasTypes.NITROGEN);
        s.SpecificPowerCfm(20);
        // The one-argument calls set what the no-argument calls return.
        Assert.Equal((GasTypes.NITROGEN, 20f), (s.GasType(), s.SpecificPowerCfm()));
        s.SetHeatmapColorMode(HeatmapColorMode.LOCATION); // one hue: red
        Assert.Equal(Color.Red.ToArgb(), s.AcousticImageAtTime(Zero).GetPixel(3, 0).ToArgb());
    }

    [Fact]
    public void PartialDischarge()
    {
        // 50 Hz mains at 1000 Hz: a pulse 5 samples (90 degrees) into every 20-sample cycle
        var s = Nlz.Load<PdSnapshot>("type: pd\nmains_hz: 50\nvoltage_kv: 11\nlocation: Bay 2\npd_location: Substation\t2\n" +
            "pd_location: Bay 1\t0\npd_location: Bay 2\t0\npd_class: Corona\t0.75\npd_class: Surface\t0.25\npd_severity_min: 10\n" +
            "pd_severity_max: 40\npd_description: Corona at an edge\npd_recommendation: Check again", audio: Nlz.Wave(200, i => i % 20 == 5 ? 1f : 0.01f));
        // 100 ms is 100 samples, five cycles of 20, so there are five pulses.
        float[,] pattern = s.GetPdPattern(Zero, Ms(100));
        Assert.Equal(5, pattern.GetLength(0));
        for (int i = 0; i < 5; i++)
            Assert.Equal((90f, 1f), (pattern[i, 0], pattern[i, 1]));
        Assert.Equal(new Dictionary<string, float> { ["Corona"] = 0.75f, ["Surface"] = 0.25f }, s.PdClassification(Zero));
        Assert.Single(s.PdClassifications(Zero, Ms(100)));
        Assert.Equal((10f, 40f, "Corona at an edge", "Check again"), (s.SeverityMinPr, s.SeverityMaxPr, s.Description, s.Recommendation));
        // pd_location lines give a name, a tab and the number of children.
        Assert.Equal(new[] { ("Substation", 2ul), ("Bay 1", 0ul), ("Bay 2", 0ul) }, s.AvailableLocationEntries.Select(e => (e.Location, e.NumChildren)));
        Assert.Equal((11f, "Bay 2"), (s.VoltageInKilovolts, s.Location));
        // Voltage and location can be set and read back.
        s.VoltageInKilovolts = 20;
        s.Location = "Bay 1";
        Assert.Equal((20f, "Bay 1"), (s.VoltageInKilovolts, s.Location));
    }

    [Fact]
    public void MechanicalAnalysis()
    {
        // 1 s at 1000 Hz: a hum with a knock every 50 samples; the analysis takes the 0.5 s before its position
        float[] audio = Nlz.Wave(1000, i => (i % 50 == 0 ? 1f : 0) + 0.1f * MathF.Sin(i));
        var s = Nlz.Load<MechanicalSnapshot>("type: mechanical", audio: audio);
        // A position of 1 s puts the window over samples 500 to 999.
        Assert.True(s.SetAnalysisPosition(TimeSpan.FromSeconds(1)));
        double[] w = audio.Skip(500).Select(v => (double)v).ToArray();
        double mean = w.Average(), m2 = w.Average(v => Math.Pow(v - mean, 2)), m4 = w.Average(v => Math.Pow(v - mean, 4));
        // Crest factor is the peak magnitude over the root mean square.
        Assert.Equal(w.Max(Math.Abs) / Math.Sqrt(w.Average(v => v * v)), s.CrestFactor, 4);
        // Kurtosis is the fourth central moment over the squared variance.
        Assert.Equal(m4 / (m2 * m2), s.Kurtosis, 3);
        Assert.Equal((true, MechAnalysisSeverityIndication.POTENTIAL_FAULT_DETECTED), (s.HasSeverityIndication, s.SeverityIndication));
    }

    [Fact]
    public void RemoteControlOfTheCamera()
    {
        string camera = Directory.CreateTempSubdirectory("obronex-camera").FullName;
        // The camera folder holds one leak snapshot labelled Scene.
        File.WriteAllText(Path.Combine(camera, "scene.nlz"), Nlz.Text("type: leak\nlabel: Scene"));
        setenv("OBRONEX_CAMERA_DIR", camera, 1);
        var session = new SDK().StartRemoteControlSession();
        session.TakeSnapshot();
        session.TakeSnapshot();
        // Two shots download as two snapshots.
        Assert.Equal(2, session.DownloadSnapshots());
        var first = Assert.IsType<LeakSnapshot>(session.GetDownloadedSnapshot(0));
        Assert.Equal("Scene", first.Label);
        // The file sets no creation time, yet the downloaded snapshot's lies within the last
        // minute.
        Assert.InRange(first.CreatedUtc, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
    }

    [Fact]
    public void ExamplesRunOnASnapshot()
    {
        string dir = Directory.CreateTempSubdirectory("obronex-examples").FullName, before = Directory.GetCurrentDirectory();
        // The program runs in this folder, so its snapshot and its image file are found here.
        File.WriteAllText(Path.Combine(dir, "snapshot.nlz"), Nlz.Text(Leak + "\nlabel: Valve 7\ncurrency: CHF\ncamera_mode: Leak"));
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Directory.SetCurrentDirectory(dir);
        Console.SetOut(output);
        try
        {
            // Loads the examples assembly and calls its non-public static Main with no arguments.
            Assembly.Load("examples").GetType("Examples").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }
        finally
        {
            // Restored even if Main throws, so later tests keep their folder and console.
            Directory.SetCurrentDirectory(before);
            Console.SetOut(console);
        }
        foreach (string line in new[] { "Label: Valve 7", "Currency: CHF", "Camera filter mode: Leak", "Max. SPL of snapshot: 60",
                     "Leak detected: True", "Leak size: 12.5", "Specific power: 6.5" })
            Assert.Contains(line, output.ToString());
        using var image = Image.FromFile(Path.Combine(dir, "acousticImage.png"));
        // The saved acoustic image has the 4 x 2 size of the video.
        Assert.Equal(new Size(4, 2), image.Size);
    }
}
