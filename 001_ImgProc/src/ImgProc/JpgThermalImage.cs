/*
 * Wraps a radiometric JPEG: JpgHelper, the ManagedJpgFff behind the base class's FffBase, reads
 * and writes the file, while ThermalImage gives pixel access and measurements. An image is filled
 * either by Open from a stream or by OpenFromFff from raw FFF bytes; both replace FffBase and drop
 * the cached display settings and sketch, which the getters rebuild lazily from the new data. Save
 * writes the description back as the JPEG user comment and reloads the FFF first when the sketch
 * has changed. ConvertToUltraMax reloads at the new resolution and rescales measurements and the
 * picture-in-picture area to match.
 */
using Flir.Atlas.Image;
using Flir.Atlas.Image.Measurements;
using Flir.Cronos.IR.Formats;
using System.Drawing;
using System.IO;

namespace ImgProc
{
    public class JpgThermalImage : ThermalImageBase
    {
        DisplaySettings displaySettings;
        SketchImage sketchImage;

        /// <summary>
        /// Null when FffBase is unset or is not a ManagedJpgFff, which IsUltraMax and Sketch check
        /// for.
        /// </summary>
        internal ManagedJpgFff JpgHelper { get { return FffBase as ManagedJpgFff; } }

        public void Open(Stream stream)
        {
            Clean();

            FffBase = new ManagedJpgFff();
            this.displaySettings = null;
            this.sketchImage = null;
            OpenFff(stream);

            var exifInfo = JpgHelper.GetExifInfo();

            if (exifInfo != null)
            {
                this.Exif = new ExifInfo(exifInfo);

                // An empty user comment leaves the existing description unchanged.
                if (!string.IsNullOrEmpty(this.Exif.UserComment))
                {
                    ThermalImage.Description = this.Exif.UserComment;
                }
            }
            else
            {
                this.Exif = null;
            }
        }

        internal void OpenFromFff(byte[] fff, bool upsample)
        {
            IsUpsampleEnabled = upsample;
            Clean();

            FffBase = new ManagedJpgFff();
            this.displaySettings = null;
            this.sketchImage = null;

            JpgHelper.OpenFromFff(fff, upsample);
         
            // An existing ThermalImage is reused and must be a ThermalImageFile, or the cast below
            // throws InvalidCastException.
            if (ThermalImage == null)
            {
                ThermalImage = new ThermalImageFile();
            }
            ((ThermalImageFile)ThermalImage).OpenFff(fff);

            // Links FffBase to the format now held by the thermal image before UpdateHistogram
            // runs.
            FffBase.SetIFormat(ThermalImage.IrsdkWrapper.Format);

            UpdateHistogram();
        }

        public void CreateExif()
        {
            JpgHelper.CreateExif();
        }

        public void Save(System.IO.Stream stream, System.Drawing.Bitmap thumbnail)
        {
            // A changed sketch is picked up only after LoadFff reloads the data, so this runs
            // before the comment is set and the file written.
            if (sketchImage != null && sketchImage.IsChanged)
            {
                LoadFff();
            }

            using (var thumb = new System.IO.MemoryStream())
            {
                JpgHelper.SetUserComment(ThermalImage.Description);
                // The thumbnail is encoded as JPEG at quality 90 in memory and handed to the byte
                // overload, which repeats the sketch check and comment update.
                thumbnail.SaveJpeg(thumb, 90);
                var thumbData = thumb.ToArray();
                Save(stream, thumbData);
            }
        }

        public void Save(System.IO.Stream stream, byte[] jpg)
        {
            if (sketchImage != null && sketchImage.IsChanged)
            {
                LoadFff();
            }

            // Copies the current description into the user comment so edits made through
            // ThermalImage.Description are written out.
            JpgHelper.SetUserComment(ThermalImage.Description);
            JpgHelper.Save(stream, jpg);
        }

        internal void ReloadFff()
        {
            LoadFff();
            UpdateHistogram();
        }

        public void SaveOverlay(System.IO.Stream stream, System.Drawing.Bitmap thumbnail)
        {
            // Unlike Save, the overlay path neither reloads a changed sketch nor updates the user
            // comment.
            using (var thumb = new System.IO.MemoryStream())
            {               
                thumbnail.SaveJpeg(thumb, 90);
                var thumbData = thumb.ToArray();
                SaveOverlay(stream, thumbData);
            }
        }

        public void SaveOverlay(System.IO.Stream stream, byte[] jpg)
        {
            JpgHelper.SaveOverlay(stream, jpg);
        }

        public ExifInfo Exif { get; private set; }

        public byte[] XmpData
        {
            get
            {
                return JpgHelper.GetXmpData();
            }
            set
            {
                JpgHelper.SetXmpData(value);
            }
        }

        public byte[] ExifData
        {
            get
            {
                return JpgHelper.GetExifData();
            }
            set
            {
                JpgHelper.SetExifData(value);
            }
        }

        public DisplaySettings DisplaySettings
        {
            get
            {
                // Read from the file once and cached; later gets return the same object, so
                // changes to it last until the next Open or OpenFromFff.
                if (displaySettings == null)
                {
                    float zoom = 0;
                    int panX = 0;
                    int panY = 0;

                    JpgHelper.GetDisplaySettings(ref zoom, ref panX, ref panY);

                    displaySettings = new DisplaySettings(zoom, panX, panY);
                }

                return displaySettings;
            }
        }

        public UltraMaxImage UltraMax
        {
            get
            {
                // Returns a new wrapper on each get, or null when the image is not UltraMax.
                if (IsUltraMax)
                {
                    return new UltraMaxImage(this);
                }
                else
                {
                    return null;
                }
            }
        }

        public bool IsUltraMax
        {
            get
            {
                if (JpgHelper == null)
                    return false;

                return JpgHelper.IsUltraMax;
            }
        }

        public void ConvertToUltraMax()
        {
            // Width and height are held as float so the later divisions give fractional scale
            // factors rather than integer division.
            float w = ThermalImage.Width;
            float h = ThermalImage.Height;

            JpgHelper.ConvertToUltraMax();
            LoadFff();

            // Example: 320x240 converted to 640x480 gives 2.0 on each axis, so a spot at (10, 21)
            // moves to (20, 42); the int casts truncate each product toward zero.
            float scaleX = ThermalImage.Width / w;
            float scaleY = ThermalImage.Height / h;

            // Spots, rectangles, ellipses and lines are matched in that order; any other
            // measurement type keeps its old coordinates.
            foreach (var m in ThermalImage.Measurements)
            {
            
                var mp=m as MeasurementSpot;
                if (mp != null)
                {
                    mp.Point = new Point((int)(mp.X * scaleX), (int)(mp.Y * scaleY));
                    continue;    
                }
                var mr = m as MeasurementRectangle;

                if (mr != null)
                {
                    mr.Rectangle = new Rectangle((int)(mr.Location.X * scaleX), (int)(mr.Location.Y * scaleY),
                                                 (int)(mr.Width * scaleX), (int)(mr.Height * scaleY));
                    continue;
                }

                var me = m as MeasurementEllipse;

                if (me != null)
                {
                    me.Rectangle = new Rectangle((int)(me.Location.X * scaleX), (int)(me.Location.Y * scaleY),
                                                 (int)(me.Width * scaleX), (int)(me.Height * scaleY));
                    continue;
                }

                var ml = m as MeasurementLine;

                if(ml != null)
                {
                    ml.Start = new Point((int)(ml.Start.X * scaleX), (int)(ml.Start.Y * scaleY));
                    ml.End = new Point((int)(ml.End.X * scaleX), (int)(ml.End.Y * scaleY));
                }
        
            }

            // The picture-in-picture area is scaled the same way and reapplied so it covers the
            // same part of the larger image.
            if (ThermalImage.Fusion != null)
            {
                var rc = ThermalImage.Fusion.PictureInPicture.Area;
                ThermalImage.Fusion.PictureInPicture.Area = new Rectangle((int)(rc.Left * scaleX), (int)(rc.Top * scaleY), (int)(rc.Width * scaleX), (int)(rc.Height * scaleY));
                ThermalImage.Fusion.ApplyPIP();
            }

            UpdateHistogram();
        }

        /// <summary>
        /// if null image does not support
        /// </summary>
        public SketchImage Sketch
        {
            get
            {
                if (this.JpgHelper == null)
                    return null;

                if (sketchImage == null)
                {
                    // Created once per opened image and reset to null by Open and OpenFromFff.
                    sketchImage = new SketchImage(this.JpgHelper);
                }
                return sketchImage;
            }
        }
    }
}
