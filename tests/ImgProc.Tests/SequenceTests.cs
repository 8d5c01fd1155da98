/*
 * Tests a sequence opened from a recorded stream. It covers moving through the frames with the
 * events and timestamps that go with it, refusal of moves out of range, and loading only the first
 * frame. It also covers saving in place and to another stream, exporting chosen frames, per-frame
 * edits that survive a save, and switching on async loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static ImgProc.Tests.Samples;

namespace ImgProc.Tests
{
    public class SequenceTests
    {
        [Fact]
        public void OpensAndMovesThroughTheFrames()
        {
            using var seq = OpenSeq(Record(Frame(0), Frame(1), Frame(2)));
            var shown = new List<int>();
            // Records the index shown after each change.
            seq.SelectedIndexChanged += (s, e) => shown.Add(seq.SelectedIndex);
            Assert.Equal(3, seq.Count);
            Assert.Equal(343, At(seq, 3, 4));
            Assert.True(seq.Next());
            Assert.Equal(443, At(seq, 3, 4));
            Assert.Equal(seq.GetFlirFileFormat(), seq.ThermalImage.GetData());
            seq.End();
            Assert.Equal(543, At(seq, 3, 4));
            Assert.True(seq.Previous());
            seq.First();
            Assert.True(seq.MoveTo(2));
            seq.SelectedIndex = 1;
            Assert.Equal(443, At(seq, 3, 4));
            // Next, End, Previous, First, MoveTo(2) and SelectedIndex = 1 each raise one change.
            Assert.Equal(new[] { 1, 2, 1, 0, 2, 1 }, shown);
            Assert.Equal(new[] { 0, 100, 200 }.Select(ms => Time.AddMilliseconds(ms).DateTime), seq.GetTimestamps());
            // Frames are 100 ms apart: 200 ms from first to last, 10 frames per second.
            Assert.Equal(TimeSpan.FromMilliseconds(200), seq.Duration);
            Assert.Equal(10, seq.FrameRate, 6);
        }

        [Fact]
        public void MovesOutOfRangeAreRefused()
        {
            using var seq = OpenSeq(Record(Frame(0), Frame(1)));
            int changes = 0;
            seq.SelectedIndexChanged += (s, e) => changes++;
            Assert.False(seq.Previous());
            Assert.False(seq.MoveTo(2));
            Assert.False(seq.MoveTo(-1));
            seq.End();
            Assert.False(seq.Next());
            Assert.Throws<ArgumentOutOfRangeException>(() => seq.SelectedIndex = 5);
            // Only End moved the index, from 0 to 1; the refused calls changed nothing.
            Assert.Equal((1, 1, 443.0), (changes, seq.SelectedIndex, At(seq, 3, 4)));
        }

        [Fact]
        public void LoadsOnlyTheFirstFrame()
        {
            var stream = Record(Frame(0), Frame(1));
            using var seq = new SequenceThermalImage();
            seq.LoadFirstFrame(stream);
            Assert.Equal((1, 343.0), (seq.Count, At(seq, 3, 4)));
            // Only the first frame is read: the stream is left with exactly frame 1's bytes
            // unread.
            Assert.Equal(Frame(1).Length, stream.Length - stream.Position);
            // Loading a JPEG into this sequence throws.
            Assert.Throws<InvalidOperationException>(() => seq.LoadFirstFrame(Jpeg(Grid())));
        }

        [Fact]
        public void SavesExportsAndSwitchesAsyncLoading()
        {
            var stream = Record(Frame(0), Frame(1), Frame(2));
            using var seq = OpenSeq(stream);
            var copy = new MemoryStream();
            seq.SaveAs(copy);
            Assert.Equal(stream.ToArray(), copy.ToArray());
            // Save writes back to the stream the sequence was opened from; emptied first, that
            // stream then equals the SaveAs copy.
            stream.SetLength(0);
            seq.Save();
            Assert.Equal(copy.ToArray(), stream.ToArray());

            var export = new MemoryStream();
            // Frames are exported in the listed order, so frame 2 comes first.
            seq.Export(export, true, new List<int> { 2, 0 });
            export.Position = 0;
            using var exported = OpenSeq(export);
            Assert.Equal((2, 543.0), (exported.Count, At(exported, 3, 4)));
            exported.Next();
            Assert.Equal(343, At(exported, 3, 4));

            var all = new MemoryStream();
            seq.Export(all, false);
            all.Position = 0;
            Assert.Equal(3, OpenSeq(all).Count);

            // edits to a frame stay with it and are saved
            seq.MoveTo(1);
            // Application data and parameters set on frame 1 stay with it while other frames are
            // shown, and SaveAs writes them.
            seq.SetApplicationData(new byte[] { 9 }, 9);
            seq.Parameters = new ImageParameters { NormOffset = 3.5 };
            seq.MoveTo(2);
            Assert.Null(seq.GetApplicationData(9));
            seq.MoveTo(1);
            Assert.Equal(new byte[] { 9 }, seq.GetApplicationData(9));
            var edited = new MemoryStream();
            seq.SaveAs(edited);
            edited.Position = 0;
            using var reopened = OpenSeq(edited);
            reopened.MoveTo(1);
            Assert.Equal(new byte[] { 9 }, reopened.GetApplicationData(9));
            Assert.Equal((3.5, 443.0), (reopened.Parameters.NormOffset, At(reopened, 3, 4)));

            seq.EnableAsyncLoading(true, 2);
            Assert.True(seq.IsAsyncLoadingEnabled);
        }
    }
}
