/*
 * Reads, replaces, enables or removes the sketch picture held by a JPEG helper, exchanging it as
 * PNG bytes; every write sets IsChanged.
 */
using Flir.Cronos.IR.Formats;
using System.Drawing;
using System.IO;


namespace ImgProc
{
    public class SketchImage
    {
        internal SketchImage(ManagedJpgFff helper)
        {
            this.JpgHelper = helper;
        }
        private ManagedJpgFff JpgHelper { get; }

        internal bool IsChanged;

        public Bitmap GetSketchImage()
        {
            var png = this.JpgHelper.GetSketchImage();
            if (png == null)
            {
                return null;
            }

            // The MemoryStream is left open because GDI+ needs it for as long as the returned
            // Bitmap is used; a null result from the helper means there is no sketch.
            var ms = new MemoryStream(png);
            return (Bitmap)Image.FromStream(ms);
        }


        public void SetSketchImage(Bitmap image)
        {            
            // The picture is converted to 32-bit ARGB and encoded as PNG, and the original width
            // and height are passed alongside.
            using (var newImage32bppArgb = image.ImageTo32bpp())
            {            
                using (var ms = new MemoryStream())
                {
                    newImage32bppArgb.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

                    byte[] png = ms.ToArray();

                    this.JpgHelper.SetSketchImage(png, image.Width, image.Height);
                    this.IsChanged = true;
                }
            }
        }

        public bool IsEnabled
        {
            get => this.JpgHelper.IsSketchEnabled;
            set
            {
                // IsChanged is set even when the new value equals the current one.
                this.IsChanged = true;
                this.JpgHelper.IsSketchEnabled = value;
            } 
        }

        public void Clear()
        {
            this.JpgHelper.RemoveSketchImage();
            this.IsChanged = true;
        }

    }
}
