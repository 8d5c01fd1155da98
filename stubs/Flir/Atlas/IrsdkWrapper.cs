// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using Flir.Cronos.IR.Formats;

namespace Flir.Atlas.Image
{
    /// <summary>
    ///     The image's link to the IR format layer
    /// </summary>
    public class IrsdkWrapper
    {
        internal IrsdkWrapper(IRFormat format)
        {
            Format = format;
        }

        public IRFormat Format { get; }
    }
}
