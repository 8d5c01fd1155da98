using System;
using ImgProc.FlirFileFormat;

namespace ImgProc.Recorder
{    
    /// <summary>
    ///     Recorder file container
    /// </summary>
    internal class ImageContainer : IDisposable
    {
        /// <summary>
        ///     Frame index
        /// </summary>       
        public int Index { get; set; }

        /// <summary>
        ///     Fff frame
        /// </summary>
        public FffFrame FffImage = new FffFrame();

        /// <summary>
        ///     Visual data jpg
        /// </summary>
        public FrameData Visual = new FrameData();

        /// <summary>
        ///     Fusion settings
        /// </summary>
        public FusionDataSettings Fusion = new FusionDataSettings();

        #region

        /// <summary>
        ///     Dispose 
        /// </summary>
        public void Dispose()
        {
            // Only FffImage is released here; Visual and Fusion are not disposed by this
            // container. The field initializers make them non-null only at construction.
            this.FffImage.Dispose();
        }

        #endregion

    }
}
