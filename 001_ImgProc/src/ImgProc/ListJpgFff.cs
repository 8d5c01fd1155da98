/*
 * Owns a ManagedListJpgFff that Open creates on first use and reuses for later streams; Save
 * throws InvalidOperationException if Open was never called or after Dispose, and Dispose may be
 * called more than once.
 */
using Flir.Cronos.IR.Formats;
using System;
using System.IO;

namespace ImgProc
{
    public class ListJpgFff : IDisposable
    {
        ManagedListJpgFff JpgFffImage;

        public void Dispose()
        {
            if (JpgFffImage != null)
            {
                JpgFffImage.Dispose();
                JpgFffImage = null;
            }
        }

        public void Open(Stream stream)
        {
            if (JpgFffImage == null)
            {
                JpgFffImage = new ManagedListJpgFff();
            }
            JpgFffImage.Open(stream);
        }

        public void Save(Stream stream)
        {
            if (JpgFffImage == null)
            {
                throw new InvalidOperationException("No FFF data");
            }
            JpgFffImage.Save(stream);
        }
    }
}
