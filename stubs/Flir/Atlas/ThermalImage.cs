// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Threading;
using Flir.Atlas.Image.Measurements;
using Flir.Cronos.IR.Formats;

namespace Flir.Atlas.Image
{
    /// <summary>
    ///     A thermal image over an IRFormat. Load and InternalLoadData take a frame that Swap then shows.
    /// </summary>
    public class ThermalImage : IDisposable
    {
        readonly object sync = new object();
        FffData next;

        public ThermalImage()
        {
            IrsdkWrapper = new IrsdkWrapper(new IRFormat());
        }

        public IrsdkWrapper IrsdkWrapper { get; }

        IRFormat Format => IrsdkWrapper.Format;

        public int Width => Format.Frame?.Width ?? 0;

        public int Height => Format.Frame?.Height ?? 0;

        public string Description { get; set; }

        public ThermalParameters ThermalParameters => Format.ThermalParameters;

        public MeasurementShapeCollection Measurements => Format.Measurements;

        /// <summary>
        ///     Null when the frame has no fusion data
        /// </summary>
        public Fusion Fusion => Format.Frame?.Get(FffData.FUSION) == null ? null : new Fusion(Format);

        /// <summary>
        ///     Set by ImgProc while it loads a frame; nothing in ImgProc listens for the image's changes (FireChanged)
        /// </summary>
        public bool IsSilent { get; set; }

        /// <summary>
        ///     Starts an empty image of the format named by formatId ("guid;IR;FFF")
        /// </summary>
        public void Create(string formatId, bool silent)
        {
            if (!formatId.EndsWith(";IR;FFF"))
            {
                throw new NotSupportedException("Only FFF images can be created");
            }
            Format.Frame = null;
            next = null;
            IsSilent = silent;
        }

        public void EnterLock()
        {
            Monitor.Enter(sync);
        }

        public void ExitLock()
        {
            Monitor.Exit(sync);
        }

        public void Load(byte[] fff, ImageLoadParameters parameters = ImageLoadParameters.All)
        {
            next = FffData.Parse(fff);
        }

        public void InternalLoadData(byte[] fff)
        {
            Load(fff);
        }

        public void Swap()
        {
            if (next != null)
            {
                Format.Load(next);
                next = null;
            }
        }

        /// <summary>
        ///     Nothing in ImgProc listens for the image's changes: there is nothing to tell
        /// </summary>
        public void FireChanged()
        {
        }

        /// <summary>
        ///     The FFF frame shown
        /// </summary>
        public byte[] GetData()
        {
            return Format.Frame?.ToArray();
        }

        internal void Open(byte[] fff)
        {
            Format.Load(FffData.Parse(fff));
            next = null;
        }

        public void Dispose()
        {
            Format.Frame = null;
            next = null;
        }
    }
}
