// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     The EXIF block of a JPEG: a TIFF with IFD0, the Exif IFD and the GPS IFD. An entry's key is ifd &lt;&lt; 16 | tag;
    ///     its value is a string (ASCII), byte[] (BYTE, UNDEFINED), uint[] (SHORT, LONG) or double[] (RATIONAL, SRATIONAL).
    ///     The stand-in keeps its own values in the Exif IFD's private tags 0xF001 to 0xF005.
    /// </summary>
    internal sealed class Tiff
    {
        const int ExifIfd = 1 << 16, GpsIfd = 2 << 16;

        internal const int ImageDescription = 0x010E, Make = 0x010F, Model = 0x0110;
        internal const int UserComment = ExifIfd | 0x9286, PixelXDimension = ExifIfd | 0xA002, PixelYDimension = ExifIfd | 0xA003,
                           ImageUniqueId = ExifIfd | 0xA420, SerialNumber = ExifIfd | 0xA431;
        internal const int GroupId = ExifIfd | 0xF001, SiteId = ExifIfd | 0xF002, Fov = ExifIfd | 0xF003,
                           Stitch = ExifIfd | 0xF004, RollPitchYaw = ExifIfd | 0xF005;
        internal const int GpsLatitudeRef = GpsIfd | 1, GpsLatitude = GpsIfd | 2, GpsLongitudeRef = GpsIfd | 3, GpsLongitude = GpsIfd | 4,
                           GpsAltitudeRef = GpsIfd | 5, GpsAltitude = GpsIfd | 6;

        static readonly ushort[] Pointers = { 0, 0x8769, 0x8825 };

        readonly SortedDictionary<int, object> entries = new SortedDictionary<int, object>();

        internal object this[int key]
        {
            get => entries.TryGetValue(key, out var value) ? value : null;
            set
            {
                if (value == null)
                {
                    entries.Remove(key);
                }
                else
                {
                    entries[key] = value;
                }
            }
        }

        internal string Text(int key)
        {
            switch (this[key])
            {
                case string text:
                    return text;
                case byte[] bytes when bytes.Length >= 8:
                    // UserComment: 8 bytes naming the character code, then the text
                    var code = Encoding.ASCII.GetString(bytes, 0, 8);
                    return (code.StartsWith("UNICODE") ? Encoding.Unicode : Encoding.UTF8).GetString(bytes, 8, bytes.Length - 8).TrimEnd('\0', ' ');
                default:
                    return null;
            }
        }

        internal static byte[] Comment(string text) => Encoding.ASCII.GetBytes("ASCII\0\0\0").Concat(Encoding.UTF8.GetBytes(text)).ToArray();

        internal double? Number(int key)
        {
            switch (this[key])
            {
                case uint[] u when u.Length > 0:
                    return u[0];
                case double[] d when d.Length > 0:
                    return d[0];
                default:
                    return null;
            }
        }

        /// <summary>
        ///     The TIFF in data, or null when data holds none
        /// </summary>
        internal static Tiff Read(byte[] data)
        {
            if (data == null || data.Length < 8 || !(data[0] == 'I' && data[1] == 'I' || data[0] == 'M' && data[1] == 'M'))
            {
                return null;
            }
            bool little = data[0] == 'I';
            uint U(int pos, int size)
            {
                uint value = 0;
                for (int i = 0; i < size; i++)
                {
                    value |= (uint)data[pos + (little ? i : size - 1 - i)] << (8 * i);
                }
                return value;
            }
            var tiff = new Tiff();
            void ReadIfd(int offset, int ifd)
            {
                for (int i = 0, n = (int)U(offset, 2); i < n; i++)
                {
                    int entry = offset + 2 + 12 * i, tag = (int)U(entry, 2), type = (int)U(entry + 2, 2), count = (int)U(entry + 4, 4);
                    int size = new[] { 0, 1, 1, 2, 4, 8, 0, 1, 0, 4, 8 }[Math.Min(type, 10)] * count;
                    int at = size <= 4 ? entry + 8 : (int)U(entry + 8, 4);
                    int sub = Array.IndexOf(Pointers, (ushort)tag);
                    if (ifd == 0 && sub > 0)
                    {
                        ReadIfd((int)U(entry + 8, 4), sub);
                        continue;
                    }
                    object value = null;
                    switch (type)
                    {
                        case 2:
                            value = Encoding.ASCII.GetString(data, at, count).TrimEnd('\0');
                            break;
                        case 1:
                        case 7:
                            value = data.Skip(at).Take(count).ToArray();
                            break;
                        case 3:
                        case 4:
                            value = Enumerable.Range(0, count).Select(k => U(at + k * (type == 3 ? 2 : 4), type == 3 ? 2 : 4)).ToArray();
                            break;
                        case 5:
                        case 10:
                            value = Enumerable.Range(0, count).Select(k => type == 5 ? (double)U(at + 8 * k, 4) / U(at + 8 * k + 4, 4)
                                                                                    : (double)(int)U(at + 8 * k, 4) / (int)U(at + 8 * k + 4, 4)).ToArray();
                            break;
                    }
                    tiff[ifd << 16 | tag] = value;
                }
            }
            try
            {
                ReadIfd((int)U(4, 4), 0);
                return tiff;
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException)
            {
                return null;
            }
        }

        internal byte[] ToArray()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(new byte[] { (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0 });
                var pointerAt = new long[3];
                for (int ifd = 0; ifd < 3; ifd++)
                {
                    var items = entries.Where(e => e.Key >> 16 == ifd).Select(e => (tag: (ushort)e.Key, value: e.Value)).ToList();
                    if (ifd == 0)
                    {
                        items.AddRange(new[] { 1, 2 }.Where(sub => entries.Keys.Any(k => k >> 16 == sub)).Select(sub => (Pointers[sub], (object)null)));
                        items.Sort((a, b) => a.tag.CompareTo(b.tag));
                    }
                    else if (items.Count == 0)
                    {
                        continue;
                    }
                    else
                    {
                        long here = stream.Position;
                        stream.Position = pointerAt[ifd];
                        writer.Write((uint)here);
                        stream.Position = here;
                    }
                    long dataAt = stream.Position + 2 + 12 * items.Count + 4;
                    var data = new MemoryStream();
                    writer.Write((ushort)items.Count);
                    foreach (var (tag, value) in items)
                    {
                        var (type, count, bytes) = Encode(value);
                        writer.Write(tag);
                        writer.Write(type);
                        writer.Write(count);
                        if (value == null)
                        {
                            pointerAt[Array.IndexOf(Pointers, tag)] = stream.Position;
                        }
                        if (bytes.Length <= 4)
                        {
                            writer.Write(bytes.Concat(new byte[4 - bytes.Length]).ToArray());
                        }
                        else
                        {
                            writer.Write((uint)(dataAt + data.Length));
                            data.Write(bytes, 0, bytes.Length);
                            data.SetLength(data.Length + data.Length % 2);
                            data.Position = data.Length;
                        }
                    }
                    writer.Write(0);
                    writer.Write(data.ToArray());
                }
                writer.Flush();
                return stream.ToArray();
            }
        }

        static (ushort type, int count, byte[] bytes) Encode(object value)
        {
            switch (value)
            {
                case null:
                    return (4, 1, new byte[4]);
                case string text:
                    return (2, text.Length + 1, Encoding.ASCII.GetBytes(text + "\0"));
                case byte[] bytes:
                    return (7, bytes.Length, bytes);
                case uint[] numbers:
                    return (4, numbers.Length, numbers.SelectMany(BitConverter.GetBytes).ToArray());
                default:
                    var reals = (double[])value;
                    return (10, reals.Length, reals.SelectMany(r => BitConverter.GetBytes((int)Math.Round(r * 10000)).Concat(BitConverter.GetBytes(10000))).ToArray());
            }
        }
    }
}
