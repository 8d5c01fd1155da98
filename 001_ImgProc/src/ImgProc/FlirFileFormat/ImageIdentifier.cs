/*
 * Classifies the data at a stream's current position by its first bytes: an FFF frame, a sequence
 * of frames, a JPEG whose header segments include a FLIR APP1 segment, or none of these. The
 * finally block restores the position, so callers can read from the same place afterwards, and
 * truncated input gives None.
 */
using System.IO;
using System.Text;

namespace ImgProc.FlirFileFormat
{
    public static class ImageIdentifier
    {
        /// <summary>
        ///     Kind of thermal image at the stream's position (FFF layout: FffFrame.cs); the position is kept
        /// </summary>
        public static ThermalImageType GetImageType(Stream stream)
        {
            long start = stream.Position;
            var reader = new BinaryReader(stream, Encoding.ASCII, true);
            try
            {
                var magic = reader.ReadBytes(4);
                if (Encoding.ASCII.GetString(magic) == "FFF\0")
                {
                    int count = reader.ReadInt32();
                    // The int32 at offset 8 is the frame's byte length, so this jumps to where a
                    // second frame would begin. A count above 1, or another FFF magic there, means
                    // a sequence; at the end of the stream, fewer than 4 bytes come back and the
                    // result is Fff.
                    stream.Position = start + reader.ReadInt32();
                    return count > 1 || Encoding.ASCII.GetString(reader.ReadBytes(4)) == "FFF\0" ? ThermalImageType.Sequence : ThermalImageType.Fff;
                }
                if (magic.Length == 4 && magic[0] == 0xFF && magic[1] == 0xD8)
                {
                    // JPEG segments up to the scan: FLIR data sits in APP1 segments named "FLIR\0"
                    stream.Position = start + 2;
                    while (reader.ReadByte() == 0xFF)
                    {
                        int marker = reader.ReadByte();
                        if (marker == 0xDA || marker == 0xD9)
                        {
                            break;
                        }
                        // Position is taken before the two big-endian length bytes are read, and a
                        // JPEG length counts those bytes, so next lands on the following marker. A
                        // length of 16 skips 16 bytes from the length field.
                        long next = stream.Position + (reader.ReadByte() << 8 | reader.ReadByte());
                        if (marker == 0xE1 && Encoding.ASCII.GetString(reader.ReadBytes(5)) == "FLIR\0")
                        {
                            return ThermalImageType.RadiometricJpg;
                        }
                        stream.Position = next;
                    }
                }
                return ThermalImageType.None;
            }
            catch (EndOfStreamException)
            {
                return ThermalImageType.None;
            }
            finally
            {
                stream.Position = start;
            }
        }
    }
}
