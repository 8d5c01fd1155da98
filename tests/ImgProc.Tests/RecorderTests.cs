using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Flir.FormatPlugin.IRSDK.Fff;
using ImgProc.FlirFileFormat;
using ImgProc.Recorder;
using Xunit;
using static ImgProc.Tests.Samples;
using static ImgProc.Tests.SequenceTests;

namespace ImgProc.Tests
{
    public class RecorderTests
    {
        /// <summary>
        ///     A CSQ stream of the frames, recorded from its start, positioned at 0
        /// </summary>
        internal static MemoryStream Record(params byte[][] frames) => Record(r => Assert.All(frames, f => Assert.True(r.Add(f))));

        static MemoryStream Record(Action<ThermalRecorder> add, ThermalRecorder recorder = null)
        {
            var stream = new MemoryStream();
            using (recorder ??= new ThermalRecorder())
            {
                recorder.Start(stream);
                add(recorder);
                recorder.Stop();
            }
            stream.Position = 0;
            return stream;
        }

        static double[] Spots(SequenceThermalImage seq) => Enumerable.Range(0, seq.Count).Select(i => { seq.MoveTo(i); return At(seq, 3, 4); }).ToArray();

        [Fact]
        public void I16_RecordsFramesThatOpenAsASequence()
        {
            var states = new List<RecorderState>();
            var recorder = new ThermalRecorder();
            recorder.StateChanged += (s, e) => states.Add(e.State);
            var visual = new byte[] { 0xFF, 0xD8, 0x12, 0x34, 0x56, 0xFF, 0xD9 };
            var stream = Record(r =>
            {
                Assert.True(r.Add(Frame(0), new ApplicationData(new byte[] { 7, 8 }, 42), visual, new FusionDataSettings { Width = 64, Height = 48, Zoom = 2.5, PanX = 5, PanY = -7 }));
                Assert.True(r.Add(Frame(1)));
                Assert.True(r.Add(Frame(2)));
            }, recorder);
            Assert.Equal(new[] { RecorderState.Recording, RecorderState.Stopped }, states);
            Assert.Equal((3, 0), (recorder.FrameCounter, recorder.LostFrames));
            Assert.Equal(3, BitConverter.ToInt32(stream.ToArray(), 4));

            using var seq = OpenSeq(stream);
            Assert.Equal(new double[] { 343, 443, 543 }, Spots(seq));
            seq.First();
            Assert.Equal(new byte[] { 7, 8 }, seq.GetApplicationData(42));
            Assert.Contains(Convert.ToHexString(visual), Convert.ToHexString(seq.GetFlirFileFormat()));
            using var jpg = seq.GetImage();
            Assert.Equal((2.5f, 5, -7), (jpg.DisplaySettings.Zoom, jpg.DisplaySettings.PanX, jpg.DisplaySettings.PanY));
            seq.Next();
            Assert.Null(seq.GetApplicationData(42));
            Assert.Null(seq.ThermalImage.Fusion);
        }

        [Fact]
        public void I16_FramesWhilePausedAreNotWritten()
        {
            var states = new List<RecorderState>();
            var recorder = new ThermalRecorder();
            recorder.StateChanged += (s, e) => states.Add(e.State);
            var stream = Record(r =>
            {
                r.Add(Frame(0));
                r.Pause();
                Assert.False(r.Add(Frame(1)));
                r.Resume();
                r.Add(Frame(2));
            }, recorder);
            Assert.Equal(new[] { RecorderState.Recording, RecorderState.Paused, RecorderState.Recording, RecorderState.Stopped }, states);
            Assert.Equal(new double[] { 343, 543 }, Spots(OpenSeq(stream)));
        }

        [Fact]
        public void I16_PrerecordedFramesComeFirst()
        {
            var recorder = new ThermalRecorder();
            recorder.PrerecordingSettings.Frames = 2;
            recorder.PrerecordingSettings.IsEnabled = true;
            for (int k = 0; k < 5; k++)
                Assert.True(recorder.Add(Frame(k)));
            var stream = Record(r => r.Add(Frame(5)), recorder);
            Assert.Equal(new double[] { 643, 743, 843 }, Spots(OpenSeq(stream)));
        }

        [Fact]
        public void I16_TimelapseSkipsFramesInsideTheSpan()
        {
            var recorder = new ThermalRecorder();
            recorder.TimelapseSettings.IsEnabled = true;
            recorder.TimelapseSettings.Span = TimeSpan.FromMilliseconds(250);
            var stream = Record(r =>
            {
                Assert.True(r.Add(Frame(0)));
                Assert.False(r.Add(Frame(1)));
                System.Threading.Thread.Sleep(300);
                Assert.True(r.Add(Frame(2)));
            }, recorder);
            Assert.Equal(new double[] { 343, 543 }, Spots(OpenSeq(stream)));
        }

        [Fact]
        public void I16_BadFramesAreLostAndFailedSavesReported()
        {
            var errors = new List<string>();
            var recorder = new ThermalRecorder();
            recorder.RecordingError += (s, e) => errors.Add(e.Name);
            var small = new MemoryStream(new byte[Frame(0).Length + 10]);
            recorder.Start(small);
            Assert.False(recorder.Add(new byte[] { 1, 2, 3 }));
            Assert.True(recorder.Add(Frame(0)));
            Assert.True(recorder.Add(Frame(1)));
            recorder.Stop();
            Assert.Equal((1, 1, "Save frame"), (recorder.FrameCounter, recorder.LostFrames, Assert.Single(errors)));
            recorder.Close();
            Assert.False(small.CanRead);
        }
    }
}
