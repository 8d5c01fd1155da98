/*
 * Wraps one native snapshot handle, together with the SDK context pointer it was created under,
 * and exposes the snapshot's metadata, video and acoustic frames, sound-level matrices and audio
 * analyses as managed values. Every member forwards to NLSDKFFI with the same pair of pointers,
 * and most of them hold the class-wide snapLock so that the locked native calls of all instances
 * run one at a time. Data coming back from native code is copied into, or written into, new
 * managed arrays and Bitmaps that the caller owns; managed buffers handed to native code stay
 * pinned only for the length of the call. Time arguments are converted to microseconds before
 * crossing the boundary, and the range members step through time at the video frame rate or at a
 * period reported by native code, calling the single-time member once per step. The handle remains
 * usable until Dispose or the finalizer destroys it and zeroes the pointer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Drawing;

namespace OBRONEX
{
    /// <summary>
    /// Instances are created internally with both pointers already obtained; disposing one releases
    /// its native snapshot, after which ContainsValidPtr reports false.
    /// </summary>
    public class Snapshot : IDisposable
    {
        /// <summary>
        /// Static, so one monitor is shared by every Snapshot instance, and locked calls on
        /// different snapshots also wait for each other. Monitor locks are reentrant, so a locked
        /// member can call another locked member on the same thread without deadlocking.
        /// </summary>
        public static readonly object snapLock = new object();

        /// <summary>
        /// Numbers match the raw values that the CameraType getter casts from native code;
        /// CoverImage picks its default size from them.
        /// </summary>
        public enum CameraTypes : ushort
        {
            SI124 = 0,
            SI2 = 1,
            SI1 = 2,
        }

        /// <summary>
        /// Row length that MaxSplLocation uses to split a flat native index into two coordinates.
        /// </summary>
        private const int ACOUSTIC_BITMAP_DIMENSION = 110;

        /// <summary>
        /// Kept for its Check and LastError helpers.
        /// </summary>
        private SDK sdk;
        /// <summary>
        /// Native snapshot handle owned by this object; set to zero after disposal.
        /// </summary>
        private IntPtr ptr;
        /// <summary>
        /// SDK context pointer, passed as the first argument of every native call alongside ptr.
        /// </summary>
        private IntPtr sdkptr;
        /// <summary>
        /// Prevents a second native destroy when Dispose is called again or the finalizer runs
        /// after it.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Takes ownership of ptr: this object destroys it when disposed or finalized.
        /// </summary>
        internal Snapshot(SDK sdk, IntPtr sdkptr, IntPtr ptr)
        {
            this.sdk = sdk;
            this.sdkptr = sdkptr;
            this.ptr = ptr;
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~Snapshot()
        {
            Dispose(false);
        }

        /// <summary>
        /// False once the snapshot has been disposed, or when it was constructed with a zero
        /// handle.
        /// </summary>
        public bool ContainsValidPtr
        {
            get { return ptr != IntPtr.Zero; }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed only after the release, so the finalizer never issues a
            // second destroy.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The explicit path and the finalizer path both destroy the native snapshot; the disposing
        /// flag does not change what is released. The destroy call takes snapLock like the other
        /// native calls.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            lock (snapLock)
            {
                NLSDKFFI.nl_snapshot_destroy(sdkptr, ptr);
            }
            // Zeroing the handle makes ContainsValidPtr report false from here on.
            ptr = IntPtr.Zero;
            disposed = true;
        }

        /// <summary>
        /// Serializes the snapshot through a memory buffer: native code reports an upper bound,
        /// writes into the pinned buffer and returns the number of bytes written, and only that
        /// many bytes are then copied into the caller's stream. The whole operation, including the
        /// copy into the destination, runs under snapLock.
        /// </summary>
        public void Save(Stream stream)
        {
            lock(snapLock)
            {
                MemoryStream memstream = new MemoryStream();
                // SetLength grows the internal buffer to at least the upper bound; GetBuffer then
                // returns that buffer, whose length can exceed the bound because MemoryStream may
                // round its capacity up.
                memstream.SetLength(Convert.ToInt64(NLSDKFFI.nl_snapshot_nlz_size_upper_bound(sdkptr, ptr)));
                byte[] memory = memstream.GetBuffer();
                UIntPtr size = new UIntPtr(Convert.ToUInt64(memory.Length));
                // Pinning keeps the garbage collector from moving the array while native code
                // writes through its address.
                GCHandle memhandle = GCHandle.Alloc(memory, GCHandleType.Pinned);
                ulong outsize;
                try
                {
                    outsize = NLSDKFFI.nl_snapshot_save_to_memory(sdkptr, ptr, memhandle.AddrOfPinnedObject(), size);
                    // A zero count is the native failure signal, and the SDK's last error text
                    // becomes the exception message.
                    if (outsize == 0)
                    {
                        throw new Exception(NLSDKFFI.obronex_get_last_error(sdkptr));
                    }
                    // Trims the stream to the bytes actually written. The position is still 0
                    // because nothing was written through the stream, so CopyTo starts at the
                    // first byte.
                    memstream.SetLength(Convert.ToInt64(outsize));
                }
                finally
                {
                    // Freed in finally, so the pin is released even when the save throws.
                    memhandle.Free();
                }
                memstream.CopyTo(stream);
            }
        }

        public CameraTypes CameraType
        {
            get
            {
                lock(snapLock)
                {
                    // The raw native number is cast to CameraTypes without a range check.
                    return (CameraTypes)sdk.Check(NLSDKFFI.nl_snapshot_camera_type(sdkptr, ptr));
                }
            }
        }

        public string CameraMode
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_camera_mode(sdkptr, ptr));
                }
            }
        }

        public float ThresholdDb
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_threshold_db(sdkptr, ptr));
                }
            }
        }

        public float CalibrationDb
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_calibration_db(sdkptr, ptr));
                }
            }
        }

        public float DistanceInMeters
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_distance_m(sdkptr, ptr));
                }
            }
            set
            {
                lock(snapLock)
                {
                    // Like the other setters in this class, this writes straight through to the
                    // native snapshot and reads no result back.
                    NLSDKFFI.nl_snapshot_set_distance_m(sdkptr, ptr, value);
                }
            }
        }

        /// <summary>
        /// A separate native getter and setter pair that works in feet.
        /// </summary>
        public float DistanceInFeet
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_distance_ft(sdkptr, ptr));
                }
            }
            set
            {
                lock(snapLock)
                {
                    NLSDKFFI.nl_snapshot_set_distance_ft(sdkptr, ptr, value);
                }
            }
        }

        public DateTime CreatedUtc
        {
            get
            {
                // The native value is whole seconds since the Unix epoch. DateTimeOffset.DateTime
                // drops the offset and returns a DateTime whose Kind is Unspecified. This getter
                // takes no lock of its own; CreatedLocal calls it while holding snapLock.
                return sdk.Check(DateTimeOffset.FromUnixTimeSeconds(NLSDKFFI.nl_snapshot_created_unixtime(sdkptr, ptr)).DateTime);
            }
        }

        public DateTime CreatedLocal
        {
            get
            {
                lock(snapLock)
                {
                    // Builds a one-off time zone whose base offset is the snapshot's stored offset
                    // in minutes, then converts CreatedUtc into it; ConvertTimeFromUtc treats the
                    // Unspecified kind as UTC. Example: a creation time of 12:00 UTC with offset
                    // -300 gives zone id "-0500" and a local time of 07:00. The offset is read
                    // from native code twice, once for the id and once for the offset.
                    return sdk.Check(TimeZoneInfo.ConvertTimeFromUtc(CreatedUtc, TimeZoneInfo.CreateCustomTimeZone(GetTimeZoneIdentifier(NLSDKFFI.nl_snapshot_created_offset_min(sdkptr, ptr)), TimeSpan.FromMinutes(NLSDKFFI.nl_snapshot_created_offset_min(sdkptr, ptr)), null, null)));
                }
            }
        }

        /// <summary>
        /// Formats a minute offset as a sign, two-digit hours and two-digit minutes: 330 gives
        /// "+0530", -90 gives "-0130", and 0 gives "+0000".
        /// </summary>
        private string GetTimeZoneIdentifier(int v)
        {
            return string.Format("{0}{1:00}{2:00}", v >= 0 ? "+" : "-", Math.Abs(v) / 60, Math.Abs(v) % 60);
        }

        public string Label
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_label(sdkptr, ptr));
                }
            }
        }

        public string Currency
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_currency(sdkptr, ptr));
                }
            }
        }

        public IDictionary<string, string> InputData
        {
            get
            {
                lock (snapLock)
                {
                    // A fresh dictionary is built from the native name/value pairs on every read,
                    // so edits to it never reach the snapshot; PutInputData and DeleteInputData
                    // change the stored entries. The count is read from native code again on every
                    // loop test.
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    for (ulong i = 0; i < NLSDKFFI.nl_snapshot_num_user_inputs(sdkptr, ptr); i++)
                    {
                        string key = NLSDKFFI.nl_snapshot_user_input_name(sdkptr, ptr, i);
                        string value = NLSDKFFI.nl_snapshot_user_input_value(sdkptr, ptr, i);
                        // Dictionary.Add throws ArgumentException if the native list repeats a
                        // name.
                        dict.Add(key, value);
                    }
                    return dict;
                }
            }
        }

        /// <summary>
        /// Lazy iterator: no native call happens until enumeration, the count is read again at each
        /// step, and no snapLock is taken.
        /// </summary>
        public IEnumerable<string> VendorBlobKeys
        {
            get
            {
                for (ulong i = 0; i < NLSDKFFI.nl_snapshot_num_vendor_blobs(sdkptr, ptr); i++)
                {
                    yield return NLSDKFFI.nl_snapshot_vendor_blob_key(sdkptr, ptr, i);
                }
            }
        }

        /// <summary>
        /// Takes two native steps under one lock: it first gets the blob's byte size, then reads
        /// into a pinned array of exactly that size. It returns null, rather than throwing, when
        /// either step reports false.
        /// </summary>
        public byte[] ReadVendorBlob(string key)
        {
            lock (snapLock)
            {
                if (!NLSDKFFI.nl_snapshot_vendor_blob_size(sdkptr, ptr, key, out UIntPtr size))
                {
                    return null;
                }
                // A size of zero gives an empty array, which is still pinned and passed to the
                // read.
                byte[] readinto = new byte[(ulong)size];
                GCHandle readhandle = GCHandle.Alloc(readinto, GCHandleType.Pinned);
                try
                {
                    if (!NLSDKFFI.nl_snapshot_vendor_blob_read(sdkptr, ptr, key, readhandle.AddrOfPinnedObject()))
                    {
                        return null;
                    }
                    return readinto;
                }
                finally
                {
                    readhandle.Free();
                }
            }
        }

        /// <summary>
        /// Pins the caller's array and passes its length and address to native code. Unlike
        /// ReadVendorBlob, a false result throws instead of returning null.
        /// </summary>
        public void WriteVendorBlob(string key, byte[] value)
        {
            lock (snapLock)
            {
                GCHandle readhandle = GCHandle.Alloc(value, GCHandleType.Pinned);
                try
                {
                    if (!NLSDKFFI.nl_snapshot_vendor_blob_write(sdkptr, ptr, key, new UIntPtr((uint)value.Length), readhandle.AddrOfPinnedObject()))
                    {
                        throw new Exception("Couldn't write vendor blob");
                    }
                }
                finally
                {
                    readhandle.Free();
                }
            }
        }

        public void DeleteVendorBlob(string key)
        {
            lock (snapLock)
            {
                // A false native result becomes an exception.
                if (!NLSDKFFI.nl_snapshot_delete_vendor_blob(sdkptr, ptr, key))
                {
                    throw new Exception("Couldn't delete vendor blob");
                }
            }
        }

        public void PutInputData(string key, string value)
        {
            lock(snapLock)
            {
                // No result is read from the native call, so nothing here signals success or
                // failure.
                NLSDKFFI.nl_snapshot_update_user_input(sdkptr, ptr, key, value);
            }
        }

        public void DeleteInputData(string key)
        {
            lock(snapLock)
            {
                // As with PutInputData, no result is read back.
                NLSDKFFI.nl_snapshot_delete_user_input(sdkptr, ptr, key);
            }
        }

        public float DynamicRange
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_get_dynamic_range(sdkptr, ptr));
                }
            }
            set
            {
                lock(snapLock)
                {
                    NLSDKFFI.nl_snapshot_set_dynamic_range(sdkptr, ptr, value);
                }
            }
        }

        public string Comments
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_get_comments(sdkptr, ptr));
                }
            }
            set
            {
                lock(snapLock)
                {
                    NLSDKFFI.nl_snapshot_set_comments(sdkptr, ptr, value);
                }
            }
        }

        public string SerialNumber
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_serial_number(sdkptr, ptr));
                }
            }
        }

        public string DeviceLabel
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_device_label(sdkptr, ptr));
                }
            }
        }

        public string SoftwareVersion
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_camera_software_version(sdkptr, ptr));
                }
            }
        }

        public TimeSpan Duration
        {
            get
            {
                lock(snapLock)
                {
                    // The native duration is in microseconds, and dividing by 1000 gives
                    // milliseconds; for example, 2,500,000 becomes 2500 ms. FrameTimes and the
                    // whole-snapshot image iterators use this value as their end time.
                    return TimeSpan.FromMilliseconds(NLSDKFFI.nl_snapshot_duration_us(sdkptr, ptr) / 1000);
                }
            }
        }

        public TimeSpan VideoDuration
        {
            get
            {
                lock(snapLock)
                {
                    // Uses the same microsecond-to-millisecond conversion as Duration, applied to
                    // the separate video duration query.
                    return TimeSpan.FromMilliseconds(NLSDKFFI.nl_snapshot_video_duration_us(sdkptr, ptr) / 1000);
                }
            }
        }

        /// <summary>
        /// Frames per second; the range iterators divide 1000 by this value to get the milliseconds
        /// between steps.
        /// </summary>
        public float VideoFrameRate
        {
            get
            {
                lock(snapLock)
                {
                    return Convert.ToSingle(NLSDKFFI.nl_snapshot_video_fps(sdkptr, ptr));
                }
            }
        }

        /// <summary>
        /// Shared body of the video, acoustic and blended *AtTime members. It asks the dimension
        /// delegate for width and height, allocates a Bitmap in the given format, locks its pixels
        /// for writing and lets the placement delegate fill them for the requested time. It takes
        /// no lock itself, because each caller holds snapLock around it. The returned Bitmap is new
        /// and belongs to the caller.
        /// </summary>
        private Bitmap MakeBitmap(TimeSpan time, GetBitmapDimensions getDimensions, PlaceBitmapData placeData, PixelFormat format)
        {
            getDimensions(sdkptr, ptr, out uint width, out uint height);
            Bitmap outbitmap = new Bitmap(Convert.ToInt32(width), Convert.ToInt32(height), format);
            Rectangle rect = new Rectangle(0, 0, Convert.ToInt32(width), Convert.ToInt32(height));
            // The time is rounded to whole milliseconds before scaling, so 33.4 ms becomes 33,000
            // microseconds. Times below -0.5 ms make Convert.ToUInt64 throw OverflowException.
            ulong usecs = Convert.ToUInt64(time.TotalMilliseconds) * 1000;
            BitmapData outbitmapdata = outbitmap.LockBits(rect, ImageLockMode.WriteOnly, format);
            try
            {
                // The stride is passed so that native code can step row by row over any GDI+ row
                // padding; a false return raises the SDK's last error text.
                if (!placeData(sdkptr, ptr, usecs, outbitmapdata.Scan0, new UIntPtr((uint)outbitmapdata.Stride)))
                {
                    throw new Exception(sdk.LastError());
                }
            }
            finally
            {
                // UnlockBits in finally commits the written pixels to the Bitmap on success and
                // releases the pixel lock on failure.
                outbitmap.UnlockBits(outbitmapdata);
            }
            return outbitmap;
        }

        /// <summary>
        /// Asks native code how many samples the start-to-end window produces, allocates that many
        /// floats and has the samples written into the pinned array. Both times are rounded to
        /// whole milliseconds before being converted to microseconds.
        /// </summary>
        public float[] AuralizeAudio(TimeSpan start, TimeSpan end)
        {
            lock(snapLock)
            {
                ulong startus = Convert.ToUInt64(start.TotalMilliseconds) * 1000;
                ulong endus = Convert.ToUInt64(end.TotalMilliseconds) * 1000;
                float[] audio = new float[NLSDKFFI.nl_snapshot_auralized_audio_size(sdkptr, ptr, startus, endus)];
                GCHandle audiohandle = GCHandle.Alloc(audio, GCHandleType.Pinned);
                try
                {
                    NLSDKFFI.nl_snapshot_place_auralized_audio(sdkptr, ptr, startus, endus, audiohandle.AddrOfPinnedObject());
                }
                finally
                {
                    audiohandle.Free();
                }
                return audio;
            }
        }

        public int AuralizedAudioSampleRate
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_auralized_audio_sample_rate(sdkptr, ptr));
                }
            }
        }

        /// <summary>
        /// Steps from start toward end, with end excluded, and rounds each yielded value to the
        /// nearest millisecond. The unrounded value is kept as the running position, so rounding
        /// does not build up. Example: start 0 with increment 33.33 (30 fps) yields 0, 33, 67, and
        /// so on.
        /// </summary>
        private IEnumerable<double> TimeRangeMS(double start, double end, double increment)
        {
            for (double t = start; t < end; t += increment)
            {
                yield return Math.Round(t);
            }
        }

        public IEnumerable<TimeSpan> FrameTimesForRange(TimeSpan start, TimeSpan end)
        {
            // Runs on the first MoveNext, not when the method is called, because this is an
            // iterator; the frame rate is read once per enumeration.
            double increment = 1000.0 / VideoFrameRate;
            foreach (double t in TimeRangeMS(start.TotalMilliseconds, end.TotalMilliseconds, increment))
            {
                yield return TimeSpan.FromMilliseconds(t);
            }
        }

        public IEnumerable<TimeSpan> FrameTimes
        {
            get
            {
                // Covers zero up to Duration at the video frame rate.
                return FrameTimesForRange(TimeSpan.Zero, Duration);
            }
        }

        public Tuple<uint, uint> VideoFrameDimensions
        {
            get
            {
                lock(snapLock)
                {
                    // Width and height come from one native call under the lock and are returned
                    // as (width, height).
                    NLSDKFFI.nl_snapshot_video_frame_data_dimensions(sdkptr, ptr, out uint width, out uint height);
                    return Tuple.Create(width, height);
                }
            }
        }

        public float VideoFrameScaleFactor
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_get_video_frame_scale_factor(sdkptr, ptr));
                }
            }
        }

        /// <summary>
        /// Writes one video frame for the given time into a caller-owned buffer, choosing the
        /// native writer by pixel format: Format24bppRgb uses the rgb8 writer and Format32bppRgb
        /// uses the rgbx8 writer. rowsize is the byte stride between rows.
        /// </summary>
        public void PlaceUnscaledVideoFrameData(IntPtr buffer, int rowsize, TimeSpan time, PixelFormat format)
        {
            lock(snapLock)
            {
                ulong usecs = Convert.ToUInt64(time.TotalMilliseconds) * 1000;
                // A negative stride, which GDI+ uses for bottom-up bitmaps, is rejected before any
                // native call.
                if (rowsize < 0)
                {
                    throw new Exception("Negative stride not supported");
                }
                else if (format == PixelFormat.Format24bppRgb)
                {
                    NLSDKFFI.nl_snapshot_place_video_frame_data_without_zoom_rgb8(sdkptr, ptr, usecs, buffer, new UIntPtr(Convert.ToUInt32(rowsize)));
                }
                else if (format == PixelFormat.Format32bppRgb)
                {
                    NLSDKFFI.nl_snapshot_place_video_frame_data_without_zoom_rgbx8(sdkptr, ptr, usecs, buffer, new UIntPtr(Convert.ToUInt32(rowsize)));
                }
                else
                {
                    throw new Exception("Unsupported pixel format");
                }
            }
        }

        public Bitmap VideoFrameAtTime(TimeSpan time)
        {
            lock(snapLock)
            {
                // Delegates to MakeBitmap with the video dimension call and the rgb8 placement
                // call, producing a 24bpp Bitmap.
                return MakeBitmap(time, NLSDKFFI.nl_snapshot_video_frame_data_dimensions, NLSDKFFI.nl_snapshot_place_video_frame_data_rgb8, PixelFormat.Format24bppRgb);
            }
        }

        public IEnumerable<Bitmap> VideoFrames
        {
            get
            {
                // Yields one new Bitmap for each frame time from zero to Duration; each Bitmap is
                // built only when enumeration reaches it.
                return VideoFramesForRange(TimeSpan.Zero, Duration);
            }
        }

        public IEnumerable<Bitmap> VideoFramesForRange(TimeSpan start, TimeSpan end)
        {
            double increment = 1000.0 / VideoFrameRate;
            foreach (double t in TimeRangeMS(start.TotalMilliseconds, end.TotalMilliseconds, increment))
            {
                // Each step calls VideoFrameAtTime, which takes snapLock on its own, so other
                // threads can run native calls between frames.
                yield return VideoFrameAtTime(TimeSpan.FromMilliseconds(t));
            }
        }

        public Tuple<uint, uint> AcousticImageDimensions
        {
            get
            {
                lock(snapLock)
                {
                    NLSDKFFI.nl_snapshot_acoustic_image_frame_data_dimensions(sdkptr, ptr, out uint width, out uint height);
                    return Tuple.Create(width, height);
                }
            }
        }

        public float AcousticImageScaleFactor
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_get_acoustic_frame_scale_factor(sdkptr, ptr));
                }
            }
        }

        /// <summary>
        /// Acoustic counterpart of PlaceUnscaledVideoFrameData; only Format32bppArgb is accepted,
        /// and any other format or a negative stride throws.
        /// </summary>
        public void PlaceUnscaledAcousticImageData(IntPtr buffer, int rowsize, TimeSpan time, PixelFormat format)
        {
            lock(snapLock)
            {
                ulong usecs = Convert.ToUInt64(time.TotalMilliseconds) * 1000;
                if (rowsize < 0)
                {
                    throw new Exception("Negative stride not supported");
                }
                else if (format == PixelFormat.Format32bppArgb)
                {
                    NLSDKFFI.nl_snapshot_place_acoustic_image_frame_data_without_zoom(sdkptr, ptr, usecs, buffer, new UIntPtr(Convert.ToUInt32(rowsize)));
                }
                else
                {
                    throw new Exception("Unsupported pixel format");
                }
            }
        }

        public Bitmap AcousticImageAtTime(TimeSpan time)
        {
            lock(snapLock)
            {
                // Produces a 32bpp ARGB Bitmap through MakeBitmap, using the acoustic dimension
                // and placement calls.
                return MakeBitmap(time, NLSDKFFI.nl_snapshot_acoustic_image_frame_data_dimensions, NLSDKFFI.nl_snapshot_place_acoustic_image_frame_data, PixelFormat.Format32bppArgb);
            }
        }

        public IEnumerable<Bitmap> AcousticImages
        {
            get
            {
                return AcousticImagesForRange(TimeSpan.Zero, Duration);
            }
        }

        public IEnumerable<Bitmap> AcousticImagesForRange(TimeSpan start, TimeSpan end)
        {
            // Steps at the video frame rate, so acoustic images fall on the same times as
            // VideoFramesForRange.
            double increment = 1000.0 / VideoFrameRate;
            foreach (double t in TimeRangeMS(start.TotalMilliseconds, end.TotalMilliseconds, increment))
            {
                yield return AcousticImageAtTime(TimeSpan.FromMilliseconds(t));
            }
        }

        public Bitmap BlendedImageAtTime(TimeSpan time)
        {
            lock(snapLock)
            {
                // Follows the same path as VideoFrameAtTime but uses the blended dimension and
                // placement calls; the result is 24bpp RGB.
                return MakeBitmap(time, NLSDKFFI.nl_snapshot_blended_image_frame_data_dimensions, NLSDKFFI.nl_snapshot_place_blended_image_frame_data_rgb8, PixelFormat.Format24bppRgb);
            }
        }

        /// <summary>
        /// Renders the cover image at the requested size. If either dimension is zero, both are
        /// replaced by a default for the camera type: 640x480 for SI124 and 1280x720 for SI2 and
        /// SI1. CameraType is read before snapLock is taken, and that getter locks on its own.
        /// </summary>
        public Bitmap CoverImage(uint targetWidth, uint targetHeight)
        {
            if (targetWidth == 0 || targetHeight == 0)
            {
                switch (CameraType)
                {
                    case CameraTypes.SI2:
                        targetWidth = 1280; targetHeight = 720;
                        break;
                    case CameraTypes.SI124:
                        targetWidth = 640; targetHeight = 480;
                        break;
                    case CameraTypes.SI1:
                        targetWidth = 1280; targetHeight = 720;
                        break;
                }
            }
            lock(snapLock)
            {
                Bitmap outbitmap = new Bitmap(Convert.ToInt32(targetWidth), Convert.ToInt32(targetHeight), PixelFormat.Format24bppRgb);
                Rectangle rect = new Rectangle(0, 0, Convert.ToInt32(targetWidth), Convert.ToInt32(targetHeight));
                BitmapData outbitmapdata = outbitmap.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                try
                {
                    // Native code receives the width and height rather than the stride; a false
                    // return raises the SDK's last error text.
                    if (!NLSDKFFI.nl_snapshot_place_cover_image_frame_data(sdkptr, ptr, outbitmapdata.Scan0, new UIntPtr(targetWidth), new UIntPtr(targetHeight)))
                    {
                        throw new Exception(sdk.LastError());
                    }
                }
                finally
                {
                    outbitmap.UnlockBits(outbitmapdata);
                }
                return outbitmap;
            }
        }

        public IEnumerable<Bitmap> BlendedImages
        {
            get
            {
                // Runs from zero to Duration at the video frame rate and lazily produces one
                // Bitmap per step, each through BlendedImageAtTime with its own lock.
                return BlendedImagesForRange(TimeSpan.Zero, Duration);
            }
        }

        public IEnumerable<Bitmap> BlendedImagesForRange(TimeSpan start, TimeSpan end)
        {
            double increment = 1000.0 / VideoFrameRate;
            foreach (double t in TimeRangeMS(start.TotalMilliseconds, end.TotalMilliseconds, increment))
            {
                yield return BlendedImageAtTime(TimeSpan.FromMilliseconds(t));
            }
        }

        public float SplMatrixRate
        {
            get
            {
                lock(snapLock)
                {
                    // Converts the native period in microseconds into matrices per second: a
                    // period of 100,000 microseconds gives 10.
                    return 1000000f / NLSDKFFI.nl_snapshot_matrix_rate_us(sdkptr, ptr);
                }
            }
        }

        /// <summary>
        /// Allocates width by height floats and has native code fill the pinned array for the given
        /// time, which is first rounded to whole milliseconds.
        /// </summary>
        public float[,] SplMatrixAtTime(TimeSpan time)
        {
            lock(snapLock)
            {
                NLSDKFFI.nl_snapshot_matrix_data_dimensions(sdkptr, ptr, out uint width, out uint height);
                // A C# rectangular array stores the last index fastest, so element [x, y] sits at
                // offset x*height + y in the memory that native code fills.
                float[,] splmatrix = new float[(int)width, (int)height];
                ulong time_us = Convert.ToUInt64(time.TotalMilliseconds) * 1000;
                GCHandle matrixhandle = GCHandle.Alloc(splmatrix, GCHandleType.Pinned);
                try
                {
                    NLSDKFFI.nl_snapshot_place_matrix_data(sdkptr, ptr, time_us, matrixhandle.AddrOfPinnedObject());
                }
                finally
                {
                    matrixhandle.Free();
                }
                return splmatrix;
            }
        }

        /// <summary>
        /// Stacks single-time matrices along a third dimension. Dimensions and period are read once
        /// under the lock, and each slice is then fetched through SplMatrixAtTime, which takes the
        /// lock again.
        /// </summary>
        public float[,,] SplMatrixesAtRange(TimeSpan start, TimeSpan end)
        {
            uint width, height;
            double rate;
            lock(snapLock)
            {
                NLSDKFFI.nl_snapshot_matrix_data_dimensions(sdkptr, ptr, out width, out height);
                // Here rate holds the period in milliseconds, not a per-second rate: a period of
                // 100,000 microseconds gives 100.
                rate = NLSDKFFI.nl_snapshot_matrix_rate_us(sdkptr, ptr) / 1000.0f;
            }
            // The slice count rounds up, so a partial period still gets a slice: 1000 ms over a
            // 100 ms period gives 10 slices at offsets 0 through 900, and 1050 ms gives 11.
            int count = Convert.ToInt32(Math.Ceiling((end.TotalMilliseconds - start.TotalMilliseconds) / rate));
            float[,,] outmatrix = new float[(int)width, (int)height, count];
            for (int i = 0; i < count; i++)
            {
                TimeSpan time = start + TimeSpan.FromMilliseconds(i * rate);
                float[,] outslice = SplMatrixAtTime(time);
                for (int x = 0; x < width; x++)
                    for (int y = 0; y < height; y++) outmatrix[x, y, i] = outslice[x, y];
            }
            return outmatrix;
        }

        public float AudioSamplingRate
        {
            get
            {
                lock(snapLock)
                {
                    return NLSDKFFI.nl_snapshot_audio_sampling_rate(sdkptr, ptr);
                }
            }
        }

        public float[] AudioData()
        {
            lock(snapLock)
            {
                // Convert.ToInt32 throws OverflowException when the native size exceeds
                // int.MaxValue.
                int len = Convert.ToInt32(NLSDKFFI.nl_snapshot_audio_data_size(sdkptr, ptr));
                float[] output = new float[len];
                // Marshal.Copy copies len floats out of native memory, so the returned array is a
                // managed copy.
                Marshal.Copy(NLSDKFFI.nl_snapshot_audio_data(sdkptr, ptr), output, 0, len);
                return output;
            }
        }

        public float[] SpectrumData()
        {
            lock(snapLock)
            {
                // Same copy-out pattern as AudioData.
                int len = Convert.ToInt32(NLSDKFFI.nl_snapshot_spectrum_length(sdkptr, ptr));
                float[] output = new float[len];
                Marshal.Copy(NLSDKFFI.nl_snapshot_spectrum_data(sdkptr, ptr), output, 0, len);
                return output;
            }
        }

        /// <summary>
        /// Convert.ToUInt64 throws OverflowException for a negative index before native code is
        /// reached; the same holds for the row, column and index helpers below.
        /// </summary>
        public float SpectrumFrequencyForIndex(int index)
        {
            lock(snapLock)
            {
                return NLSDKFFI.nl_snapshot_spectrum_frequency_for_index(sdkptr, ptr, Convert.ToUInt64(index));
            }
        }

        public float[] SpectrogramData()
        {
            lock(snapLock)
            {
                // The flat array carries no shape of its own; SpectrogramWidth and
                // SpectrogramHeight are separate native queries.
                int len = Convert.ToInt32(NLSDKFFI.nl_snapshot_spectrogram_size(sdkptr, ptr));
                float[] output = new float[len];
                Marshal.Copy(NLSDKFFI.nl_snapshot_spectrogram_data(sdkptr, ptr), output, 0, len);
                return output;
            }
        }

        public int SpectrogramWidth
        {
            get
            {
                lock(snapLock)
                {
                    return Convert.ToInt32(NLSDKFFI.nl_snapshot_spectrogram_width(sdkptr, ptr));
                }
            }
        }

        public int SpectrogramHeight
        {
            get
            {
                lock(snapLock)
                {
                    return Convert.ToInt32(NLSDKFFI.nl_snapshot_spectrogram_height(sdkptr, ptr));
                }
            }
        }

        public float SpectrogramFrequencyForRow(int row)
        {
            lock(snapLock)
            {
                return NLSDKFFI.nl_snapshot_spectrogram_frequency_for_row(sdkptr, ptr, Convert.ToUInt64(row));
            }
        }

        public float SpectrogramTimeForColumn(int column)
        {
            lock(snapLock)
            {
                return NLSDKFFI.nl_snapshot_spectrogram_time_for_column(sdkptr, ptr, Convert.ToUInt64(column));
            }
        }

        public float[] AutocorrData()
        {
            lock(snapLock)
            {
                // Same copy-out pattern as AudioData.
                int len = Convert.ToInt32(NLSDKFFI.nl_snapshot_autocorr_length(sdkptr, ptr));
                float[] output = new float[len];
                Marshal.Copy(NLSDKFFI.nl_snapshot_autocorr_data(sdkptr, ptr), output, 0, len);
                return output;
            }
        }

        public float AutocorrTimeForIndex(int index)
        {
            lock(snapLock)
            {
                return NLSDKFFI.nl_snapshot_autocorr_time_for_index_s(sdkptr, ptr, Convert.ToUInt64(index));
            }
        }

        public float[] CepstrumData()
        {
            lock(snapLock)
            {
                // Same copy-out pattern as AudioData.
                int len = Convert.ToInt32(NLSDKFFI.nl_snapshot_cepstrum_length(sdkptr, ptr));
                float[] output = new float[len];
                Marshal.Copy(NLSDKFFI.nl_snapshot_cepstrum_data(sdkptr, ptr), output, 0, len);
                return output;
            }
        }

        public float CepstrumTimeForIndex(int index)
        {
            lock(snapLock)
            {
                return NLSDKFFI.nl_snapshot_cepstrum_time_for_index_s(sdkptr, ptr, Convert.ToUInt64(index));
            }
        }

        public float MaxSplValue(TimeSpan time)
        {
            lock(snapLock)
            {
                // Unlike the frame members, this scales to microseconds before rounding, so 33.4
                // ms becomes 33,400 microseconds rather than 33,000.
                ulong usecs = Convert.ToUInt64(time.TotalMilliseconds * 1000);
                return NLSDKFFI.nl_snapshot_max_spl_value(sdkptr, ptr, usecs);
            }
        }

        public float DynamicRangeToDb(TimeSpan time, float dynamicrange)
        {
            lock(snapLock)
            {
                ulong usecs = Convert.ToUInt64(time.TotalMilliseconds * 1000);
                // Converts the time to microseconds the same way as MaxSplValue, and passes both
                // the time and the dynamic range to native code.
                return NLSDKFFI.nl_snapshot_dynamic_range_to_db(sdkptr, ptr, usecs, dynamicrange);
            }
        }

        /// <summary>
        /// Builds the whole list eagerly at the native max-SPL period: the period is read once
        /// under the lock, then each step calls MaxSplValue, which takes the lock again. Example: a
        /// 50,000 microsecond period over 0 to 200 ms gives entries at 0, 50, 100 and 150 ms.
        /// </summary>
        public IEnumerable<Tuple<TimeSpan, float>> MaxSplValues(TimeSpan start, TimeSpan end)
        {
            List<Tuple<TimeSpan, float>> max_spls = new List<Tuple<TimeSpan, float>>();
            double rate;
            lock(snapLock)
            {
                rate = Convert.ToDouble(NLSDKFFI.nl_snapshot_max_spl_rate_us(sdkptr, ptr)) / 1000.0;
            }
            for (TimeSpan t = start; t < end; t += TimeSpan.FromMilliseconds(rate))
            {
                max_spls.Add(new Tuple<TimeSpan, float>(t, MaxSplValue(t)));
            }
            return max_spls;
        }

        public Tuple<int, int> MaxSplLocation(TimeSpan time)
        {
            lock(snapLock)
            {
                ulong usecs = Convert.ToUInt64(time.TotalMilliseconds * 1000);
                int index = Convert.ToInt32(NLSDKFFI.nl_snapshot_max_spl_location_index(sdkptr, ptr, usecs));
                // Splits the native flat index using ACOUSTIC_BITMAP_DIMENSION, quotient first and
                // remainder second: index 245 gives (2, 25).
                return new Tuple<int, int>(index / ACOUSTIC_BITMAP_DIMENSION, index % ACOUSTIC_BITMAP_DIMENSION);
            }
        }

        /// <summary>
        /// Uses the same eager sampling as MaxSplValues, pairing each time with the result of
        /// MaxSplLocation.
        /// </summary>
        public IEnumerable<Tuple<TimeSpan, Tuple<int, int>>> MaxSplLocations(TimeSpan start, TimeSpan end)
        {
            List<Tuple<TimeSpan, Tuple<int, int>>> max_locations = new List<Tuple<TimeSpan, Tuple<int, int>>>();
            double rate;
            lock(snapLock)
            {
                rate = Convert.ToDouble(NLSDKFFI.nl_snapshot_max_spl_rate_us(sdkptr, ptr)) / 1000.0;
            }
            for (TimeSpan t = start; t < end; t += TimeSpan.FromMilliseconds(rate))
            {
                max_locations.Add(new Tuple<TimeSpan, Tuple<int, int>>(t, MaxSplLocation(t)));
            }
            return max_locations;
        }

        public bool HasLocation
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_has_location(sdkptr, ptr));
                }
            }
        }

        public float GpsDilutionOfPrecision
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_gps_dilution_of_precision(sdkptr, ptr));
                }
            }
            set
            {
                lock(snapLock)
                {
                    NLSDKFFI.nl_snapshot_set_gps_dilution_of_precision(sdkptr, ptr, value);
                }
            }
        }

        public float Latitude
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_latitude(sdkptr, ptr));
                }
            }
            set
            {
                lock(snapLock)
                {
                    NLSDKFFI.nl_snapshot_set_latitude(sdkptr, ptr, value);
                }
            }
        }

        public float Longitude
        {
            get
            {
                lock(snapLock)
                {
                    return sdk.Check(NLSDKFFI.nl_snapshot_longitude(sdkptr, ptr));
                }
            }
            set
            {
                lock(snapLock)
                {
                    NLSDKFFI.nl_snapshot_set_longitude(sdkptr, ptr, value);
                }
            }
        }
        public bool HeatmapMultimode
        {
            get
            {
                lock(snapLock)
                {
                    // Returned directly from native code without going through sdk.Check, unlike
                    // most getters in this class.
                    return NLSDKFFI.nl_snapshot_is_heatmap_multimode(sdkptr, ptr);
                }
            }
            set
            {
                lock(snapLock)
                {
                    NLSDKFFI.nl_snapshot_set_heatmap_multimode(sdkptr, ptr, value);
                }
            }
        }
    }
}
