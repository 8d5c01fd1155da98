// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Flir.Atlas.Image;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     One FFF frame in the layout written down at the top of 001_ImgProc's FffFrame.cs: its records, with the
    ///     pixels decoded. The pixel array is never changed in place, so clones may share it.
    /// </summary>
    internal sealed class FffData
    {
        internal const ushort PIXELS = 1, OBJECT_PAR = 2, CALIB_INFO = 3, TIME = 4, VISUAL = 5, FUSION = 6, APPDATA = 7, SPOT = 8, IMAGE_PARAMS = 9;

        internal int FrameCount = 1;
        internal int Offset;
        internal List<KeyValuePair<ushort, byte[]>> Records = new List<KeyValuePair<ushort, byte[]>>();

        internal int Width { get; private set; }
        internal int Height { get; private set; }

        /// <summary>
        ///     Object temperatures in kelvin, row by row
        /// </summary>
        internal float[] Temperatures { get; private set; }

        internal int Length => 20 + Records.Sum(r => 6 + r.Value.Length);

        /// <summary>
        ///     The frame starting at pos, or null when no FFF frame with pixels starts there (or data is null)
        /// </summary>
        internal static FffData Read(byte[] data, int pos = 0)
        {
            if (data == null)
            {
                return null;
            }
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(data, pos, data.Length - pos)))
                {
                    if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "FFF\0")
                    {
                        return null;
                    }
                    var frame = new FffData { FrameCount = reader.ReadInt32() };
                    reader.ReadInt32();
                    frame.Offset = reader.ReadInt32();
                    for (int i = reader.ReadInt32(); i > 0; i--)
                    {
                        var tag = reader.ReadUInt16();
                        int length = reader.ReadInt32();
                        var bytes = reader.ReadBytes(length);
                        if (bytes.Length != length)
                        {
                            return null;
                        }
                        frame.Records.Add(new KeyValuePair<ushort, byte[]>(tag, bytes));
                    }
                    var pixels = frame.Get(PIXELS);
                    if (pixels == null)
                    {
                        return null;
                    }
                    int width = BitConverter.ToInt32(pixels, 0), height = BitConverter.ToInt32(pixels, 4);
                    if (width <= 0 || height <= 0 || pixels.Length != 8 + 4L * width * height)
                    {
                        return null;
                    }
                    var temperatures = new float[width * height];
                    Buffer.BlockCopy(pixels, 8, temperatures, 0, pixels.Length - 8);
                    frame.Width = width;
                    frame.Height = height;
                    frame.Temperatures = temperatures;
                    return frame;
                }
            }
            catch (Exception e) when (e is IOException || e is ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        ///     The frame in fff; throws when fff holds no FFF frame with pixels
        /// </summary>
        internal static FffData Parse(byte[] fff)
        {
            return Read(fff) ?? throw new InvalidDataException("No FFF frame with pixels");
        }

        /// <summary>
        ///     The frames one after another from the start of data, up to the first place where no FFF frame with pixels starts
        /// </summary>
        internal static List<FffData> ReadSequence(byte[] data)
        {
            var frames = new List<FffData>();
            for (int pos = 0; Read(data, pos) is FffData frame; pos += frame.Length)
            {
                frames.Add(frame);
            }
            return frames;
        }

        internal byte[] ToArray()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(Encoding.ASCII.GetBytes("FFF\0"));
                writer.Write(FrameCount);
                writer.Write(Length);
                writer.Write(Offset);
                writer.Write(Records.Count);
                foreach (var r in Records)
                {
                    writer.Write(r.Key);
                    writer.Write(r.Value.Length);
                    writer.Write(r.Value);
                }
                writer.Flush();
                return stream.ToArray();
            }
        }

        internal FffData Clone()
        {
            return new FffData
            {
                FrameCount = FrameCount, Offset = Offset, Records = new List<KeyValuePair<ushort, byte[]>>(Records),
                Width = Width, Height = Height, Temperatures = Temperatures
            };
        }

        internal byte[] Get(ushort tag) => GetAll(tag).FirstOrDefault();

        internal IEnumerable<byte[]> GetAll(ushort tag) => Records.Where(r => r.Key == tag).Select(r => r.Value);

        /// <summary>
        ///     Replaces the records of the tag by one holding data, or removes them when data is null
        /// </summary>
        internal void Set(ushort tag, byte[] data)
        {
            int index = Records.FindIndex(r => r.Key == tag);
            Records.RemoveAll(r => r.Key == tag);
            if (data != null)
            {
                Records.Insert(index < 0 ? Records.Count : index, new KeyValuePair<ushort, byte[]>(tag, data));
            }
        }

        internal void SetPixels(int width, int height, float[] temperatures)
        {
            var bytes = new byte[8 + 4 * temperatures.Length];
            BitConverter.GetBytes(width).CopyTo(bytes, 0);
            BitConverter.GetBytes(height).CopyTo(bytes, 4);
            Buffer.BlockCopy(temperatures, 0, bytes, 8, 4 * temperatures.Length);
            Set(PIXELS, bytes);
            Width = width;
            Height = height;
            Temperatures = temperatures;
        }

        /// <summary>
        ///     OBJECT_PAR; a frame without it counts as emissivity 1 and transmission 1
        /// </summary>
        internal ThermalParameters ObjectParameters
        {
            get
            {
                var bytes = Get(OBJECT_PAR);
                var values = bytes == null ? new double[] { 1, 0, 0, 0, 0, 0, 1, 0, 1 }
                                           : Enumerable.Range(0, 9).Select(i => (double)BitConverter.ToSingle(bytes, 4 * i)).ToArray();
                return new ThermalParameters { Values = values };
            }
            set
            {
                Set(OBJECT_PAR, value.Values.SelectMany(v => BitConverter.GetBytes((float)v)).ToArray());
            }
        }
    }
}
