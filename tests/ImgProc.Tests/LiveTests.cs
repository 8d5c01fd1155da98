/*
 * Checks three things about live images. The frame a sequence or a live image shows becomes a JPEG
 * whose values survive a save and reopen. A live image loads each frame while its histogram
 * refreshes only on a set interval, and a failed load keeps the shown frame. The YCbCr switch
 * decides whether a frame's visual image is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ImgProc.FlirFileFormat;
using Xunit;
using static ImgProc.Tests.Samples;

namespace ImgProc.Tests
{
    public class LiveTests
    {
        [Fact]
        public void CurrentFrameOfSequenceOrLiveImageBecomesAJpeg()
        {
            using var seq = OpenSeq(Record(Frame(0), Frame(1)));
            seq.Next();
            using var live = new LiveThermalImage();
            Assert.True(live.Load(Frame(2)));
            // k is the frame each image shows: the sequence was moved to frame 1 and the live
            // image loaded frame 2, so each must read Grid(100 k).
            foreach (var (image, k) in new (FffImage, int)[] { (seq, 1), (live, 2) })
            {
                // A float[,] enumerates row by row, the same order Values reads the image in.
                var frame = Grid(100 * k).Cast<float>().Select(t => (double)t);
                using var jpg = image.GetImage();
                Assert.Equal(frame, Values(jpg));
                using var again = Reopen(jpg);
                Assert.Equal(frame, Values(again));
            }
        }

        [Fact]
        public void LiveImageShowsEachFrameAndRefreshesTheHistogram()
        {
            using var live = new LiveThermalImage { IntervalRefreshHistogram = 3 };
            var histogram = live.Histogram;
            var maxima = new List<double>();
            for (int k = 0; k < 6; k++)
            {
                Assert.True(live.Load(Frame(k)));
                Assert.Equal(343 + 100 * k, At(live, 3, 4));
                maxima.Add(histogram.Max);
            }
            // Frame k peaks at 357 + 100 k, but with interval 3 the histogram's maximum changes
            // only on the first, third and sixth loads.
            Assert.Equal(new double[] { 357, 357, 557, 557, 557, 857 }, maxima);

            var shown = live.ThermalImage.GetData();
            // Three bytes are no frame, so Load fails and frame 5 (843 at pixel (3, 4)) stays
            // shown.
            Assert.False(live.Load(new byte[] { 1, 2, 3 }));
            Assert.Equal(shown, live.ThermalImage.GetData());
            Assert.Equal(843, At(live, 3, 4));
        }

        [Fact]
        public void YCbCrSwitchKeepsOrDropsTheVisualImage()
        {
            var visual = Convert.ToHexString(new byte[] { 0xFF, 0xD8, 0x12, 0x34, 0x56, 0xFF, 0xD9 });
            var frame = new FffFrame();
            frame.Load(Frame(0));
            frame.AddVisual(Convert.FromHexString(visual), null);
            var fff = new MemoryStream();
            frame.Save(fff);

            using var live = new LiveThermalImage();
            live.DisableYCbCr();
            Assert.True(live.Load(fff.ToArray()));
            Assert.DoesNotContain(visual, Convert.ToHexString(live.ThermalImage.GetData()));
            live.EnableYCbCr();
            Assert.True(live.Load(fff.ToArray()));
            Assert.Contains(visual, Convert.ToHexString(live.ThermalImage.GetData()));
        }
    }
}
