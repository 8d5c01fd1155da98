// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     JPEG-only extras: sketch, UltraMax frames, fusion removal. Their data go in JpegFile blocks beside the FFF (id 1):
    ///     block 2, the sketch: byte enabled (1) or not (0), then PNG bytes;
    ///     block 3, the UltraMax frames: FFF frames of one scene one after another. The camera moves by half a pixel between
    ///     them: frame k sees the scene shifted by k % 2 half pixels to the right and k / 2 % 2 half pixels down.
    /// </summary>
    public partial class ManagedJpgFff
    {
        internal const ushort SketchBlock = 2, UltraMaxBlock = 3;

        public byte[] GetSketchImage()
        {
            return Jpeg.Blocks.TryGetValue(SketchBlock, out var sketch) ? sketch.Skip(1).ToArray() : null;
        }

        /// <summary>
        ///     Sets the sketch, enabled; its size is the PNG's own
        /// </summary>
        public void SetSketchImage(byte[] png, int width, int height)
        {
            Jpeg.Blocks[SketchBlock] = new byte[] { 1 }.Concat(png).ToArray();
        }

        public void RemoveSketchImage()
        {
            Jpeg.Blocks.Remove(SketchBlock);
        }

        public bool IsSketchEnabled
        {
            get => Jpeg.Blocks.TryGetValue(SketchBlock, out var sketch) && sketch[0] == 1;
            set
            {
                if (!Jpeg.Blocks.TryGetValue(SketchBlock, out var sketch))
                {
                    throw new InvalidOperationException("The image has no sketch");
                }
                sketch[0] = (byte)(value ? 1 : 0);
            }
        }

        public bool IsUltraMax => GetCountSuperResolutionFrames() > 1;

        public int GetCountSuperResolutionFrames()
        {
            return Frames().Count;
        }

        /// <summary>
        ///     Shows UltraMax frame index
        /// </summary>
        public void SelectFrame(int index)
        {
            Load(Frames()[index].ToArray());
        }

        /// <summary>
        ///     Shows the image of twice the width and height that the UltraMax frames make together: each pixel is the mean of
        ///     the frames that saw it, or of all frames at that place when none did
        /// </summary>
        public void ConvertToUltraMax()
        {
            var frames = Frames();
            if (frames.Count < 2)
            {
                throw new InvalidOperationException("Not an UltraMax image");
            }
            int width = frames[0].Width, height = frames[0].Height;
            var pixels = new float[4 * width * height];
            for (int y = 0; y < 2 * height; y++)
            {
                for (int x = 0; x < 2 * width; x++)
                {
                    var seen = frames.Where((f, k) => k % 4 == x % 2 + 2 * (y % 2)).ToList();
                    pixels[y * 2 * width + x] = (seen.Count > 0 ? seen : frames).Average(f => f.Temperatures[y / 2 * width + x / 2]);
                }
            }
            var frame = Current;
            frame.ObjectParameters = frames[0].ObjectParameters;
            frame.SetPixels(2 * width, 2 * height, pixels);
            Load(frame.ToArray());
        }

        List<FffData> Frames()
        {
            Jpeg.Blocks.TryGetValue(UltraMaxBlock, out var data);
            return FffData.ReadSequence(data);
        }

        /// <summary>
        ///     The radiometric JPEG in stream without its fusion data
        /// </summary>
        public static Stream RemoveFusion(Stream stream)
        {
            var jpeg = JpegFile.Read(ReadAll(stream));
            var frame = FffData.Parse(jpeg.Fff);
            frame.Set(FffData.VISUAL, null);
            frame.Set(FffData.FUSION, null);
            jpeg.Fff = frame.ToArray();
            var result = new MemoryStream();
            jpeg.Write(result);
            result.Position = 0;
            return result;
        }
    }
}
