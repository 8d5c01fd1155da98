/*
 * Owns the native file-format helper in FffBase and the ThermalImage built from its bytes, and
 * keeps the two in step. Operations that change the file data, such as rotation, crop, image
 * parameters and fusion, first change the helper. They then reload its full byte image into
 * ThermalImage under the image lock with notifications suppressed, firing one change afterwards.
 * The histogram and measurement managers are created on first access, and the measurements reach
 * the helper and image through delegates. Clean disposes the helper and, unless
 * ReleaseThermalImage was called, the image; subclasses call it before opening new data.
 */
using ImgProc.FlirFileFormat;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Flir.Atlas.Image;
using Flir.Cronos.IR.Formats;
using Flir.Atlas.Image.Measurements;

namespace ImgProc
{
    /// <summary>
    /// Base class for flir thermal file format
    /// </summary>
    public class ThermalImageBase : IDisposable
    {
        #region Fields

        /// <summary>
        /// Null until a subclass assigns a helper, and again after Clean; Rotation, IsCropped, the
        /// Parameters getter and UpdateHistogram treat null as empty.
        /// </summary>
        internal ManagedFffBase FffBase;

        /// <summary>
        /// Set by ReleaseThermalImage and never cleared, so from then on Clean neither disposes nor
        /// nulls ThermalImage.
        /// </summary>
        private bool isThermalImageReleased;

        #endregion

        #region Public properties

        public virtual Flir.Atlas.Image.ThermalImage ThermalImage { get; set; }

        #endregion

        /// <summary>
        ///     Keeps the thermal image from being disposed when this instance is cleaned
        /// </summary>
        public void ReleaseThermalImage()
        {
            isThermalImageReleased = true;
        }

        #region Handle local stream processing
       
        public static ThermalImageType IsThermalImage(string file)
        {
            // Check file
            using (FileStream fileStream = File.OpenRead(file))
            {               
                // The file is opened read-only and the stream is disposed once the type is known;
                // a missing file surfaces as the exception from File.OpenRead.
                return IsThermalImage(fileStream);
            }
        }
        /// <summary>
        ///    Checks stream type
        /// </summary>
        public static ThermalImageType IsThermalImage(Stream stream)
        {
            return ImageIdentifier.GetImageType(stream);          
        }

        #endregion

        #region Dispose methods

        /// <summary>
        /// Clean releases the helper and image before IsDisposed is set; overrides such as the
        /// sequence class do their own cleanup first and then call this.
        /// </summary>
        public virtual void Dispose()
        {
            this.Clean();
            IsDisposed = true;
        }

        /// <summary>
        ///         Flag for disposed item
        /// </summary>
        public bool IsDisposed { get; private set; }

        protected void Clean()
        {
            // The measurements cache is dropped together with the helper, so the next Measurements
            // access builds a new instance.
            if (this.FffBase != null)
            {
                this.FffBase.Dispose();
                this.FffBase = null;
                this.measurements = null;
            }
            // A released image is neither disposed nor nulled here.
            if (!isThermalImageReleased && this.ThermalImage != null)
            {
                this.ThermalImage.Dispose();
                ThermalImage = null;
            }
        }

    

        #endregion

        #region image parameters

        public ImageParameters Parameters
        {
            get
            {
                // Without a helper a default ImageParameters is returned; otherwise only
                // NormOffset is copied across.
                if (this.FffBase == null)
                {
                    return new ImageParameters();
                }
                var param = this.FffBase.GetImageParams();

                return new ImageParameters
                {
                    NormOffset = param.NormOffset                       
                };
            }
            set
            {
                // Only NormOffset is pushed to the helper, and LoadFff then rebuilds ThermalImage
                // so that its data reflects the new offset.
                var param = new ImageParams
                {
                    NormOffset = value.NormOffset                    
                };
                this.FffBase.SetImageParams(param);

                this.LoadFff();
            }
        }

        #endregion

        #region application data

        /// <summary>
        ///     Gets the full format from file
        /// </summary>
        public byte[] GetFlirFileFormat()
        {
            // Returns the helper's complete byte image; LoadFff, LoadImage and SetFusion all
            // rebuild ThermalImage from it.
            return FffBase.GetFlirFileFormat();
        }

        public void SetApplicationData(byte[] data, short identifier)
        {
            // Application data blocks are stored and read by their short identifier, which is
            // passed straight through to the helper.
            this.FffBase.SetApplicationData(data, identifier);
        }

        public byte[] GetApplicationData(short identifier)
        {
            return this.FffBase.GetApplicationData(identifier);
        }

        #endregion

        #region Loading files

        protected void LoadFff()
        {
            // Takes the image lock and sets IsSilent so the load and swap do not raise
            // intermediate changes.
            this.ThermalImage.EnterLock();

            // prevent from firing silently
            ThermalImage.IsSilent = true;
            try
            {
                // get binary data
                byte[] data = this.GetFlirFileFormat();

                // load into raw data buffer
                this.ThermalImage.InternalLoadData(data);

                this.ThermalImage.Swap();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // unlocks and fire
                this.ThermalImage.ExitLock();
                // IsSilent is restored and FireChanged runs in finally, so listeners get one
                // notification even when loading throws, and it comes after this method exits its
                // own lock.
                ThermalImage.IsSilent = false;
                ThermalImage.FireChanged();
            }
        }

        #endregion

        /// <summary>
        /// Read only by OpenFff when the helper opens a stream; LoadFirstFrame in the sequence
        /// class forces it to false.
        /// </summary>
        public bool IsUpsampleEnabled
        { get; set; }

        protected void OpenFff(Stream stream)
        {
            // FffBase must already be assigned; the helper opens the stream, then LoadImage builds
            // ThermalImage from the result.
            FffBase.Open(stream, IsUpsampleEnabled);
            LoadImage();
        }
        protected void LoadImage()
        {
            // get bytes to updata ThermalImage
            byte[] fff = GetFlirFileFormat();

            // Load into the ThermalImage
            if (ThermalImage == null)
            {
                // The first load creates a ThermalImageFile; later loads reopen the existing
                // image, which must be a ThermalImageFile or the cast throws InvalidCastException.
                ThermalImage = new ThermalImageFile(fff);
            }
            else
            {
                ((ThermalImageFile)ThermalImage).OpenFff(fff);
            }
      
            // The helper's format is taken from the loaded image, so this must come after the
            // image is opened; the histogram is refreshed last.
            this.FffBase.SetIFormat(ThermalImage.IrsdkWrapper.Format);
            this.UpdateHistogram();
        }

        /// <summary>
        /// False when no helper is loaded.
        /// </summary>
        public bool IsCropped => this.FffBase != null && this.FffBase.IsCropped;

        /// <summary>
        ///     Rotation in degree. The value shall be multiple of 90 degree.
        ///     No other values ar currently supported
        /// </summary>
        public event EventHandler<RotationChangedEventArgs> RotationChanged;
        
        /// <summary>
        ///     Gets or sets rotation angle
        /// </summary>
        public double Rotation
        {
            get
            {
                if (FffBase == null)
                {
                    // With no helper the rotation reads as 0.
                    return 0;
                }
                return FffBase.GetRotation();
            }
            set
            {
                // The angle is narrowed to float before rotating, and that float is what the event
                // reports; for example 90.0 is sent as 90f.
                var angle = (float)value;
                ThermalImage.EnterLock();
                try
                {
                    this.FffBase.Rotate(angle);

                    // Existing measurements are cleared before the rotated data is reloaded into
                    // ThermalImage.
                    this.ThermalImage?.Measurements.Clear();
                    this.LoadFff();
                }
                finally
                {
                    ThermalImage.ExitLock();
                }
                // The event is raised only after the lock is released.
                RotationChanged?.Invoke(this, new RotationChangedEventArgs(angle));
            }
        }

        public event EventHandler<CropChangedEventArgs> CropChanged;

        /// <summary>
        ///     Reset the crop coordinates
        /// </summary>
        public void ResetCrop()
        {
            ThermalImage.EnterLock();
            try
            {
                // Unlike SetCrop, resetting keeps the existing measurements; the image is reloaded
                // and the histogram recomputed.
                this.FffBase.ResetCrop();


                this.LoadFff();
                this.UpdateHistogram();
            }
            finally
            {
                ThermalImage.ExitLock();
            }
            // A null region tells handlers that the crop was removed.
            CropChanged?.Invoke(this, new CropChangedEventArgs(null));
        }

        /// <summary>
        ///     Sets the ROI crop coordinates
        /// </summary>
        /// <param name="roi">The ROI based crop</param>
        public void SetCrop(Rectangle roi)
        {
            ThermalImage.EnterLock();
            try
            {
                // Measurements are cleared after the helper applies the crop, then the image is
                // reloaded and the histogram recomputed; CropChanged carries the same roi once the
                // lock is released.
                this.FffBase.SetCrop(roi);

                //clear all measurement after crop changed
                this.ThermalImage?.Measurements.Clear();
                this.LoadFff();
                this.UpdateHistogram();
            }
            finally
            {
                ThermalImage.ExitLock();
            }
            CropChanged?.Invoke(this, new CropChangedEventArgs(roi));
        }

        #region histogram

        /// <summary>
        ///     Gets histogram manager
        /// </summary>
        public Histogram Histogram
        {
            get
            {
                if (this.histogram == null)
                {
                    // The histogram gets UpdateHistogram as its refresh callback and is filled
                    // once right away, so its first read already has data.
                    this.histogram = new Histogram(this.UpdateHistogram);
                    this.UpdateHistogram();
                }
                return histogram;
            }
        }

        /// <summary>
        ///     Histogram instance
        /// </summary>
        private Histogram histogram;

        /// <summary>
        ///     Updtes histogram on current frame
        /// </summary>
        protected void UpdateHistogram()
        {

            // Nothing happens until a helper, a histogram and a ThermalImage all exist, so frames
            // loaded before Histogram is first read are not computed.
            if (this.FffBase != null)
            {
                if (this.histogram != null)
                {
                    if (ThermalImage != null)
                    {
                        ThermalImage.EnterLock();
                        try
                        {
                            // With a Fixed scale the current Min and Max are passed as the range;
                            // otherwise both start at 0 and the helper writes back the range it
                            // used through ref. For example, a Fixed range of 20 to 40 is passed
                            // as min 20 and max 40 along with histogram.Count.
                            double max = this.histogram.ScaleType == HistogramType.Fixed ? this.histogram.Max : 0;
                            double min = this.histogram.ScaleType == HistogramType.Fixed ? this.histogram.Min : 0;
                            int[] frequencies = this.FffBase.GetHistogram(ref min, ref max, this.histogram.Count);

                            // A null result, or any exception from the helper, leaves the
                            // histogram at its previous data.
                            if (frequencies != null)
                            {
                                this.histogram.Update(frequencies, min, max);
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {

                            ThermalImage.ExitLock();
                        }
                    }
                }
            }
        }

        #endregion

        #region Palette(lut)

        public void RemoveTags(List<short> tags)
        {
            // Both palette members pass straight through to the helper.
            FffBase.RemoveTags(tags);
        }

        public double GetValueFromPaletteIndex(int index)
        {
            return FffBase.GetValueFromPaletteIndex(index);
        }
        #endregion

        #region Measurements

        public Measurements Measurements
        {
            get
            {
                // The delegates read FffBase and ThermalImage at call time, so the measurements
                // always see the current helper and image rather than those present at creation.
                if (this.measurements == null)
                    this.measurements = new Measurements(GetFffBase, GetThermalImage);
                return this.measurements;
            }
        }

        private ManagedFffBase GetFffBase()
        {
            return FffBase;
        }

        private Flir.Atlas.Image.ThermalImage GetThermalImage()
        {
            return this.ThermalImage;
        }

        private Measurements measurements;

        #endregion

        #region Fusion

        public void SetFusion(byte[] jpg, int width, int height, double zoom, int panX, int panY)
        {            
                // The helper's fusion settings change first, outside the lock; the image is then
                // reloaded with all load parameters rather than through LoadFff.
                FffBase.SetFusion(jpg, width, height, zoom, panX, panY);
                              
                ThermalImage.EnterLock();
                ThermalImage.IsSilent = true;

                try
                {
                    // get binary data
                    byte[] fff = GetFlirFileFormat();
                    this.ThermalImage.Load(fff, Flir.Atlas.Image.ImageLoadParameters.All);
                    this.ThermalImage.Swap();
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    // unlocks and fire
                    this.ThermalImage.ExitLock();
                    ThermalImage.IsSilent = false;
                    // As in LoadFff, FireChanged runs in finally, so one notification follows even
                    // a failed reload.
                    ThermalImage.FireChanged();
                }
              
        }

        #endregion

    }
}
