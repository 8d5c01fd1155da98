using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace OBRONEX
{
    // ReSharper disable once InconsistentNaming
    static class NLSDKFFI32
    {
        /// native non-throwing idempotent
        /// returns: instance handle
        [DllImport("OBRONEX32.dll")]
        public static extern IntPtr obronex_create();
        /// native idempotent
        /// sdk: library instance handle
        /// throws: invalid_argument, runtime_error
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool obronex_load_snapshot(IntPtr sdk, [MarshalAs(UnmanagedType.LPWStr)] string filename,
            out IntPtr snapshot_out);
        /// native idempotent
        /// sdk: library instance handle
        /// throws: invalid_argument
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool obronex_load_snapshot_memory(IntPtr sdk, IntPtr buf, UIntPtr length,
            out IntPtr snapshot_out);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// returns: last string error message encountered;null if none
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string obronex_get_last_error(IntPtr sdk);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void obronex_destroy(IntPtr sdk);
        //  * sdk - library instance handle
        // * snapshot - Snapshot instance handle
        // * buf - buffer the size of max_size to write the snapshot data to
        // * max_size - the max size of the buffer provided
        // * returns the actual size of the nlz file written, only if it is < max_size.
        //   The file will not be written if the size is greater than max_sixe.
        //   If the returned value if 0 then an error occurred
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// buf: buffer the size of max_size to write the snapshot data to
        /// max_size: 	the max size of the buffer provided
        /// returns: the actual size of the nlz file written, only if it is &lt; max_size .
        /// The file will not be written if the size is greater than max_sixe .
        /// If the returned value if 0 then an error occurred
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_save_to_memory(IntPtr sdk, IntPtr snapshot, IntPtr buf, UIntPtr max_size);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: the maximum possible size of an NLZ snapshot generated from this snapshot object
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_nlz_size_upper_bound(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: name of mode as a string
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_camera_mode(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: threshold in decibels (dB)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_threshold_db(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: calibration in decibels (dB)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_calibration_db(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: distance in meters.
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_distance_m(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_distance_m(IntPtr sdk, IntPtr snapshot, float distance_m);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: distance in feet.
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_distance_ft(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_distance_ft(IntPtr sdk, IntPtr snapshot, float distance_ft);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: snapshot creation time
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern Int64 nl_snapshot_created_unixtime(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: offset to UTC, in minutes
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_created_offset_min(IntPtr sdk, IntPtr snapshot);
        /// native idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: snapshot label
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_label(IntPtr sdk, IntPtr snapshot);
        /// native idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: currency of the snapshot
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_currency(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: dynamic range of the acoustic image
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_get_dynamic_range(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_dynamic_range(IntPtr sdk, IntPtr snapshot, float dynamic_range);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: threshold in dB for the provided dynamic range and time
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_dynamic_range_to_db(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us,
            float dynamic_range);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: number of user inputs(key-value pairs)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_num_user_inputs(IntPtr sdk, IntPtr snapshot);
        /// native idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: key of user input at provided index
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_user_input_name(IntPtr sdk, IntPtr snapshot, UInt64 index);
        /// native idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: value of user input key at provided index
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_user_input_value(IntPtr sdk, IntPtr snapshot, UInt64 index);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_update_user_input(IntPtr sdk, IntPtr snapshot,
            [MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPWStr)] string value);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_delete_user_input(IntPtr sdk, IntPtr snapshot,
            [MarshalAs(UnmanagedType.LPWStr)] string name);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: Number of vendor blobs contained in this snapshot
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_num_vendor_blobs(IntPtr sdk, IntPtr snapshot);
        /// native idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// index: Index of the vendor blob key
        /// returns: Returns the vendor blob key in the provided snapshot at the provided index, null if none exists
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_vendor_blob_key(IntPtr sdk, IntPtr snapshot, UInt64 index);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// key: Key of vendor blob
        /// size_out: Size of the vendor blob with the provided key, 0 if blob does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_vendor_blob_size(IntPtr sdk, IntPtr snapshot,
            [MarshalAs(UnmanagedType.LPWStr)] string key, out UIntPtr size_out);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// key: Vendor blob key
        /// buffer: Buffer the size of the vendor blob obtained from the provided key
        /// returns: true if successful in reading the vendor blob
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_vendor_blob_read(IntPtr sdk, IntPtr snapshot,
            [MarshalAs(UnmanagedType.LPWStr)] string key, IntPtr buffer);
        /// native
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// key: Vendor blob key
        /// size: Size of the vendor blob data, 0 will delete the blob
        /// buffer: Vendor blob data buffer
        /// returns: true if vendor blob is written successfully
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_vendor_blob_write(IntPtr sdk, IntPtr snapshot,
            [MarshalAs(UnmanagedType.LPWStr)] string key, UIntPtr size, IntPtr buffer);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// key: Vendor blob key
        /// returns: true if vendor blob with provided key exists
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_delete_vendor_blob(IntPtr sdk, IntPtr snapshot,
            [MarshalAs(UnmanagedType.LPWStr)] string key);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: comments string or null if comments have not been set
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_get_comments(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// new_comments: comments to store in the snapshot
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_comments(IntPtr sdk, IntPtr snapshot,
            [MarshalAs(UnmanagedType.LPWStr)] string new_comments);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: device serial number or null if unknown
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_serial_number(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: device label embeded in 'vendor_blob.5iRbBnHSmqg7rKi59LPoKf' in the snapshot, or null
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_device_label(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: camera software version embeded in 'vendor_blob.5iRbBnHSmqg7rKi59LPoKf' in the snapshot, or null
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_camera_software_version(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: The duration of the snapshot in microseconds
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_duration_us(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: Duration of the video in microseconds, 0 if video does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_video_duration_us(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: Frames per second of the video, -1 if unknown
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_video_fps(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: camera type of snapshot
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_camera_type(IntPtr sdk, IntPtr snapshot);
        /// deprecated: VirtualMeter is now obsolete. Use nl_snapshot_set_gas_type instead.
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_heatmap_colormode(IntPtr sdk, IntPtr snapshot, int mode);
        /// deprecated: VirtualMeter is now obsolete. Use nl_snapshot_set_gas_type instead.
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: Whether the heatmap can be displayed both as a cost heatmap and as a leak heatmap for audio intensity
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_is_heatmap_multimode(IntPtr sdk, IntPtr snapshot);
        /// deprecated: VirtualMeter is now obsolete. Use nl_snapshot_set_gas_type instead.
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snaphot: Snapshot instance handle
        /// Sets whether the heatmap can be displayed both as a cost heatmap and as a leak heatmap for audio intensity
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_heatmap_multimode(IntPtr sdk, IntPtr snasphot, bool is_multimode);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: Sample rate of the auralized audio signal in Hz
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_auralized_audio_sample_rate(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: Size of the buffer to hold int16_t samples of the auralized audio
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_auralized_audio_size(IntPtr sdk, IntPtr snapshot, UInt64 start_us,
            UInt64 end_us);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// start_us: Selects the start of the auralized signal
        /// end_us: Selects the end of the auralized signal
        /// buffer: Audio buffer to be filled with 16-bit mono PCM data samples
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_auralized_audio(IntPtr sdk, IntPtr snapshot, UInt64 start_us,
            UInt64 end_us, IntPtr buffer);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: The size of the buffer storing video frame data, 0 if video does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_video_frame_data_size_rgb8(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: The size of the buffer storing video frame data, 0 if video does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_video_frame_data_size_rgbx8(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// width_out: The width(number of pixels) of the video frame data, 0 if video does not exist
        /// height_out: The height(number of pixels) of the video frame data, 0 if video does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_video_frame_data_dimensions(IntPtr sdk, IntPtr snapshot,
            out UInt32 width_out, out UInt32 height_out);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// frame_time_us: Frame time
        /// buffer: Data buffer
        /// row_size: The size of the row in the data buffer
        /// returns: True if successful, otherwise false (for example if the video does not exist)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_video_frame_data_rgb8(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// frame_time_us: Frame time
        /// buffer: Data buffer
        /// row_size: The size of the row in the data buffer
        /// returns: True if successful, otherwise false (for example if the video does not exist)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_video_frame_data_rgbx8(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// frame_time_us: Frame time
        /// buffer: Data buffer
        /// row_size: The size of the row in the data buffer
        /// returns: True if successful, otherwise false (for example if the video does not exist)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_video_frame_data_without_zoom_rgb8(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// frame_time_us: Frame time
        /// buffer: Data buffer
        /// row_size: The size of the row in the data buffer
        /// returns: True if successful, otherwise false (for example if the video does not exist)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_video_frame_data_without_zoom_rgbx8(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: The scale factor between the video frame data and the snapshot resolution, 0.0 if video does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_get_video_frame_scale_factor(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: The size of the buffer storing acoustic image frame data, 0 if image does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_acoustic_image_frame_data_size(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// width_out: The width(number of pixels) of the acoustic image frame data, 0 if video does not exist
        /// height_out: The height(number of pixels) of the acoustic image frame data, 0 if video does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_acoustic_image_frame_data_dimensions(IntPtr sdk, IntPtr snapshot,
            out UInt32 width_out, out UInt32 height_out);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// frame_time_us: Frame time
        /// buffer: Data buffer
        /// row_size: The size of the row in the data buffer
        /// returns: True if successful, otherwise false (for example if the video does not exist)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_acoustic_image_frame_data(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// frame_time_us: Frame time
        /// buffer: Data buffer
        /// row_size: The size of the row in the data buffer
        /// returns: True if successful, otherwise false (for example if the video does not exist)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_acoustic_image_frame_data_without_zoom(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: The scale factor between the acoustic image frame data and the snapshot resolution, 0.0 if video does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_get_acoustic_frame_scale_factor(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: The size of the buffer storing blended image frame data, 0 if video and/or image does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_blended_image_frame_data_size_rgb8(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: The size of the buffer storing blended image frame data, 0 if video and/or image does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_blended_image_frame_data_size_rgbx8(IntPtr sdk, IntPtr snapshot);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// width_out: The width(number of pixels) of the blended image frame data, 0 if video and/or image does not exist
        /// height_out: The height(number of pixels) of the blended image frame data, 0 if video and/or image does not exist
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_blended_image_frame_data_dimensions(IntPtr sdk, IntPtr snapshot,
            out UInt32 width_out, out UInt32 height_out);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// frame_time_us: Frame time
        /// buffer: Data buffer
        /// row_size: The size of the row in the data buffer
        /// returns: True if successful, otherwise false (for example if the video does not exist)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_blended_image_frame_data_rgb8(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// frame_time_us: Frame time
        /// buffer: Data buffer
        /// row_size: The size of the row in the data buffer
        /// returns: True if successful, otherwise false (for example if the video does not exist)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_blended_image_frame_data_rgbx8(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// buffer: Data buffer of 32-bit unsigned integers representing RGBA values
        /// target_width: The width(number of pixels) of the cover image
        /// target_height: The height(number of pixels) of the cover image
        /// returns: True if successful, otherwise false (for example if the video does not exist)
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_cover_image_frame_data(IntPtr sdk, IntPtr snapshot, IntPtr buffer,
            UIntPtr target_width, UIntPtr target_height);
        /// native non-throwing idempotent
        /// sdk: library instance handle
        /// snapshot: Snapshot instance handle
        /// returns: The H264 encoded data, or null if no video data exists
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_video_data_h264(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The duration between sample data matrices.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_matrix_rate_us(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The size of the buffer used to store the sample data matrix.
        /// </summary>
        /// <returns>0 if no sample data exists in this snapshot</returns>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_matrix_data_size(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Get the row length and column height of the video frame data.
        /// All video frame data and image frame data are the same size.
        /// The width is in pixels.
        /// The height is in pixels.
        /// Sets width_out and height_out to 0 if video does not exist.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_matrix_data_dimensions(IntPtr sdk, IntPtr snapshot,
            out UInt32 width_out, out UInt32 height_out);
        /// <summary>
        /// Place the data of the sample data at the given time to the provided buffer.
        /// The sample data matrix contains audio I/Q time frequency analysis samples taken.
        /// at regular intervals from each microphone. For microphone arrays that support
        /// beamforming, these sample data are the signals of the individual microphones,
        /// not the beam-forming results. The instrument entry contains these time frequency
        /// analysis as instantaneous spectrum values in dB, the same values that the realtime
        /// app uses to compute images.
        /// </summary>
        /// <param name="frame_time_us">>Frame time</param>
        /// <param name="buffer">Data buffer</param>
        /// <returns>True if successful, otherwise false (for example if the video does not exist)</returns>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_matrix_data(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us,
            IntPtr buffer);
        /// <summary>
        /// Sampling rate of the audio data
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_audio_sampling_rate(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Size of the buffer needed to store the audio data
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_audio_data_size(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Raw audio data (spatial samples, a.k.a. matrix data) from the mic array.
        /// The size of the data can be obtained by calling nl_snapshot_audio_data_size.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_audio_data(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Number of microseconds at which the peak SPL value was found
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_max_spl_rate_us(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Get the peak sound pressure level (SPL) value at the given time rounded down.
        /// </summary>
        /// <param name="frame_time_us">frame_time_us is specified in microseconds
        /// Note: To calculate the time of a frame in microseconds:
        /// interval = duration of the video in microseconds/number of video frames
        /// video frame time = video frame number * interval</param>
        /// <returns>the SPL peak value</returns>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_max_spl_value(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us);
        /// <summary>
        /// Calculates max noise location index
        /// Returns a value less than zero when max noise location is NOT available for current data
        /// </summary>
        /// <param name="frame_time_us">frame_time_us is specified in microseconds
        /// Note: To calculate the time of a frame in microseconds:
        /// interval = duration of the video in microseconds/number of video frames
        /// video frame time = video frame number * interval</param>
        /// <returns>Max noise location is index of the maximum value of the audio.
        /// Where:
        /// -------------
        /// |     0     |
        /// |-----------+
        /// | 1 | 2 | 3 |
        /// +-----------+</returns>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern Int64 nl_snapshot_max_spl_location_index(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us);
        /// <summary>
        /// Get the type of snapshot object
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_snapshot_type(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Whether the focused distance is equal to or above the threshold at time frame_time_us
        /// </summary>
        /// <param name="frame_time_us">frame_time_us</param>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_leak_detected(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us);
        /// <summary>
        /// Computes leakage size at given time (using the default (non-heavy gas) algorithm) in L/m (liters per minute)
        /// Returns calculated L/m value or -1.0f when there is no leak, or calculation is not possible at the given point (will be logged)
        /// </summary>
        /// <param name="frame_time_us">is specified in microseconds</param>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_size_lpmin(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us);
        /// <summary>
        /// Computes leakage size at given time (using the default (non-heavy gas) algorithm) in CFM (cubic feet per minute)
        /// Returns calculated CFM value or -1.0f when there is no leak, or calculation is not possible at the given point (will be logged)
        /// </summary>
        /// <param name="frame_time_us">is specified in microseconds</param>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_size_cfm(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us);
        /// <summary>
        /// Computes leakage size at given time (using the default (non-heavy gas) algorithm) in KGA (kilograms per hour adjusted)
        /// Returns calculated KGA value or -1.0f when there is no leak, or calculation is not possible at the given point (will be logged)
        /// </summary>
        /// <param name="frame_time_us">is specified in microseconds</param>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_size_kga(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us);
        /// <summary>
        /// Computes leakage size at given time (using the default (non-heavy gas) algorithm) in GS/C (grams per second at 0C, 1 atm, calculated per ideal gas law)
        /// Returns calculated GS/C value or -1.0f when there is no leak, or calculation is not possible at the given point (will be logged)
        /// </summary>
        /// <param name="frame_time_us">is specified in microseconds</param>
        /// <param name="gas_temp_celsius">is the gas temperature in celsius</param>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_size_gs_c(IntPtr sdk, IntPtr snapshot, float gas_temp_celsius,
            UInt64 frame_time_us);
        /// <summary>
        /// Computes leakage size at given time (using the default (non-heavy gas) algorithm) in GS/F (grams per second at 0C, 1 atm, calculated per ideal gas law)
        /// Returns calculated GS/F value or -1.0f when there is no leak, or calculation is not possible at the given point (will be logged)
        /// </summary>
        /// <param name="frame_time_us">is specified in microseconds</param>
        /// <param name="gas_temp_fahrenheit">is the gas temperature in fahrenheit</param>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_size_gs_f(IntPtr sdk, IntPtr snapshot, float gas_temp_fahrenheit,
            UInt64 frame_time_us);
        /// <summary>
        /// Calculation of leak cost based on energy used (e.g. kWh)
        /// Returns cost value of the leak or -1.0f when there is no leak, or calculation is not possible at the given point (will be logged)
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_cost_energy(IntPtr sdk, IntPtr snapshot, float energy_cost,
            float specific_power, UInt64 frame_time_us, bool scale_by_utilization);
        /// <summary>
        /// Calculation of leak cost based on volume of gas (e.g. m3)
        /// Returns cost value of the leak or -1.0f when there is no leak, or calculation is not possible at the given point (will be logged)
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_cost_volume(IntPtr sdk, IntPtr snapshot, float volume_cost,
            UInt64 frame_time_us, bool scale_by_utilization);
        /// <summary>
        /// Calculation of leak cost based on mass of gas (e.g. grams, or kg)
        /// Returns cost value of the leak or -1.0f when there is no leak, or calculation is not possible at the given point (will be logged)
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_gas_leak_cost_mass(IntPtr sdk, IntPtr snapshot, int gas_type,
            float gas_cost_per_kg, UInt64 frame_time_us, bool scale_by_utilization);
        /// <summary>
        /// Calculation of leak cost based on volume of gas (e.g. m3)
        /// Returns cost value of the leak or -1.0f when there is no leak, or calculation is not possible at the given point (will be logged)
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_gas_leak_cost_volume(IntPtr sdk, IntPtr snapshot, int gas_type,
            float gas_cost_per_m3, UInt64 frame_time_us, bool scale_by_utilization);
        /// <summary>
        /// Every import here uses the default calling convention, which on 32-bit Windows is
        /// stdcall, so the exports of OBRONEX32.dll have to match it. The int returned is the same
        /// gas_type code that nl_snapshot_set_gas_type, nl_snapshot_gas_leak_cost_mass and
        /// nl_snapshot_gas_leak_cost_volume take.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_get_gas_type(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The deprecated heatmap calls above point callers here instead. It takes the int code
        /// that nl_snapshot_get_gas_type returns, so a value read from one snapshot can be written
        /// to another as it is.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_gas_type(IntPtr sdk, IntPtr snapshot, int gas_type);
        /// <summary>
        /// A BStr return means the native side hands over a BSTR. The marshaler copies it into a
        /// managed string and then frees the BSTR itself, so no caller releases it. A null BSTR
        /// arrives as a null string.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_get_allowed_gas_types(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// A bool return without MarshalAs is marshalled as a 4-byte Win32 BOOL, so any nonzero
        /// value reads as true. The latitude, longitude and dilution readers below have no separate
        /// absence signal, so this is the check to make before using them.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_has_location(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The dilution of precision comes back as a plain float with no unit. The R4 attribute
        /// only spells out the default for a float return.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_gps_dilution_of_precision(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Latitude crosses the boundary as a 32-bit float. Between 32 and 64 degrees the float
        /// step is 2^-18, about 3.8e-6 degrees or roughly 0.4 m, so positions are held no finer
        /// than that.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_latitude(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Longitude between 128 and 180 degrees has a float step of 2^-16. That is about 1.5e-5
        /// degrees, roughly 1.7 m at the equator, which is coarser than for latitude.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_longitude(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// A double latitude is narrowed to float on the way in, so reading it back gives the
        /// rounded value. Compare with a tolerance, not with equality.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_latitude(IntPtr sdk, IntPtr snapshot, float latitude);
        /// <summary>
        /// Longitude is narrowed the same way. Latitude and longitude are set by separate calls, so
        /// a read between the two sees one new and one old coordinate.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_longitude(IntPtr sdk, IntPtr snapshot, float longitude);
        /// <summary>
        /// This is stored as a float like the coordinates and is set independently of them.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_gps_dilution_of_precision(IntPtr sdk, IntPtr snapshot,
            float gps_dilution_of_precision);
        /// <summary>
        /// There is no return value, so whether a location existed beforehand can only be learned
        /// by calling nl_snapshot_has_location first.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_remove_gps_location(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The signature has no success flag or out parameter; the float is the whole result.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_crest_factor(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Like the crest factor, kurtosis comes back as a bare float with no separate success
        /// flag.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_kurtosis(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This pairs with nl_snapshot_severity_indication. That int has no reserved "absent" value
        /// in its signature, so this flag is what tells whether the int means anything.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_has_severity_indication(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Read this only after nl_snapshot_has_severity_indication returns true. I4 is the default
        /// for an int return and changes nothing.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int nl_snapshot_severity_indication(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The frame time is in microseconds, like every frame_time_us here. Using the note on
        /// nl_snapshot_max_spl_value: a 10 s video with 300 frames has an interval of 10,000,000 /
        /// 300 = 33,333 us, so frame 30 is at 30 * 33,333 = 999,990 us. The bool result is the only
        /// failure signal.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_set_mechanical_analysis_position(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us);
        /// <summary>
        /// Each of the three utilization readers returns its own int. Nothing in these signatures
        /// ties hours, days and weeks to each other.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int nl_snapshot_utilization_hours(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This has the same shape as the hours reader: one int, with no success flag.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int nl_snapshot_utilization_days(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This has the same shape as the hours and days readers.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int nl_snapshot_utilization_weeks(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The managed signature does not reject negative ints. Any range check on hours has to
        /// happen before the call.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_utilization_hours(IntPtr sdk, IntPtr snapshot, int hours);
        /// <summary>
        /// As with hours, a negative day count passes through unchecked unless the caller checks
        /// it.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_utilization_days(IntPtr sdk, IntPtr snapshot, int days);
        /// <summary>
        /// As with hours and days, the int is passed through as given.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_utilization_weeks(IntPtr sdk, IntPtr snapshot, int weeks);
        /// <summary>
        /// frame_time_us is in microseconds, as in nl_snapshot_set_mechanical_analysis_position.
        /// The bool result is the only sign of failure.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_pd_analysis_update_audio(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us);
        /// <returns>Number of data points in the recorded pattern</returns>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_get_pattern_data_point_count(IntPtr sdk, IntPtr snapshot);
        /// <returns>Points in the 'x' axis of the pattern</returns>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_get_pattern_data_points_x(IntPtr sdk, IntPtr snapshot);
        /// <returns>Points in the 'y' axis of the pattern</returns>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_get_pattern_data_points_y(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Voltage is in kilovolts, so an 11 kV line reads as 11.0f, not 11000.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_get_voltage_kv(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The BStr is copied and then freed by the marshaler. A null BSTR becomes a null string,
        /// so guard before comparing it.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_get_cost_mode(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This matches by name the energy_cost argument of nl_snapshot_leak_cost_energy, which
        /// takes its cost as a parameter.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_get_energy_cost(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This matches by name the volume_cost argument of nl_snapshot_leak_cost_volume, which
        /// takes its cost as a parameter.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_get_volume_cost(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Compare this with gas_cost_per_kg, which nl_snapshot_gas_leak_cost_mass takes as a
        /// parameter.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_get_mass_cost(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This has its own getter and setter. nl_snapshot_leak_cost_energy takes specific_power as
        /// a separate argument.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_get_specific_power(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This is the counterpart of nl_snapshot_get_specific_power; sp is the only name the
        /// signature gives.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_specific_power(IntPtr sdk, IntPtr snapshot, float sp);
        /// <summary>
        /// This takes kilovolts, matching nl_snapshot_get_voltage_kv, so a value read there can be
        /// written back without scaling.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_voltage_kv(IntPtr sdk, IntPtr snapshot, float voltage_kv);
        /// <summary>
        /// The BStr is copied and freed by the marshaler; a null BSTR becomes null.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_get_location(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This string has no MarshalAs, but CharSet.Unicode makes it a null-terminated UTF-16
        /// pointer, the same as the explicit LPWStr parameters. The native side sees that buffer
        /// only during the call, and an embedded '\0' cuts the text short there.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_location(IntPtr sdk, IntPtr snapshot, string location);
        /// <summary>
        /// This is the count for nl_snapshot_available_location and
        /// nl_snapshot_available_location_num_children. Valid indexes run from 0 to count - 1, and
        /// a count of 0 leaves no valid index. It is a UInt64 even in this 32-bit build, so a cast
        /// to int for a loop should be checked.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_available_locations_count(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The index has to lie within the range given by nl_snapshot_available_locations_count.
        /// The BStr result is copied and freed by the marshaler.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_available_location(IntPtr sdk, IntPtr snapshot, UInt64 index);
        /// <summary>
        /// This takes the same index as nl_snapshot_available_location, from the same count.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_available_location_num_children(IntPtr sdk, IntPtr snapshot,
            UInt64 index);
        /// <summary>
        /// This is the upper bound for the index passed to the classification name and confidence
        /// calls. Use the same index for both to describe one classification.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_pd_get_classification_count(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// Name and confidence come from separate calls, so both must use one index.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_pd_get_classification_name(IntPtr sdk, IntPtr snapshot, UInt64 index);
        /// <summary>
        /// The signature does not state the confidence scale.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_pd_get_classification_confidence(IntPtr sdk, IntPtr snapshot,
            UInt64 index);
        /// <summary>
        /// The bool result says whether severity_min_out was filled, so read the out value only
        /// after a true result. A float out is blittable and is written straight into the caller's
        /// variable.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_pd_get_severity_min_pr(IntPtr sdk, IntPtr snapshot,
            out float severity_min_out);
        /// <summary>
        /// This follows the same pattern as the min reader. Check both results before using the two
        /// values as a range.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_pd_get_severity_max_pr(IntPtr sdk, IntPtr snapshot,
            out float severity_max_out);
        /// <summary>
        /// The BStr is copied and freed by the marshaler; a null BSTR becomes null.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_pd_get_description(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The marshaling is the same as the description reader: copied, freed, and null passed
        /// through as null.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string nl_snapshot_pd_get_recommendation(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This is the element count for nl_snapshot_spectrum_data and the bound for
        /// nl_snapshot_spectrum_frequency_for_index. Check the UInt64 before turning it into the
        /// int length that Marshal.Copy takes. For example, 3,000,000,000 exceeds int.MaxValue,
        /// which is 2,147,483,647.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_spectrum_length(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This is a raw pointer that the marshaler neither copies nor frees. Its element type is
        /// not stated here, so reading it means choosing the type and taking the length from
        /// nl_snapshot_spectrum_length.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_spectrum_data(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The index runs from 0 to nl_snapshot_spectrum_length - 1.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_spectrum_frequency_for_index(IntPtr sdk, IntPtr snapshot, UInt64 index);
        /// <summary>
        /// This is the column count. Columns map to time through
        /// nl_snapshot_spectrogram_time_for_column.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_spectrogram_width(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This is the row count. Rows map to frequency through
        /// nl_snapshot_spectrogram_frequency_for_row.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_spectrogram_height(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The size is reported separately from width and height, and the signature does not say
        /// whether it counts elements or bytes. Compare it with width * height before relying on
        /// either; for example, 512 * 200 = 102,400.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_spectrogram_size(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The same raw-pointer rules apply as for nl_snapshot_spectrum_data. The signature does
        /// not state whether the data is laid out row by row or column by column.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_spectrogram_data(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The row runs from 0 to nl_snapshot_spectrogram_height - 1.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_spectrogram_frequency_for_row(IntPtr sdk, IntPtr snapshot,
            UInt64 row);
        /// <summary>
        /// The column runs from 0 to nl_snapshot_spectrogram_width - 1. The name gives no time
        /// unit, unlike the _s suffix on the autocorrelation and cepstrum time calls.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_spectrogram_time_for_column(IntPtr sdk, IntPtr snapshot,
            UInt64 column);
        /// <summary>
        /// This is the element count for nl_snapshot_autocorr_data and the index bound for
        /// nl_snapshot_autocorr_time_for_index_s. A UInt64 count needs a checked cast to int.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_autocorr_length(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This is a raw pointer that is not copied or freed by the marshaler. Its length comes
        /// from nl_snapshot_autocorr_length.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_autocorr_data(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The result is in seconds, per the _s suffix, while frame times elsewhere are in
        /// microseconds. For example, 0.25 s corresponds to 250,000 us.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_autocorr_time_for_index_s(IntPtr sdk, IntPtr snapshot, UInt64 index);
        /// <summary>
        /// This is the element count for nl_snapshot_cepstrum_data and the index bound for
        /// nl_snapshot_cepstrum_time_for_index_s.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_cepstrum_length(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// This is a raw pointer that is not copied or freed by the marshaler. Its length comes
        /// from nl_snapshot_cepstrum_length.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_cepstrum_data(IntPtr sdk, IntPtr snapshot);
        /// <summary>
        /// The result is in seconds, like the autocorrelation time: 0.002 s is 2,000 us.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.R4)]
        public static extern float nl_snapshot_cepstrum_time_for_index_s(IntPtr sdk, IntPtr snapshot, UInt64 index);
        /// <summary>
        /// This takes the sdk handle as well as the snapshot, so the sdk handle has to stay
        /// available until every snapshot from it is destroyed. After this call the snapshot handle
        /// must not be passed to any other nl_snapshot_ call.
        /// </summary>
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_destroy(IntPtr sdk, IntPtr snapshot);
        /// native
        /// sdk: library instance handle
        /// returns: remote control session instance handle
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_remote_control_session_start(IntPtr sdk);
        /// native idempotent
        /// sdk: library instance handle
        /// session: remote control session instance handle
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_remote_control_session_take_snapshot(IntPtr sdk, IntPtr session);
        /// native idempotent
        /// sdk: library instance handle
        /// session: remote control session instance handle
        /// returns: number of snapshots successfully downloaded
        /// throws: runtime_error
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_remote_control_session_download_snapshots(IntPtr sdk, IntPtr session);
        /// native idempotent
        /// sdk: library instance handle
        /// session: remote control session instance handle
        /// index: index of snapshot to retrieve
        /// returns: snapshot at index
        /// throws: invalid_argument
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_remote_control_session_get_downloaded_snapshot(IntPtr sdk, IntPtr session,
            int index);
        /// native idempotent
        /// sdk: library instance handle
        /// session: remote control session instance handle
        [DllImport("OBRONEX32.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_remote_control_session_destroy(IntPtr sdk, IntPtr session);
    }
}
