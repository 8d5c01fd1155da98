// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace Flir.Cronos.IR.Formats
{
    /*
        A radiometric JPEG: SOI; APP1 "Exif\0\0" + TIFF; APP1 "http://ns.adobe.com/xap/1.0/\0" + XMP packet;
        APP1 "FLIR\0" + byte chunk index + byte chunk count + chunk, as many as the FLIR data needs;
        then the picture's own segments (its APPn segments left out) through EOI.
        The FLIR data, the chunks joined, is a list of blocks: uint16 id, int32 length, bytes (little-endian).
        Block 1 holds the FFF frame; other ids are free for further JPEG-only data (sketch, UltraMax frames).
    */
    internal sealed class JpegFile
    {
        const ushort FffBlock = 1;

        const int ChunkSize = 65535 - 2 - 7;
        static readonly byte[] ExifName = Encoding.ASCII.GetBytes("Exif\0\0");
        static readonly byte[] XmpName = Encoding.ASCII.GetBytes("http://ns.adobe.com/xap/1.0/\0");
        static readonly byte[] FlirName = Encoding.ASCII.GetBytes("FLIR\0");

        internal byte[] Exif;
        internal byte[] Xmp;
        internal SortedDictionary<ushort, byte[]> Blocks = new SortedDictionary<ushort, byte[]>();
        internal byte[] Image;

        /// <summary>
        ///     Block 1, the FFF frame; null when there is none
        /// </summary>
        internal byte[] Fff
        {
            get => Blocks.TryGetValue(FffBlock, out var fff) ? fff : null;
            set => Blocks[FffBlock] = value;
        }

        internal static JpegFile Read(byte[] data)
        {
            if (data == null || data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                throw new InvalidDataException("Not a JPEG");
            }
            var jpeg = new JpegFile();
            var flir = new MemoryStream();
            var image = new MemoryStream();
            int pos = 2;
            while (pos + 4 <= data.Length && data[pos] == 0xFF && data[pos + 1] != 0xDA)
            {
                int marker = data[pos + 1], length = data[pos + 2] << 8 | data[pos + 3], body = pos + 4, size = Math.Min(length - 2, data.Length - body);
                if (size < 0)
                {
                    throw new InvalidDataException("Bad JPEG segment");
                }
                if (marker == 0xE1 && Starts(data, body, ExifName))
                {
                    jpeg.Exif = data.Skip(body + ExifName.Length).Take(size - ExifName.Length).ToArray();
                }
                else if (marker == 0xE1 && Starts(data, body, XmpName))
                {
                    jpeg.Xmp = data.Skip(body + XmpName.Length).Take(size - XmpName.Length).ToArray();
                }
                else if (marker == 0xE1 && Starts(data, body, FlirName))
                {
                    flir.Write(data, body + FlirName.Length + 2, size - FlirName.Length - 2);
                }
                else if (marker < 0xE0 || marker > 0xEF)
                {
                    image.Write(data, pos, size + 4);
                }
                pos = body + size;
            }
            image.Write(data, pos, data.Length - pos);
            jpeg.Image = image.ToArray();

            var blocks = flir.ToArray();
            for (int p = 0; p + 6 <= blocks.Length; p += 6 + BitConverter.ToInt32(blocks, p + 2))
            {
                jpeg.Blocks[BitConverter.ToUInt16(blocks, p)] = blocks.Skip(p + 6).Take(BitConverter.ToInt32(blocks, p + 2)).ToArray();
            }
            return jpeg;
        }

        internal void Write(Stream stream)
        {
            if (Image == null)
            {
                throw new InvalidOperationException("No picture to save");
            }
            stream.Write(new byte[] { 0xFF, 0xD8 }, 0, 2);
            if (Exif != null)
            {
                Segment(stream, ExifName, Exif);
            }
            if (Xmp != null)
            {
                Segment(stream, XmpName, Xmp);
            }
            var flir = Blocks.SelectMany(b => BitConverter.GetBytes(b.Key).Concat(BitConverter.GetBytes(b.Value.Length)).Concat(b.Value)).ToArray();
            int count = (flir.Length + ChunkSize - 1) / ChunkSize;
            if (count > 255)
            {
                throw new InvalidOperationException("Too much FLIR data for one JPEG");
            }
            for (int i = 0; i < count; i++)
            {
                Segment(stream, FlirName.Concat(new[] { (byte)i, (byte)count }).ToArray(), flir.Skip(i * ChunkSize).Take(ChunkSize).ToArray());
            }
            stream.Write(Image, 0, Image.Length);
        }

        internal JpegFile Clone()
        {
            return new JpegFile { Exif = Exif, Xmp = Xmp, Blocks = new SortedDictionary<ushort, byte[]>(Blocks), Image = Image };
        }

        /// <summary>
        ///     The picture's segments (Image) of a grey JPEG of the frame, from its coldest to its hottest pixel
        /// </summary>
        internal static byte[] Render(FffData frame)
        {
            float min = frame.Temperatures.Min(), max = frame.Temperatures.Max();
            using (var bitmap = new Bitmap(frame.Width, frame.Height))
            using (var stream = new MemoryStream())
            {
                for (int i = 0; i < frame.Temperatures.Length; i++)
                {
                    int grey = max > min ? (int)((frame.Temperatures[i] - min) / (max - min) * 255) : 128;
                    bitmap.SetPixel(i % frame.Width, i / frame.Width, Color.FromArgb(grey, grey, grey));
                }
                bitmap.Save(stream, ImageFormat.Jpeg);
                return Read(stream.ToArray()).Image;
            }
        }

        static bool Starts(byte[] data, int pos, byte[] name)
        {
            return pos + name.Length <= data.Length && name.Select((b, i) => data[pos + i] == b).All(x => x);
        }

        static void Segment(Stream stream, byte[] name, byte[] body)
        {
            int length = 2 + name.Length + body.Length;
            if (length > 65535)
            {
                throw new InvalidOperationException("A JPEG segment holds at most 64 KB");
            }
            stream.Write(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length }, 0, 4);
            stream.Write(name, 0, name.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
