// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     One FFF frame as loaded, and how it is shown: cropped (in the frame's own pixels), turned clockwise in quarter
    ///     turns, and evaluated with the thermal parameters of the linked IRFormat once that shows a frame.
    /// </summary>
    public class ManagedFffBase : IDisposable
    {
        FffData original;
        int quarterTurns;
        Rectangle? crop;
        bool upsample;
        bool keepVisual = true;

        internal IRFormat Format { get; private set; }

        FffData Original => original ?? throw new InvalidOperationException("No FFF data loaded");

        public virtual void Open(Stream stream, bool upsample)
        {
            Open(ReadAll(stream), upsample);
        }

        protected void Open(byte[] fff, bool upsample)
        {
            this.upsample = upsample;
            if (!Load(fff))
            {
                throw new InvalidDataException("No FFF frame with pixels");
            }
        }

        protected static byte[] ReadAll(Stream stream)
        {
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        ///     Loads a frame, keeping rotation and crop; false when fff holds no FFF frame with pixels
        /// </summary>
        public bool Load(byte[] fff)
        {
            var frame = fff == null ? null : FffData.Read(fff);
            if (frame == null)
            {
                return false;
            }
            if (!keepVisual)
            {
                frame.Set(FffData.VISUAL, null);
            }
            if (upsample)
            {
                frame.SetPixels(2 * frame.Width, 2 * frame.Height, Upsample(frame.Temperatures, frame.Width, frame.Height));
            }
            original = frame;
            return true;
        }

        public void SetIFormat(IRFormat format)
        {
            if (Format != null && Format.Fff != this)
            {
                // started from another view (StartFrom): its thermal parameters carry over
                format.ThermalParameters.Values = Format.ThermalParameters.Values;
            }
            Format = format;
            format.Fff = this;
        }

        /// <summary>
        ///     The frame as shown, or null before a frame is loaded
        /// </summary>
        internal FffData Current
        {
            get
            {
                if (original == null)
                {
                    return null;
                }
                var frame = original.Clone();
                int width = frame.Width, height = frame.Height;
                var t = frame.Temperatures;
                var c = Rectangle.Intersect(crop ?? Rectangle.Empty, new Rectangle(0, 0, width, height));
                if (!c.IsEmpty)
                {
                    t = Enumerable.Range(c.Top, c.Height).SelectMany(y => t.Skip(y * width + c.Left).Take(c.Width)).ToArray();
                    width = c.Width;
                    height = c.Height;
                }
                for (int turn = 0; turn < quarterTurns; turn++)
                {
                    t = RotateClockwise(t, width, height);
                    (width, height) = (height, width);
                }
                if (Format?.Frame != null)
                {
                    t = Radiometry.Convert(t, frame.ObjectParameters, Format.ThermalParameters);
                    frame.ObjectParameters = Format.ThermalParameters;
                }
                frame.SetPixels(width, height, t);
                return frame;
            }
        }

        /// <summary>
        ///     The frame as shown; throws before a frame is loaded
        /// </summary>
        internal FffData Shown => Current ?? throw new InvalidOperationException("No FFF data loaded");

        public byte[] GetFlirFileFormat()
        {
            return Current?.ToArray();
        }

        /// <summary>
        ///     The frame as shown, as a single FFF frame of its own
        /// </summary>
        public byte[] GetFormattedFff()
        {
            var frame = Current;
            if (frame == null)
            {
                return null;
            }
            frame.FrameCount = 1;
            frame.Offset = 0;
            return frame.ToArray();
        }

        #region rotation and crop

        public float GetRotation()
        {
            return quarterTurns * 90;
        }

        /// <summary>
        ///     Starts from other's view: its rotation, its crop and, through its IRFormat until SetIFormat links this
        ///     one's own, its thermal parameters
        /// </summary>
        private protected void StartFrom(ManagedFffBase other)
        {
            quarterTurns = other.quarterTurns;
            crop = other.crop;
            Format = other.Format;
        }

        public void Rotate(float angle)
        {
            if (angle % 90 != 0)
            {
                throw new ArgumentException("The rotation must be a multiple of 90 degrees", nameof(angle));
            }
            quarterTurns = ((int)angle / 90 % 4 + 4) % 4;
        }

        public bool IsCropped => crop != null;

        /// <summary>
        ///     Crops to roi, given in pixels of the rotated, uncropped image
        /// </summary>
        public void SetCrop(Rectangle roi)
        {
            Point a = ToOriginal(roi.Location), b = ToOriginal(new Point(roi.Right - 1, roi.Bottom - 1));
            var rect = Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X) + 1, Math.Max(a.Y, b.Y) + 1);
            if (roi.Width <= 0 || roi.Height <= 0 || !new Rectangle(0, 0, Original.Width, Original.Height).Contains(rect))
            {
                throw new ArgumentOutOfRangeException(nameof(roi), "The crop must lie inside the image");
            }
            crop = rect;
        }

        public void ResetCrop()
        {
            crop = null;
        }

        Point ToOriginal(Point p)
        {
            for (int turn = quarterTurns; turn > 0; turn--)
            {
                int height = turn % 2 == 1 ? Original.Height : Original.Width;
                p = new Point(p.Y, height - 1 - p.X);
            }
            return p;
        }

        static float[] RotateClockwise(float[] t, int width, int height)
        {
            var result = new float[t.Length];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    result[x * height + height - 1 - y] = t[y * width + x];
                }
            }
            return result;
        }

        static float[] Upsample(float[] t, int width, int height)
        {
            var result = new float[4 * t.Length];
            for (int y = 0; y < 2 * height; y++)
            {
                for (int x = 0; x < 2 * width; x++)
                {
                    double sx = Math.Max(0, (x - 0.5) / 2), sy = Math.Max(0, (y - 0.5) / 2);
                    int x0 = (int)sx, y0 = (int)sy, x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
                    double fx = sx - x0, fy = sy - y0;
                    result[y * 2 * width + x] = (float)((t[y0 * width + x0] * (1 - fx) + t[y0 * width + x1] * fx) * (1 - fy)
                                                       + (t[y1 * width + x0] * (1 - fx) + t[y1 * width + x1] * fx) * fy);
                }
            }
            return result;
        }

        #endregion

        #region measurements

        public StatisticsValues GetStatistics(Point[] points, IRadiometricData radiometricData, byte[] mask)
        {
            return Statistics(Shown, points, radiometricData, mask);
        }

        public StatisticsValues GetStatistics(Rectangle rectangle, IRadiometricData radiometricData, byte[] mask)
        {
            return Statistics(Shown, Pixels(rectangle), radiometricData, mask);
        }

        public StatisticsValues GetStatistics(ScanLine[] scanLines, IRadiometricData radiometricData, byte[] mask)
        {
            return Statistics(Shown, scanLines.SelectMany(l => Enumerable.Range(l.Start.X, l.Items).Select(x => new Point(x, l.Start.Y))), radiometricData, mask);
        }

        /// <summary>
        ///     Temperatures of a rectangle, row by row; pixels that the mask leaves out are NaN
        /// </summary>
        public IRValueState GetValues(ref double[] values, Rectangle rectangle, IRadiometricData radiometricData, byte[] mask)
        {
            var frame = Shown;
            if (rectangle.IsEmpty || !new Rectangle(0, 0, frame.Width, frame.Height).Contains(rectangle))
            {
                return IRValueState.Invalid;
            }
            var t = Evaluate(frame, radiometricData, mask);
            if (values == null || values.Length < rectangle.Width * rectangle.Height)
            {
                values = new double[rectangle.Width * rectangle.Height];
            }
            int k = 0;
            foreach (var p in Pixels(rectangle))
            {
                int i = p.Y * frame.Width + p.X;
                values[k++] = mask != null && mask[i] == 0 ? double.NaN : t[i];
            }
            return IRValueState.Valid;
        }

        /// <summary>
        ///     Statistics of pixels of frame (the frame as shown), evaluated with radiometricData when given; mask bytes of 0 leave pixels out
        /// </summary>
        internal static StatisticsValues Statistics(FffData frame, IEnumerable<Point> points, IRadiometricData radiometricData, byte[] mask)
        {
            var t = Evaluate(frame, radiometricData, mask);
            var result = new StatisticsValues { Min = double.MaxValue, Max = double.MinValue };
            double sum = 0, squares = 0;
            int n = 0;
            foreach (var p in points)
            {
                if (p.X < 0 || p.Y < 0 || p.X >= frame.Width || p.Y >= frame.Height)
                {
                    throw new ArgumentOutOfRangeException(nameof(points), $"Point {p} is outside the image");
                }
                int i = p.Y * frame.Width + p.X;
                if (mask != null && mask[i] == 0)
                {
                    continue;
                }
                double v = t[i];
                if (v < result.Min)
                {
                    result.Min = v;
                    result.ColdSpot = p;
                }
                if (v > result.Max)
                {
                    result.Max = v;
                    result.HotSpot = p;
                }
                sum += v;
                squares += v * v;
                n++;
            }
            if (n == 0)
            {
                throw new InvalidOperationException("No pixel to measure");
            }
            result.Sum = sum;
            result.Avg = sum / n;
            result.StdDev = Math.Sqrt(Math.Max(0, squares / n - result.Avg * result.Avg));
            return result;
        }

        /// <summary>
        ///     The pixels of r, row by row; none when r is empty
        /// </summary>
        internal static IEnumerable<Point> Pixels(Rectangle r)
        {
            return Enumerable.Range(r.Top, Math.Max(0, r.Height)).SelectMany(y => Enumerable.Range(r.Left, Math.Max(0, r.Width)).Select(x => new Point(x, y)));
        }

        static float[] Evaluate(FffData frame, IRadiometricData radiometricData, byte[] mask)
        {
            if (mask != null && mask.Length < frame.Temperatures.Length)
            {
                throw new ArgumentException("The mask is smaller than the image", nameof(mask));
            }
            if (radiometricData == null)
            {
                return frame.Temperatures;
            }
            var to = frame.ObjectParameters;
            to.Emissivity = radiometricData.Emissivity;
            to.Distance = radiometricData.Distance;
            to.ReflectedTemperature = radiometricData.ReflectedTemperature;
            return Radiometry.Convert(frame.Temperatures, frame.ObjectParameters, to);
        }

        /// <summary>
        ///     Counts of the pixels in count equal buckets from min to max; when min is not below max, the image's range
        ///     is used and handed back
        /// </summary>
        public int[] GetHistogram(ref double min, ref double max, int count)
        {
            if (count <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }
            var t = Shown.Temperatures;
            if (!(min < max))
            {
                min = t.Min();
                max = t.Max();
            }
            var result = new int[count];
            foreach (var v in t)
            {
                if (v >= min && v <= max)
                {
                    result[max > min ? Math.Min(count - 1, (int)((v - min) / (max - min) * count)) : 0]++;
                }
            }
            return result;
        }

        /// <summary>
        ///     Temperature of an entry of a 256-colour palette spread over the image's range
        /// </summary>
        public double GetValueFromPaletteIndex(int index)
        {
            if (index < 0 || index > 255)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "A palette has 256 entries");
            }
            var t = Shown.Temperatures;
            double min = t.Min(), max = t.Max();
            return min + index * (max - min) / 255;
        }

        #endregion

        #region records

        public ImageParams GetImageParams()
        {
            var bytes = Original.Get(FffData.IMAGE_PARAMS);
            return new ImageParams { NormOffset = bytes == null ? 0 : BitConverter.ToDouble(bytes, 0) };
        }

        public void SetImageParams(ImageParams imageParams)
        {
            Original.Set(FffData.IMAGE_PARAMS, BitConverter.GetBytes(imageParams.NormOffset));
            Edited(Original);
        }

        public void SetApplicationData(byte[] data, short identifier)
        {
            Original.Records.RemoveAll(r => r.Key == FffData.APPDATA && BitConverter.ToInt16(r.Value, 0) == identifier);
            Original.Records.Add(new KeyValuePair<ushort, byte[]>(FffData.APPDATA, BitConverter.GetBytes(identifier).Concat(data).ToArray()));
            Edited(Original);
        }

        public byte[] GetApplicationData(short identifier)
        {
            return Original.GetAll(FffData.APPDATA).Where(d => BitConverter.ToInt16(d, 0) == identifier).Select(d => d.Skip(2).ToArray()).FirstOrDefault();
        }

        public void RemoveTags(List<short> tags)
        {
            if (tags.Contains((short)FffData.PIXELS))
            {
                throw new ArgumentException("The pixels can't be removed", nameof(tags));
            }
            Original.Records.RemoveAll(r => tags.Contains((short)r.Key));
            Edited(Original);
        }

        public void SetFusion(byte[] jpg, int width, int height, double zoom, int panX, int panY)
        {
            Original.Set(FffData.VISUAL, jpg);
            Original.Set(FffData.FUSION, new[] { BitConverter.GetBytes(width), BitConverter.GetBytes(height), BitConverter.GetBytes(zoom),
                                                 BitConverter.GetBytes(panX), BitConverter.GetBytes(panY) }.SelectMany(b => b).ToArray());
            Edited(Original);
        }

        /// <summary>
        ///     Takes the FUSION record (with its picture-in-picture area) from the linked image
        /// </summary>
        internal void SetFusionRecord(byte[] fusion)
        {
            Original.Set(FffData.FUSION, fusion);
            Edited(Original);
        }

        /// <summary>
        ///     Called when the records of the loaded frame have changed
        /// </summary>
        private protected virtual void Edited(FffData frame)
        {
        }

        /// <summary>
        ///     Frames loaded from now on keep their visual image (YCbCr JPEG)
        /// </summary>
        public void EnableYCbCr()
        {
            keepVisual = true;
        }

        /// <summary>
        ///     Frames loaded from now on drop their visual image
        /// </summary>
        public void DisableYCbCr()
        {
            keepVisual = false;
        }

        #endregion

        public virtual void Dispose()
        {
            original = null;
            if (Format?.Fff == this)
            {
                Format.Fff = null;
            }
            Format = null;
        }
    }
}
