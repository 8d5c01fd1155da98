// Stands in for a FLIR thermal camera, a device, beside the stand-in for FLIR's Atlas/Cronos .NET SDK: it makes FFF frames.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Flir.Atlas.Image;
using Flir.Cronos.IR.Formats;

namespace Flir
{
    /// <summary>
    ///     Makes FFF frames (layout: 001_ImgProc's FffFrame.cs) from temperature grids in kelvin, indexed [row, column]
    /// </summary>
    public class CameraStandIn
    {
        readonly string name, serialNumber;

        public CameraStandIn(string name, string serialNumber)
        {
            this.name = name;
            this.serialNumber = serialNumber;
        }

        /// <summary>
        ///     Object parameters written into each frame
        /// </summary>
        public ThermalParameters Parameters { get; } = new ThermalParameters
        {
            Emissivity = 0.95, Distance = 1, ReflectedTemperature = 293.15, AtmosphericTemperature = 293.15, RelativeHumidity = 0.5,
            ExternalOpticsTemperature = 293.15, ExternalOpticsTransmission = 1
        };

        /// <summary>
        ///     One frame of the grid, taken at time, with a spot measurement at each of spots
        /// </summary>
        public byte[] Frame(float[,] kelvin, DateTimeOffset time, params Point[] spots)
        {
            var frame = new FffData();
            frame.SetPixels(kelvin.GetLength(1), kelvin.GetLength(0), kelvin.Cast<float>().ToArray());
            frame.ObjectParameters = Parameters;
            frame.Set(FffData.CALIB_INFO, Ascii(name, 32).Concat(Ascii(serialNumber, 16)).ToArray());
            frame.Set(FffData.TIME, BitConverter.GetBytes(time.ToUnixTimeMilliseconds()));
            for (int i = 0; i < spots.Length; i++)
            {
                var spot = new[] { BitConverter.GetBytes((ushort)(i + 1)), BitConverter.GetBytes((short)spots[i].X), BitConverter.GetBytes((short)spots[i].Y),
                                   BitConverter.GetBytes(kelvin[spots[i].Y, spots[i].X]) }.SelectMany(b => b).ToArray();
                frame.Records.Add(new KeyValuePair<ushort, byte[]>(FffData.SPOT, spot));
            }
            return frame.ToArray();
        }

        /// <summary>
        ///     A radiometric JPEG (layout: JpegFile.cs) showing the first of frames, holding them all as UltraMax frames when
        ///     there are several (ManagedJpgFff.Extras.cs), with its place in a panorama as EXIF stitch coordinates when given
        /// </summary>
        public byte[] Jpeg(Point? stitch, params byte[][] frames)
        {
            var jpeg = new JpegFile { Image = JpegFile.Render(FffData.Parse(frames[0])), Fff = frames[0] };
            if (frames.Length > 1)
            {
                jpeg.Blocks[ManagedJpgFff.UltraMaxBlock] = frames.SelectMany(f => f).ToArray();
            }
            if (stitch is Point p)
            {
                var tiff = new Tiff();
                tiff[Tiff.Stitch] = new[] { (uint)p.X, (uint)p.Y, 0u, 0u };
                jpeg.Exif = tiff.ToArray();
            }
            var stream = new MemoryStream();
            jpeg.Write(stream);
            return stream.ToArray();
        }

        static byte[] Ascii(string text, int length)
        {
            return Encoding.ASCII.GetBytes(text).Take(length).Concat(new byte[length]).Take(length).ToArray();
        }
    }
}
