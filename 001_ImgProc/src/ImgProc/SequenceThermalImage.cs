/*
 * Reads, navigates, saves and exports a thermal image sequence whose frames are held by a sequence
 * helper stored in the inherited FffBase. Open loads the whole stream and records Count and
 * Stream, while LoadFirstFrame loads only the first frame with Count fixed at 1. Every navigation
 * call takes the ThermalImage lock, moves the helper and then runs OnSelectedIndexChanged. That
 * method reloads the new frame into ThermalImage, refreshes the histogram and raises
 * SelectedIndexChanged while the lock is still held. Save and Export also run under the lock, and
 * PlotManager builds a plot object lazily that Dispose closes before the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Flir.Atlas.Image;
using Flir.Cronos.IR.Formats;

namespace ImgProc
{
    /// <summary>
    ///     Class dedicated for SEQ files
    /// </summary>
    public class SequenceThermalImage : FffImage
    {
        #region fields

        /// <summary>
        /// Null until Open assigns it; LoadFirstFrame leaves it unset, so PlotManager still throws
        /// after loading only the first frame.
        /// </summary>
        public Stream Stream;

        #endregion

        /// <summary>
        /// Null when FffBase is null, for example after Clean or Dispose, or when it holds a helper
        /// that is not a ManagedSeq.
        /// </summary>
        protected ManagedSeq SeqHelper => FffBase as ManagedSeq;

        public void LoadFirstFrame(Stream stream)
        {
            // Upsampling is turned off before anything else and stays off for a later Open unless
            // it is enabled again.
            this.IsUpsampleEnabled = false;
            // Clean discards the old helper and, unless released, the old ThermalImage, so the
            // null check below normally creates a new image.
            Clean();
            FffBase = new ManagedSeq();
            var data = SeqHelper.GetFirstFrame(stream);
            // A null first frame means the stream could not be read as a sequence, which is
            // reported as InvalidOperationException.
            if (data == null)
            {
                throw new InvalidOperationException("Invalid seq/csq stream");
            }
            if (ThermalImage == null)
               ThermalImage = new ThermalImageFile();
            // Count is 1 because only the first frame has been loaded.
            Count = 1;
            ((ThermalImageFile)ThermalImage).OpenFff(data);
            // The format is read from the freshly opened image, so this must follow OpenFff.
            this.FffBase.SetIFormat(ThermalImage.IrsdkWrapper.Format);
            this.UpdateHistogram();
        }

        /// <summary>
        ///     Open image stream and load measurements
        /// </summary>
        /// <param name="stream">The stream to read</param>
        public virtual void Open(Stream stream)
        {
            // OpenFff opens the helper with IsUpsampleEnabled and builds ThermalImage; Count is
            // read afterwards from the opened helper.
            Clean();
            FffBase = new ManagedSeq();
            OpenFff(stream);

            Count = this.SeqHelper.Count;
            Stream = stream;
        }
        public void Save()
        {
            // Save runs under the image lock, so it cannot overlap a frame move or reload that
            // takes the same lock.
            ThermalImage.EnterLock();
            try
            {
                SeqHelper.Save();
            }
            finally
            {
                ThermalImage.ExitLock();
            }
        }

        public void SaveAs(Stream stream)
        {
            ThermalImage.EnterLock();
            try
            {
                SeqHelper.Save(stream);
            }
            finally
            {
                ThermalImage.ExitLock();
            }
        }

        #region async

        /// <summary>
        /// Reports the helper's async flag; EnableAsyncLoading passes both of its arguments
        /// straight to the helper.
        /// </summary>
        public bool IsAsyncLoadingEnabled => SeqHelper.IsAsyncEnabled;
       
        public void EnableAsyncLoading(bool enable, int increment = 1)
        {
            this.SeqHelper.SetAsync(enable, increment);
        }

        #endregion

        #region export methods

        /// <summary>
        ///     Export Seq file with desirable compression and filtration of the frames
        /// </summary>
        public void Export(Stream stream, bool compress, List<int> frames)
        {
            ThermalImage.EnterLock();
            try
            {
                // frames lists the frame indices to write; the last argument is passed through as
                // true.
                SeqHelper.Save(stream, compress, frames, true);
            }
            finally
            {
                ThermalImage.ExitLock();
            }
        }

        /// <summary>
        ///     Export Seq file with desirable compression
        /// </summary>
        public void Export(Stream stream, bool compress)
        {
            ThermalImage.EnterLock();
            try
            {
                SeqHelper.Save(stream, compress);
            }
            finally
            {
                ThermalImage.ExitLock();
            }
        }

        #endregion

        #region move methods

        /// <summary>
        ///     Number of frames in file
        /// </summary>
        public int Count { get; internal set; }

        /// <summary>
        ///     Selected frame index
        /// </summary>
        public int SelectedIndex
        {
            // The getter reads the helper without taking the lock.
            get { return SeqHelper.SelectedIndex; }
            set
            {
                ThermalImage.EnterLock();
                try
                {
                    // The setter reloads and raises the change notification even when the value
                    // equals the current index.
                    SeqHelper.SelectedIndex = value;
                    OnSelectedIndexChanged();
                }
                finally
                {
                    ThermalImage.ExitLock();
                }
            }
        }

        /// <summary>
        ///     Move to specific frame
        /// </summary>
        public bool MoveTo(int index)
        {
            ThermalImage.EnterLock();
            try
            {
                // The reload and event run only when the helper reports success; a failed move
                // returns false with nothing reloaded.
                var result = SeqHelper.MoveTo(index);
                if (result)
                {
                    OnSelectedIndexChanged();
                }
                return result;
            }
            finally
            {
                ThermalImage.ExitLock();
            }
        }

        public void First()
        {
            ThermalImage.EnterLock();
            try
            {
                // First and End always reload and raise the notification, since the helper returns
                // no success result to check.
                SeqHelper.First();
                OnSelectedIndexChanged();
            }
            finally
            {
                ThermalImage.ExitLock();
            }
        }
        public void End()
        {
            ThermalImage.EnterLock();
            try
            {
                SeqHelper.Last();
                OnSelectedIndexChanged();
            }
            finally
            {
                ThermalImage.ExitLock();
            }
        }
        public bool Previous()
        {
            ThermalImage.EnterLock();
            try
            {
                // As with MoveTo, a false result from the helper reloads nothing and raises no
                // event.
                var result = SeqHelper.Previous();
                if (result)
                {
                    OnSelectedIndexChanged();
                }
                return result;
            }
            finally
            {
                ThermalImage.ExitLock();
            }
        }

        public bool Next()
        {
            ThermalImage.EnterLock();
            try
            {
                var result = SeqHelper.Next();
                if (result)
                {
                    OnSelectedIndexChanged();
                }
                return result;
            }
            finally
            {
                ThermalImage.ExitLock();
            }
        }

        #endregion

        #region frames

        /// <summary>
        /// Both values come directly from the helper for the opened sequence.
        /// </summary>
        public double FrameRate => SeqHelper.FrameRate;

        public TimeSpan Duration => SeqHelper.Duration;

        #endregion

        #region public events/delegates

        public event EventHandler<EventArgs> SelectedIndexChanged;

        #endregion

        #region methods

        /// <summary>
        ///     Handles selected index changed
        /// </summary>
        private void OnSelectedIndexChanged()
        {
            // The frame data is reloaded before the event is raised, so handlers already see the
            // new frame; the caller's lock stays held throughout.
            LoadFff();
            this.UpdateHistogram();
            // Copying the delegate to a local avoids a race where a handler unsubscribes between
            // the null check and the call.
            var handler = SelectedIndexChanged;
            handler?.Invoke(this, new EventArgs());
        }

        /// <summary>
        ///     Gathers time stamp of all frames
        /// </summary>
        /// <returns>List of the date time related to specific frame index</returns>
        public List<DateTime> GetTimestamps()
        {
            // Each entry is milliseconds since the Unix epoch, kept in the helper's order; for
            // example 1500 becomes a DateTime 1.5 seconds after the epoch, with UTC clock time and
            // Kind Unspecified.
            var ts = SeqHelper.GetUnixTimestampsInMilli();
            var timestamps = new List<DateTime>(ts.Length);
            foreach (var t in ts)
            {
                timestamps.Add(DateTimeOffset.FromUnixTimeMilliseconds(t).DateTime);
            }
            return timestamps;
        }

        #endregion

        #region plot

        /// <summary>
        ///    Gives access to plot manager wher all plot methods are located
        /// </summary>
        public Plot.TimeTemperaturePlot PlotManager
        {
            get
            {
                // Requires Open to have set Stream, so this throws before any load or after only
                // LoadFirstFrame.
                if (this.Stream == null)
                {
                    throw new InvalidOperationException("File not opened");
                }

                // Created once and cached; later reads return the same object until Dispose clears
                // it.
                return this.plot ?? (this.plot = new Plot.TimeTemperaturePlot(this));
            }
        }

        /// <summary>
        ///     Plot member
        /// </summary>
        private Plot.TimeTemperaturePlot plot;

        public override void Dispose()
        {
            // The plot was built from this instance, so it is closed and dropped before
            // base.Dispose cleans the helper and image.
            if (this.plot != null)
            {
                this.plot.Close();
                this.plot = null;
            }
            base.Dispose();

        }
        #endregion

    }
}
