// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Collections.Generic;
using System.IO;

namespace Flir.Cronos.IR.Formats
{
    /*
        A list of images: int32 count, then per image int32 length and the image's bytes, a radiometric JPEG (layout:
        JpegFile.cs) or an FFF frame (layout: 001_ImgProc's FffFrame.cs). Numbers are little-endian.
    */
    /// <summary>
    ///     A list of JPEG/FFF images
    /// </summary>
    public class ManagedListJpgFff : IDisposable
    {
        List<byte[]> images;

        public void Open(Stream stream)
        {
            var list = new List<byte[]>();
            var reader = new BinaryReader(stream);
            for (int count = reader.ReadInt32(); list.Count < count;)
            {
                var image = reader.ReadBytes(reader.ReadInt32());
                if (!IsImage(image))
                {
                    throw new InvalidDataException($"Image {list.Count} of the list is no radiometric JPEG or FFF frame");
                }
                list.Add(image);
            }
            images = list;
        }

        public void Save(Stream stream)
        {
            var writer = new BinaryWriter(stream);
            writer.Write((images ?? throw new InvalidOperationException("No list opened")).Count);
            foreach (var image in images)
            {
                writer.Write(image.Length);
                writer.Write(image);
            }
            writer.Flush();
        }

        static bool IsImage(byte[] image)
        {
            bool jpeg = image.Length >= 2 && image[0] == 0xFF && image[1] == 0xD8;
            return FffData.Read(jpeg ? JpegFile.Read(image).Fff : image) != null;
        }

        public void Dispose()
        {
            images = null;
        }
    }
}
