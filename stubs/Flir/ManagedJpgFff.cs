// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.IO;
using System.Text;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     A radiometric JPEG (layout: JpegFile.cs): its FFF frame, EXIF, XMP and further FLIR blocks
    /// </summary>
    public partial class ManagedJpgFff : ManagedFffBase
    {
        internal JpegFile Jpeg = new JpegFile();

        public override void Open(Stream stream, bool upsample)
        {
            Jpeg = JpegFile.Read(ReadAll(stream));
            Open(Jpeg.Fff, upsample);
        }

        public void OpenFromFff(byte[] fff, bool upsample)
        {
            Jpeg = new JpegFile();
            Open(fff, upsample);
        }

        /// <summary>
        ///     Saves the frame as shown, with jpg as the picture
        /// </summary>
        public void Save(Stream stream, byte[] jpg)
        {
            Jpeg.Fff = GetFormattedFff() ?? throw new InvalidOperationException("No FFF data loaded");
            Jpeg.Image = JpegFile.Read(jpg).Image;
            Jpeg.Write(stream);
        }

        /// <summary>
        ///     Saves jpg, an overlay picture, with the EXIF and XMP blocks only: a plain JPEG, without the radiometric data
        /// </summary>
        public void SaveOverlay(Stream stream, byte[] jpg)
        {
            new JpegFile { Exif = Jpeg.Exif, Xmp = Jpeg.Xmp, Image = JpegFile.Read(jpg).Image }.Write(stream);
        }

        #region EXIF and XMP

        public ExifInfo GetExifInfo()
        {
            var tiff = Tiff.Read(Jpeg.Exif);
            return tiff == null ? null : new ExifInfo(tiff);
        }

        public byte[] GetExifData()
        {
            return Jpeg.Exif;
        }

        public void SetExifData(byte[] exif)
        {
            if (exif != null && Tiff.Read(exif) == null)
            {
                throw new ArgumentException("Not an EXIF TIFF block", nameof(exif));
            }
            Jpeg.Exif = exif;
        }

        public byte[] GetXmpData()
        {
            return Jpeg.Xmp;
        }

        public void SetXmpData(byte[] xmp)
        {
            Jpeg.Xmp = xmp;
        }

        /// <summary>
        ///     A new EXIF block from the frame: maker, camera name and serial number, thermal image size
        /// </summary>
        public void CreateExif()
        {
            var frame = Shown;
            var tiff = new Tiff();
            tiff[Tiff.Make] = "FLIR Systems";
            var calib = frame.Get(FffData.CALIB_INFO);
            if (calib != null)
            {
                tiff[Tiff.Model] = Ascii(calib, 0, 32);
                tiff[Tiff.SerialNumber] = Ascii(calib, 32, 16);
            }
            tiff[Tiff.PixelXDimension] = new[] { (uint)frame.Width };
            tiff[Tiff.PixelYDimension] = new[] { (uint)frame.Height };
            Jpeg.Exif = tiff.ToArray();
        }

        static string Ascii(byte[] bytes, int start, int length)
        {
            return Encoding.ASCII.GetString(bytes, start, length).TrimEnd('\0');
        }

        public void SetUserComment(string comment)
        {
            var tiff = Tiff.Read(Jpeg.Exif);
            if (tiff == null && comment == null)
            {
                return;
            }
            tiff = tiff ?? new Tiff();
            tiff[Tiff.UserComment] = comment == null ? null : Tiff.Comment(comment);
            Jpeg.Exif = tiff.ToArray();
        }

        #endregion

        /// <summary>
        ///     Zoom and pan of the frame's FUSION record; zoom 1 and no pan without one
        /// </summary>
        public void GetDisplaySettings(ref float zoom, ref int panX, ref int panY)
        {
            var fusion = Current?.Get(FffData.FUSION);
            zoom = fusion == null ? 1 : (float)BitConverter.ToDouble(fusion, 8);
            panX = fusion == null ? 0 : BitConverter.ToInt32(fusion, 16);
            panY = fusion == null ? 0 : BitConverter.ToInt32(fusion, 20);
        }
    }
}
