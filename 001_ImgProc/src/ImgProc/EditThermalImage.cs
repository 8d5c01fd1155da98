/*
 * Passes a stream to ManagedJpgFff.RemoveFusion and returns the stream that call produces.
 */
using Flir.Cronos.IR.Formats;

namespace ImgProc
{
    public class EditThermalImage
    {
        public static System.IO.Stream RemoveFusion(System.IO.Stream stream)
        {
            return ManagedJpgFff.RemoveFusion(stream);
        }
    }
}
