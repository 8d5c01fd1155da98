using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Flir.FormatPlugin.IRSDK.Fff;

namespace ImgProc.FlirFileFormat
{
    /*
        FFF byte layout of one thermal frame. This class and the stand-in for FLIR's SDK (stubs/Flir) both follow it.
        All numbers are little-endian.

        header
           0  "FFF\0"
           4  int32  frame count: 1 for a single frame; UpdateHeader writes a sequence's count into its first frame
           8  int32  byte length of this frame, header included
          12  int32  Offset
          16  int32  record count
          20  records, each: uint16 tag, int32 length, then length bytes
        tags
           1  PIXELS        int32 width, int32 height, float32[width * height] object temperatures in kelvin, row by row
           2  OBJECT_PAR    float32 Emissivity, ObjectDistance (m), AmbTemp (reflected, K), AtmTemp (K), RelHum (0..1),
                            ExtOpticsTemp (K), ExtOpticsTransmission, ReferenceTemp (K), Transmission (0: from the distance)
           3  CALIB_INFO    byte camera_name[32], byte camera_sn[16]: ASCII, 0-padded
           4  TIME          int64 unix time in ms
           5  VISUAL        JPEG bytes of the visual image
           6  FUSION        int32 width, int32 height, float64 zoom, int32 panX, int32 panY
                            [, int32 x, y, width, height: picture-in-picture area in thermal pixels]
           7  APPDATA       int16 identifier, then the data (repeatable)
           8  SPOT          uint16 n (1-based), int16 x, int16 y, float32 tvalue in kelvin (repeatable)
           9  IMAGE_PARAMS  float64 NormOffset
        A SEQ/CSQ stream is FFF frames one after another.

        Radiometric model: the pixels hold object temperatures computed with the frame's own OBJECT_PAR. To evaluate them
        with other parameters, go back to the measured signal with W(T) = T^4,
            W_meas = tau * (e * W(T_obj) + (1 - e) * W(T_refl)) + (1 - tau) * W(T_atm),  tau = exp(-0.005 * distance)
        unless Transmission is set, and solve it for T_obj with the new parameters.
    */
    public class FffFrame : IDisposable
    {
        const ushort Pixels = 1, ObjectPar = 2, CalibInfo = 3, Visual = 5, Fusion = 6, AppData = 7, Spot = 8;

        readonly List<KeyValuePair<ushort, byte[]>> records = new List<KeyValuePair<ushort, byte[]>>();

        public int Offset { get; set; }

        public bool Load(byte[] fff)
        {
            records.Clear();
            if (fff == null)
            {
                return false;
            }
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(fff)))
                {
                    if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "FFF\0")
                    {
                        return false;
                    }
                    reader.ReadInt64();
                    Offset = reader.ReadInt32();
                    for (int i = reader.ReadInt32(); i > 0; i--)
                    {
                        var tag = reader.ReadUInt16();
                        int length = reader.ReadInt32();
                        var data = reader.ReadBytes(length);
                        if (data.Length != length)
                        {
                            throw new EndOfStreamException();
                        }
                        records.Add(new KeyValuePair<ushort, byte[]>(tag, data));
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ArgumentException)
            {
                records.Clear();
            }
            return records.Any(r => r.Key == Pixels);
        }

        public void Save(Stream stream)
        {
            using (var writer = new BinaryWriter(stream, Encoding.ASCII, true))
            {
                writer.Write(Encoding.ASCII.GetBytes("FFF\0"));
                writer.Write(1);
                writer.Write(20 + records.Sum(r => 6 + r.Value.Length));
                writer.Write(Offset);
                writer.Write(records.Count);
                foreach (var r in records)
                {
                    writer.Write(r.Key);
                    writer.Write(r.Value.Length);
                    writer.Write(r.Value);
                }
            }
        }

        /// <summary>
        ///     Writes the frame count into the header of the sequence's first frame, which starts at the stream's position
        /// </summary>
        public static void UpdateHeader(Stream stream, int count)
        {
            stream.Position += 4;
            stream.Write(BitConverter.GetBytes(count), 0, 4);
        }

        public void AddVisual(byte[] jpg, FusionDataSettings settings)
        {
            Set(Visual, jpg);
            if (settings != null)
            {
                var data = new byte[24];
                BitConverter.GetBytes(settings.Width).CopyTo(data, 0);
                BitConverter.GetBytes(settings.Height).CopyTo(data, 4);
                BitConverter.GetBytes(settings.Zoom).CopyTo(data, 8);
                BitConverter.GetBytes(settings.PanX).CopyTo(data, 16);
                BitConverter.GetBytes(settings.PanY).CopyTo(data, 20);
                Set(Fusion, data);
            }
        }

        public void AddApplicationData(ApplicationData applicationData)
        {
            records.RemoveAll(r => r.Key == AppData && BitConverter.ToInt16(r.Value, 0) == applicationData.Identifier);
            records.Add(new KeyValuePair<ushort, byte[]>(AppData, BitConverter.GetBytes(applicationData.Identifier).Concat(applicationData.Data).ToArray()));
        }

        public SPOT_MEAS_T? GetSpotMeasure(ushort n)
        {
            var spot = FindSpot(n);
            return spot == null ? (SPOT_MEAS_T?)null : new SPOT_MEAS_T { x = BitConverter.ToInt16(spot, 2), y = BitConverter.ToInt16(spot, 4) };
        }

        public SPOT_RESULT_T? GetSpotMeasureResult(ushort n)
        {
            var spot = FindSpot(n);
            return spot == null ? (SPOT_RESULT_T?)null : new SPOT_RESULT_T { tvalue = BitConverter.ToSingle(spot, 6) };
        }

        /// <summary>
        ///     The CALIB_INFO record; default (no arrays) without one
        /// </summary>
        public CALIB_INFO_T GetCalibInfo()
        {
            var calib = Find(CalibInfo);
            return calib == null ? default : new CALIB_INFO_T { camera_name = calib.Take(32).ToArray(), camera_sn = calib.Skip(32).Take(16).ToArray() };
        }

        /// <summary>
        ///     The OBJECT_PAR record; default (all 0) without one
        /// </summary>
        public OBJECT_PAR_T GetObjectParameters()
        {
            var p = Find(ObjectPar);
            return p == null ? default : new OBJECT_PAR_T { Emissivity = BitConverter.ToSingle(p, 0), ObjectDistance = BitConverter.ToSingle(p, 4),
                                                            AmbTemp = BitConverter.ToSingle(p, 8), AtmTemp = BitConverter.ToSingle(p, 12), RelHum = BitConverter.ToSingle(p, 16) };
        }

        byte[] Find(ushort tag)
        {
            return records.Where(r => r.Key == tag).Select(r => r.Value).FirstOrDefault();
        }

        byte[] FindSpot(ushort n)
        {
            return records.Where(r => r.Key == Spot && BitConverter.ToUInt16(r.Value, 0) == n).Select(r => r.Value).FirstOrDefault();
        }

        void Set(ushort tag, byte[] data)
        {
            records.RemoveAll(r => r.Key == tag);
            records.Add(new KeyValuePair<ushort, byte[]>(tag, data));
        }

        public void Dispose()
        {
            records.Clear();
        }
    }
}
