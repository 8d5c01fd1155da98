// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Collections.Generic;
using System.Linq;
using Flir.Cronos.IR.Formats;

namespace Flir.Cronos.ImageProcessing
{
    public enum Blending
    {
        None,
        Average,
        Smooth
    }

    /// <summary>
    ///     One image of a panorama: the frame its IRFormat shows, placed by the EXIF stitch coordinates of its JPEG
    /// </summary>
    public class ImageData
    {
        internal readonly FffData Frame;
        internal readonly int X, Y;
        internal readonly uint SequenceId;

        public ImageData(IRFormat format)
        {
            Frame = format.Frame;
            var stitch = (format.Fff as ManagedJpgFff)?.GetExifInfo()?.Sticht ?? throw new ArgumentException("The image has no EXIF stitch coordinates", nameof(format));
            (X, Y, SequenceId) = ((int)stitch.StitchXCoor, (int)stitch.StitchYCoor, stitch.StitchSeqID);
        }
    }

    /// <summary>
    ///     Stitches registered images by their EXIF stitch coordinates (in pixels). Where they overlap, None shows the image
    ///     registered last, Average the mean of the images, Smooth their mean weighted by each pixel's distance to its
    ///     image's edge. Pixels that no image covers get the panorama's coldest temperature.
    /// </summary>
    public class Panorama : IDisposable
    {
        List<ImageData> images = new List<ImageData>();

        public Blending BlendingAlgorithm { get; set; }

        public void RegisterImages(List<ImageData> images)
        {
            this.images = images.ToList();
        }

        /// <summary>
        ///     Puts panorama index, the images of the index-th stitch sequence id in order of registration, into format's frame
        /// </summary>
        public void CreatePanorama(int index, IRFormat format)
        {
            var group = images.GroupBy(i => i.SequenceId).ElementAt(index).ToList();
            int left = group.Min(i => i.X), top = group.Min(i => i.Y);
            int width = group.Max(i => i.X + i.Frame.Width) - left, height = group.Max(i => i.Y + i.Frame.Height) - top;
            double[] sum = new double[width * height], weight = new double[width * height];
            foreach (var image in group)
            {
                var f = image.Frame;
                for (int y = 0; y < f.Height; y++)
                {
                    for (int x = 0; x < f.Width; x++)
                    {
                        int i = (image.Y - top + y) * width + image.X - left + x;
                        double w = BlendingAlgorithm == Blending.Smooth ? Math.Min(Math.Min(x, f.Width - 1 - x), Math.Min(y, f.Height - 1 - y)) + 1 : 1;
                        if (BlendingAlgorithm == Blending.None)
                        {
                            sum[i] = weight[i] = 0;
                        }
                        sum[i] += w * f.Temperatures[y * f.Width + x];
                        weight[i] += w;
                    }
                }
            }
            double coldest = Enumerable.Range(0, sum.Length).Where(i => weight[i] > 0).Min(i => sum[i] / weight[i]);
            var frame = format.Frame.Clone();
            frame.SetPixels(width, height, sum.Select((s, i) => (float)(weight[i] > 0 ? s / weight[i] : coldest)).ToArray());
            format.Load(frame);
        }

        public void Dispose()
        {
        }
    }
}
