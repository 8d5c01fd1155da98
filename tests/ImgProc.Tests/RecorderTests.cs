/*
 * Tests a recorder that writes added frames to a stream as a sequence, which is opened again to
 * read pixel (3, 4) of each frame. Cases cover extra data on one frame, reuse of frame buffers,
 * pausing, pre-recording while stopped, and time-lapse spacing. Others cover how refused frames,
 * failed saves and a blocked stream show in the counters and events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Flir.FormatPlugin.IRSDK.Fff;
using ImgProc.FlirFileFormat;
using ImgProc.Recorder;
using Xunit;
using static ImgProc.Tests.Samples;

namespace ImgProc.Tests
{
    public class RecorderTests
    {
        /// <summary>
        ///     Pixel (3, 4) of each frame of the recorded sequence (343 + 100 k for Frame(k)); then shows the first frame
        /// </summary>
        static double[] Recorded(SequenceThermalImage seq)
        {
            // Frame k reads 343 + 100 k, so each value tells which frame was written.
            var values = Enumerable.Range(0, seq.Count).Select(i => { seq.MoveTo(i); return At(seq, 3, 4); }).ToArray();
            // Leaves the sequence on its first frame for later checks.
            seq.First();
            return values;
        }

        static ThermalRecorder Recorder(List<RecorderState> states)
        {
            var recorder = new ThermalRecorder();
            // States are collected in the order they are raised.
            recorder.StateChanged += (s, e) => states.Add(e.State);
            return recorder;
        }

        [Fact]
        public void RecordsFramesThatOpenAsASequence()
        {
            var states = new List<RecorderState>();
            var recorder = Recorder(states);
            var visual = new byte[] { 0xFF, 0xD8, 0x12, 0x34, 0x56, 0xFF, 0xD9 };
            var stream = Record(recorder, r =>
            {
                // Only this frame gets application data under id 42, a visual image and fusion
                // settings; the later frames check that none of it carries over.
                Assert.True(r.Add(Frame(0), new ApplicationData(new byte[] { 7, 8 }, 42), visual, new FusionDataSettings { Width = 64, Height = 48, Zoom = 2.5, PanX = 5, PanY = -7 }));
                Assert.True(r.Add(Frame(1)));
                Assert.True(r.Add(Frame(2)));
            });
            Assert.Equal(new[] { RecorderState.Recording, RecorderState.Stopped }, states);
            Assert.Equal((3, 0), (recorder.FrameCounter, recorder.LostFrames));
            // The written stream holds the frame count, 3, as a 32-bit integer at byte offset 4.
            Assert.Equal(3, BitConverter.ToInt32(stream.ToArray(), 4));

            using var seq = OpenSeq(stream);
            Assert.Equal(new[] { 343.0, 443, 543 }, Recorded(seq));
            Assert.Equal(new byte[] { 7, 8 }, seq.GetApplicationData(42));
            Assert.Contains(Convert.ToHexString(visual), Convert.ToHexString(seq.GetFlirFileFormat()));
            using var jpg = seq.GetImage();
            // Zoom and pan given in the fusion settings come back as the JPEG's display settings.
            Assert.Equal((2.5f, 5, -7), (jpg.DisplaySettings.Zoom, jpg.DisplaySettings.PanX, jpg.DisplaySettings.PanY));
            seq.Next();
            Assert.Null(seq.GetApplicationData(42));
            Assert.Null(seq.ThermalImage.Fusion);
        }

        [Fact]
        public void AReusedBufferKeepsNoEarlierVisual()
        {
            var stream = Record(new ThermalRecorder(), r =>
            {
                Assert.True(r.Add(Frame(0), null, new byte[] { 0xFF, 0xD8, 0xAB, 0xFF, 0xD9 }));
                // Waits until the first frame is written, so its buffer is free again for the last
                // of the following frames.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => r.FrameCounter == 1, 5000));
                // the last of these takes the first frame's buffer again
                for (int k = 1; k <= r.FramesInBuffer; k++)
                    Assert.True(r.Add(Frame(k)));
            });
            using var seq = OpenSeq(stream);
            seq.End();
            // The last frame is the one written from the reused buffer, and its data must lack the
            // first frame's visual bytes.
            Assert.DoesNotContain("FFD8AB", Convert.ToHexString(seq.GetFlirFileFormat()));
        }

        [Fact]
        public void FramesWhilePausedAreNotWritten()
        {
            var states = new List<RecorderState>();
            var recorder = Recorder(states);
            // pre-recording fills the buffer while stopped, not while paused
            recorder.PrerecordingSettings.IsEnabled = true;
            var stream = Record(recorder, r =>
            {
                r.Add(Frame(0));
                r.Pause();
                // Add while paused returns false, so only frames 0 and 2 reach the stream.
                Assert.False(r.Add(Frame(1)));
                r.Resume();
                r.Add(Frame(2));
            });
            Assert.Equal(new[] { RecorderState.Recording, RecorderState.Paused, RecorderState.Recording, RecorderState.Stopped }, states);
            Assert.Equal(new[] { 343.0, 543 }, Recorded(OpenSeq(stream)));
        }

        [Fact]
        public void PrerecordedFramesComeFirst()
        {
            var recorder = new ThermalRecorder();
            // Two frames of pre-recording: of frames 0 to 4 added while stopped, only 3 and 4 are
            // kept. They are written before frame 5 once recording starts, giving 643, 743 and
            // 843.
            recorder.PrerecordingSettings.Frames = 2;
            recorder.PrerecordingSettings.IsEnabled = true;
            for (int k = 0; k < 5; k++)
                Assert.True(recorder.Add(Frame(k)));
            Assert.Equal(new[] { 643.0, 743, 843 }, Recorded(OpenSeq(Record(recorder, r => r.Add(Frame(5))))));
        }

        [Fact]
        public void TimelapseSkipsFramesInsideTheSpan()
        {
            var recorder = new ThermalRecorder();
            recorder.TimelapseSettings.IsEnabled = true;
            recorder.TimelapseSettings.Span = TimeSpan.FromMilliseconds(200);
            var frames = Enumerable.Range(0, 3).Select(Frame).ToArray();
            var stream = Record(recorder, r =>
            {
                Assert.True(r.Add(frames[0]));
                // Frame 1 comes within the 200 ms span after frame 0 and is skipped; after 250 ms
                // frame 2 is taken.
                Assert.False(r.Add(frames[1]));
                System.Threading.Thread.Sleep(250);
                Assert.True(r.Add(frames[2]));
            });
            Assert.Equal(new[] { 343.0, 543 }, Recorded(OpenSeq(stream)));
        }

        [Fact]
        public void LostFramesAndFailedSavesAreCountedAndReported()
        {
            var errors = new List<string>();
            var recorder = new ThermalRecorder();
            recorder.RecordingError += (s, e) => errors.Add(e.Name);
            // room for one frame only: the second one fails to save
            var small = new MemoryStream(new byte[Frame(0).Length + 10]);
            recorder.Start(small);
            // Three bytes are no frame, and Add returns false.
            Assert.False(recorder.Add(new byte[] { 1, 2, 3 }));
            Assert.True(recorder.Add(Frame(0)));
            Assert.True(recorder.Add(Frame(1)));
            recorder.Stop();
            // One frame written, one counted lost, and a single RecordingError named Save frame.
            Assert.Equal((1, 1, "Save frame"), (recorder.FrameCounter, recorder.LostFrames, Assert.Single(errors)));
            recorder.Close();
            // Close also closes the stream the recorder was started with.
            Assert.False(small.CanRead);

            // no free buffer: setting FramesInBuffer sets the buffers up again, with none
            recorder.FramesInBuffer = 0;
            Record(recorder, r => Assert.False(r.Add(Frame(0))));
            // This run writes nothing, and the refused frame is its one lost frame.
            Assert.Equal((0, 1), (recorder.FrameCounter, recorder.LostFrames));

            // a larger buffer set before the start holds every frame while the stream is busy
            var busy = new BusyStream();
            using var larger = new ThermalRecorder { FramesInBuffer = 40 };
            larger.Start(busy);
            // All 40 frames are accepted while every write to the stream is blocked.
            int added = Enumerable.Range(0, 40).Count(k => larger.Add(Frame(k % 3)));
            // Freeing the stream before Stop lets all 40 be written with none lost.
            busy.Free.Set();
            larger.Stop();
            Assert.Equal((40, 40, 0), (added, larger.FrameCounter, larger.LostFrames));
        }

        /// <summary>
        ///     A memory stream whose writes wait until Free is set
        /// </summary>
        sealed class BusyStream : MemoryStream
        {
            public readonly System.Threading.ManualResetEventSlim Free = new System.Threading.ManualResetEventSlim();

            public override void Write(byte[] buffer, int offset, int count)
            {
                // Blocks the writing thread until the test sets Free.
                Free.Wait();
                base.Write(buffer, offset, count);
            }
        }
    }
}
