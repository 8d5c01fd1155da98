/*
 * Routes every native call to either NLSDKFFI64 or NLSDKFFI32, checking Environment.Is64BitProcess
 * on each call, and passes arguments, out parameters and results through unchanged. A process
 * cannot change bitness while it runs, so all calls in one process reach the same class. As a
 * result, a handle from obronex_create, obronex_load_snapshot or nl_remote_control_session_start
 * is only ever handed back to the class that produced it. Every method except obronex_create takes
 * the sdk handle first, and most also take a snapshot or session handle. No method here checks a
 * handle, range or result. Adding a method means giving both classes one with the same signature,
 * or the calls here fail to build.
 */
using System;

namespace OBRONEX
{
    /// <summary>
    /// P/Invoke wrapper that dispatches to NLSDKFFI32.cs or NLSDKFFI64.cs for platform support.
    /// </summary>
    static class NLSDKFFI
    {
        /// <summary>
        /// Needs no arguments and returns the sdk handle that every other method here expects
        /// first; this class keeps no copy of it. For example, an AnyCPU build run with Prefer
        /// 32-bit set sees Is64BitProcess as false, so this and every later call land in
        /// NLSDKFFI32.
        /// </summary>
        public static IntPtr obronex_create()
        { return Environment.Is64BitProcess ? NLSDKFFI64.obronex_create() : NLSDKFFI32.obronex_create(); }
        /// <summary>
        /// The snapshot handle arrives through snapshot_out, which C# guarantees is assigned by
        /// whichever branch runs, unless the forwarded call throws. The bool comes back untouched.
        /// </summary>
        public static bool obronex_load_snapshot(IntPtr sdk, string filename, out IntPtr snapshot_out)
        { return Environment.Is64BitProcess ? NLSDKFFI64.obronex_load_snapshot(sdk, filename, out snapshot_out) : NLSDKFFI32.obronex_load_snapshot(sdk, filename, out snapshot_out); }
        /// <summary>
        /// length is a UIntPtr, so its width follows the process: in a 32-bit process it holds at
        /// most 4294967295, and building one from a larger ulong throws OverflowException before
        /// this method is reached. buf is only forwarded; nothing here pins, copies or measures it.
        /// </summary>
        public static bool obronex_load_snapshot_memory(IntPtr sdk, IntPtr buf, UIntPtr length, out IntPtr snapshot_out)
        { return Environment.Is64BitProcess ? NLSDKFFI64.obronex_load_snapshot_memory(sdk, buf, length, out snapshot_out) : NLSDKFFI32.obronex_load_snapshot_memory(sdk, buf, length, out snapshot_out); }
        /// <summary>
        /// Takes only the sdk handle, so it is read through the same handle the bool-returning
        /// methods here were called with; this class stores no error text of its own.
        /// </summary>
        public static string obronex_get_last_error(IntPtr sdk)
        { return Environment.Is64BitProcess ? NLSDKFFI64.obronex_get_last_error(sdk) : NLSDKFFI32.obronex_get_last_error(sdk); }
        /// <summary>
        /// Returns nothing, so this layer gives no signal that the release worked, and the caller's
        /// copy of the handle is not cleared here.
        /// </summary>
        public static void obronex_destroy(IntPtr sdk)
        { if (Environment.Is64BitProcess) NLSDKFFI64.obronex_destroy(sdk); else NLSDKFFI32.obronex_destroy(sdk); }
        /// <summary>
        /// buf and max_size are forwarded as given. max_size is a UIntPtr and so limited to 32 bits
        /// in a 32-bit process, while the UInt64 result is not limited that way.
        /// </summary>
        public static UInt64 nl_snapshot_save_to_memory(IntPtr sdk, IntPtr snapshot, IntPtr buf, UIntPtr max_size)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_save_to_memory(sdk, snapshot, buf, max_size) : NLSDKFFI32.nl_snapshot_save_to_memory(sdk, snapshot, buf, max_size); }
        /// <summary>
        /// Returns a UInt64 on both bitnesses. In a 32-bit process, a value above 4294967295 cannot
        /// become the UIntPtr max_size that nl_snapshot_save_to_memory takes.
        /// </summary>
        public static UInt64 nl_snapshot_nlz_size_upper_bound(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_nlz_size_upper_bound(sdk, snapshot) : NLSDKFFI32.nl_snapshot_nlz_size_upper_bound(sdk, snapshot); }
        /// <summary>
        /// Forwards the string result unchanged; no conversion or null check of it happens here.
        /// </summary>
        public static string nl_snapshot_camera_mode(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_camera_mode(sdk, snapshot) : NLSDKFFI32.nl_snapshot_camera_mode(sdk, snapshot); }
        /// <summary>
        /// Forwards the float unchanged; no unit conversion or clamping is applied at this layer.
        /// </summary>
        public static float nl_snapshot_threshold_db(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_threshold_db(sdk, snapshot) : NLSDKFFI32.nl_snapshot_threshold_db(sdk, snapshot); }
        /// <summary>
        /// Like nl_snapshot_threshold_db, a plain getter that adds nothing to the forwarded value.
        /// </summary>
        public static float nl_snapshot_calibration_db(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_calibration_db(sdk, snapshot) : NLSDKFFI32.nl_snapshot_calibration_db(sdk, snapshot); }
        /// <summary>
        /// Read side of nl_snapshot_set_distance_m; within one process both go to the same class.
        /// </summary>
        public static float nl_snapshot_distance_m(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_distance_m(sdk, snapshot) : NLSDKFFI32.nl_snapshot_distance_m(sdk, snapshot); }
        /// <summary>
        /// No return value, so a distance the forwarded code does not accept is not reported
        /// through this method.
        /// </summary>
        public static void nl_snapshot_set_distance_m(IntPtr sdk, IntPtr snapshot, float distance_m)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_distance_m(sdk, snapshot, distance_m); else NLSDKFFI32.nl_snapshot_set_distance_m(sdk, snapshot, distance_m); }
        /// <summary>
        /// Returns the value as the forwarded class gives it; no conversion from the meter getter
        /// happens in this class.
        /// </summary>
        public static float nl_snapshot_distance_ft(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_distance_ft(sdk, snapshot) : NLSDKFFI32.nl_snapshot_distance_ft(sdk, snapshot); }
        /// <summary>
        /// Counterpart of nl_snapshot_set_distance_m for feet; this layer converts nothing between
        /// the two.
        /// </summary>
        public static void nl_snapshot_set_distance_ft(IntPtr sdk, IntPtr snapshot, float distance_ft)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_distance_ft(sdk, snapshot, distance_ft); else NLSDKFFI32.nl_snapshot_set_distance_ft(sdk, snapshot, distance_ft); }
        /// <summary>
        /// The result is a 64-bit long on both bitnesses, so nothing is narrowed on the way
        /// through.
        /// </summary>
        public static long nl_snapshot_created_unixtime(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_created_unixtime(sdk, snapshot) : NLSDKFFI32.nl_snapshot_created_unixtime(sdk, snapshot); }
        /// <summary>
        /// Returned separately from nl_snapshot_created_unixtime; this wrapper does not combine the
        /// two into a DateTime or DateTimeOffset.
        /// </summary>
        public static int nl_snapshot_created_offset_min(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_created_offset_min(sdk, snapshot) : NLSDKFFI32.nl_snapshot_created_offset_min(sdk, snapshot); }
        /// <summary>
        /// Plain string getter; any null or empty result is passed back as it is.
        /// </summary>
        public static string nl_snapshot_label(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_label(sdk, snapshot) : NLSDKFFI32.nl_snapshot_label(sdk, snapshot); }
        /// <summary>
        /// Plain string getter, forwarded with no parsing.
        /// </summary>
        public static string nl_snapshot_currency(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_currency(sdk, snapshot) : NLSDKFFI32.nl_snapshot_currency(sdk, snapshot); }
        /// <summary>
        /// Read side of nl_snapshot_set_dynamic_range.
        /// </summary>
        public static float nl_snapshot_get_dynamic_range(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_dynamic_range(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_dynamic_range(sdk, snapshot); }
        /// <summary>
        /// Void, and nothing clamps dynamic_range first, so a value the forwarded code rejects
        /// produces no error here.
        /// </summary>
        public static void nl_snapshot_set_dynamic_range(IntPtr sdk, IntPtr snapshot, float dynamic_range)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_dynamic_range(sdk, snapshot, dynamic_range); else NLSDKFFI32.nl_snapshot_set_dynamic_range(sdk, snapshot, dynamic_range); }
        /// <summary>
        /// Takes both a frame_time_us and a dynamic_range. The conversion can therefore be asked
        /// about a value other than the one stored by nl_snapshot_set_dynamic_range. All four
        /// arguments pass through unchanged.
        /// </summary>
        public static float nl_snapshot_dynamic_range_to_db(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, float dynamic_range)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_dynamic_range_to_db(sdk, snapshot, frame_time_us, dynamic_range) : NLSDKFFI32.nl_snapshot_dynamic_range_to_db(sdk, snapshot, frame_time_us, dynamic_range); }
        /// <summary>
        /// Gives the bound for the UInt64 index taken by nl_snapshot_user_input_name and
        /// nl_snapshot_user_input_value. Nothing here compares that index with it.
        /// </summary>
        public static UInt64 nl_snapshot_num_user_inputs(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_num_user_inputs(sdk, snapshot) : NLSDKFFI32.nl_snapshot_num_user_inputs(sdk, snapshot); }
        /// <summary>
        /// index is forwarded without any comparison against nl_snapshot_num_user_inputs.
        /// </summary>
        public static string nl_snapshot_user_input_name(IntPtr sdk, IntPtr snapshot, UInt64 index)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_user_input_name(sdk, snapshot, index) : NLSDKFFI32.nl_snapshot_user_input_name(sdk, snapshot, index); }
        /// <summary>
        /// Uses the same UInt64 index type as nl_snapshot_user_input_name and is likewise unchecked
        /// here.
        /// </summary>
        public static string nl_snapshot_user_input_value(IntPtr sdk, IntPtr snapshot, UInt64 index)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_user_input_value(sdk, snapshot, index) : NLSDKFFI32.nl_snapshot_user_input_value(sdk, snapshot, index); }
        /// <summary>
        /// Entries are addressed here by name rather than by index. Nothing is returned, so this
        /// call does not tell the caller whether an entry was added or replaced.
        /// </summary>
        public static void nl_snapshot_update_user_input(IntPtr sdk, IntPtr snapshot, string name, string value)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_update_user_input(sdk, snapshot, name, value); else NLSDKFFI32.nl_snapshot_update_user_input(sdk, snapshot, name, value); }
        /// <summary>
        /// Removal by name. It is void, so a name with no entry produces no signal from this layer.
        /// </summary>
        public static void nl_snapshot_delete_user_input(IntPtr sdk, IntPtr snapshot, string name)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_delete_user_input(sdk, snapshot, name); else NLSDKFFI32.nl_snapshot_delete_user_input(sdk, snapshot, name); }
        /// <summary>
        /// Gives the bound for the UInt64 index of nl_snapshot_vendor_blob_key; nothing here
        /// enforces it.
        /// </summary>
        public static UInt64 nl_snapshot_num_vendor_blobs(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_num_vendor_blobs(sdk, snapshot) : NLSDKFFI32.nl_snapshot_num_vendor_blobs(sdk, snapshot); }
        /// <summary>
        /// Blobs are listed by index, but they are sized, read, written and deleted by the string
        /// key this returns.
        /// </summary>
        public static string nl_snapshot_vendor_blob_key(IntPtr sdk, IntPtr snapshot, UInt64 index)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_vendor_blob_key(sdk, snapshot, index) : NLSDKFFI32.nl_snapshot_vendor_blob_key(sdk, snapshot, index); }
        /// <summary>
        /// size_out is a UIntPtr, so its range follows the process bitness. It is assigned by
        /// whichever branch runs, and the bool is forwarded as is.
        /// </summary>
        public static bool nl_snapshot_vendor_blob_size(IntPtr sdk, IntPtr snapshot, string key, out UIntPtr size_out)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_vendor_blob_size(sdk, snapshot, key, out size_out) : NLSDKFFI32.nl_snapshot_vendor_blob_size(sdk, snapshot, key, out size_out); }
        /// <summary>
        /// Takes no length argument, so nothing in this call tells the forwarded code how large
        /// buffer is. The only blob size method in this class is nl_snapshot_vendor_blob_size.
        /// </summary>
        public static bool nl_snapshot_vendor_blob_read(IntPtr sdk, IntPtr snapshot, string key, IntPtr buffer)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_vendor_blob_read(sdk, snapshot, key, buffer) : NLSDKFFI32.nl_snapshot_vendor_blob_read(sdk, snapshot, key, buffer); }
        /// <summary>
        /// Unlike nl_snapshot_vendor_blob_read, this takes an explicit UIntPtr size, placed before
        /// buffer in the argument list.
        /// </summary>
        public static bool nl_snapshot_vendor_blob_write(IntPtr sdk, IntPtr snapshot, string key, UIntPtr size, IntPtr buffer)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_vendor_blob_write(sdk, snapshot, key, size, buffer) : NLSDKFFI32.nl_snapshot_vendor_blob_write(sdk, snapshot, key, size, buffer); }
        /// <summary>
        /// Unlike the void delete for user inputs, this returns a bool, forwarded unchanged.
        /// </summary>
        public static bool nl_snapshot_delete_vendor_blob(IntPtr sdk, IntPtr snapshot, string key)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_delete_vendor_blob(sdk, snapshot, key) : NLSDKFFI32.nl_snapshot_delete_vendor_blob(sdk, snapshot, key); }
        /// <summary>
        /// Read side of nl_snapshot_set_comments.
        /// </summary>
        public static string nl_snapshot_get_comments(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_comments(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_comments(sdk, snapshot); }
        /// <summary>
        /// Takes one whole string; this class offers no partial edit of the comments.
        /// </summary>
        public static void nl_snapshot_set_comments(IntPtr sdk, IntPtr snapshot, string new_comments)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_comments(sdk, snapshot, new_comments); else NLSDKFFI32.nl_snapshot_set_comments(sdk, snapshot, new_comments); }
        /// <summary>
        /// Read-only string getter; this class exposes no setter for it.
        /// </summary>
        public static string nl_snapshot_serial_number(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_serial_number(sdk, snapshot) : NLSDKFFI32.nl_snapshot_serial_number(sdk, snapshot); }
        /// <summary>
        /// Read-only here as well; no matching setter is exposed.
        /// </summary>
        public static string nl_snapshot_device_label(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_device_label(sdk, snapshot) : NLSDKFFI32.nl_snapshot_device_label(sdk, snapshot); }
        /// <summary>
        /// Read-only string, passed through without parsing.
        /// </summary>
        public static string nl_snapshot_camera_software_version(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_camera_software_version(sdk, snapshot) : NLSDKFFI32.nl_snapshot_camera_software_version(sdk, snapshot); }
        /// <summary>
        /// A separate call from nl_snapshot_video_duration_us; this class derives neither value
        /// from the other.
        /// </summary>
        public static UInt64 nl_snapshot_duration_us(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_duration_us(sdk, snapshot) : NLSDKFFI32.nl_snapshot_duration_us(sdk, snapshot); }
        /// <summary>
        /// UInt64 result with no conversion to TimeSpan at this layer.
        /// </summary>
        public static UInt64 nl_snapshot_video_duration_us(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_video_duration_us(sdk, snapshot) : NLSDKFFI32.nl_snapshot_video_duration_us(sdk, snapshot); }
        /// <summary>
        /// The int result is forwarded with no check for zero, which matters to any caller that
        /// divides by it.
        /// </summary>
        public static int nl_snapshot_video_fps(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_video_fps(sdk, snapshot) : NLSDKFFI32.nl_snapshot_video_fps(sdk, snapshot); }
        /// <summary>
        /// Returned as a raw int; this class defines no enum for its values.
        /// </summary>
        public static int nl_snapshot_camera_type(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_camera_type(sdk, snapshot) : NLSDKFFI32.nl_snapshot_camera_type(sdk, snapshot); }
        /// <summary>
        /// mode is a plain int; no enum or range check constrains it here.
        /// </summary>
        public static void nl_snapshot_set_heatmap_colormode(IntPtr sdk, IntPtr snapshot, int mode)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_heatmap_colormode(sdk, snapshot, mode); else NLSDKFFI32.nl_snapshot_set_heatmap_colormode(sdk, snapshot, mode); }
        /// <summary>
        /// Read side of nl_snapshot_set_heatmap_multimode.
        /// </summary>
        public static bool nl_snapshot_is_heatmap_multimode(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_is_heatmap_multimode(sdk, snapshot) : NLSDKFFI32.nl_snapshot_is_heatmap_multimode(sdk, snapshot); }
        /// <summary>
        /// Its second parameter is named snasphot, but it is forwarded in the same position as the
        /// snapshot handle in every other method.
        /// </summary>
        public static void nl_snapshot_set_heatmap_multimode(IntPtr sdk, IntPtr snasphot, bool is_multimode)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_heatmap_multimode(sdk, snasphot, is_multimode); else NLSDKFFI32.nl_snapshot_set_heatmap_multimode(sdk, snasphot, is_multimode); }
        /// <summary>
        /// Returns an int, whereas nl_snapshot_audio_sampling_rate returns a float.
        /// </summary>
        public static int nl_snapshot_auralized_audio_sample_rate(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_auralized_audio_sample_rate(sdk, snapshot) : NLSDKFFI32.nl_snapshot_auralized_audio_sample_rate(sdk, snapshot); }
        /// <summary>
        /// start_us and end_us are passed as given; nothing here checks that start_us is not
        /// greater than end_us.
        /// </summary>
        public static UInt64 nl_snapshot_auralized_audio_size(IntPtr sdk, IntPtr snapshot, UInt64 start_us, UInt64 end_us)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_auralized_audio_size(sdk, snapshot, start_us, end_us) : NLSDKFFI32.nl_snapshot_auralized_audio_size(sdk, snapshot, start_us, end_us); }
        /// <summary>
        /// Shares start_us and end_us with nl_snapshot_auralized_audio_size, the only size method
        /// for this data here. buffer gets no length argument in this call.
        /// </summary>
        public static bool nl_snapshot_place_auralized_audio(IntPtr sdk, IntPtr snapshot, UInt64 start_us, UInt64 end_us, IntPtr buffer)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_place_auralized_audio(sdk, snapshot, start_us, end_us, buffer) : NLSDKFFI32.nl_snapshot_place_auralized_audio(sdk, snapshot, start_us, end_us, buffer); }
        /// <summary>
        /// Size for the rgb8 form. The rgbx8 form has its own size method, so a buffer sized by one
        /// is not described by the other.
        /// </summary>
        public static UInt64 nl_snapshot_video_frame_data_size_rgb8(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_video_frame_data_size_rgb8(sdk, snapshot) : NLSDKFFI32.nl_snapshot_video_frame_data_size_rgb8(sdk, snapshot); }
        /// <summary>
        /// Separate from the rgb8 size. The matching place method is
        /// nl_snapshot_place_video_frame_data_rgbx8.
        /// </summary>
        public static UInt64 nl_snapshot_video_frame_data_size_rgbx8(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_video_frame_data_size_rgbx8(sdk, snapshot) : NLSDKFFI32.nl_snapshot_video_frame_data_size_rgbx8(sdk, snapshot); }
        /// <summary>
        /// Both dimensions come back through out parameters, which are assigned once the forwarded
        /// call returns normally.
        /// </summary>
        public static void nl_snapshot_video_frame_data_dimensions(IntPtr sdk, IntPtr snapshot, out uint width_out, out uint height_out)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_video_frame_data_dimensions(sdk, snapshot, out width_out, out height_out); else NLSDKFFI32.nl_snapshot_video_frame_data_dimensions(sdk, snapshot, out width_out, out height_out); }
        /// <summary>
        /// row_size is a UIntPtr, so it is limited to 32 bits in a 32-bit process. It and buffer
        /// are forwarded with no check against the size or dimension methods.
        /// </summary>
        public static bool nl_snapshot_place_video_frame_data_rgb8(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_place_video_frame_data_rgb8(sdk, snapshot, frame_time_us, buffer, row_size) : NLSDKFFI32.nl_snapshot_place_video_frame_data_rgb8(sdk, snapshot, frame_time_us, buffer, row_size); }
        /// <summary>
        /// Same arguments as the rgb8 variant; only the forwarded function differs.
        /// </summary>
        public static bool nl_snapshot_place_video_frame_data_rgbx8(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_place_video_frame_data_rgbx8(sdk, snapshot, frame_time_us, buffer, row_size) : NLSDKFFI32.nl_snapshot_place_video_frame_data_rgbx8(sdk, snapshot, frame_time_us, buffer, row_size); }
        /// <summary>
        /// Same argument list as nl_snapshot_place_video_frame_data_rgb8. This class has no size or
        /// dimension method named for the without_zoom form.
        /// </summary>
        public static bool nl_snapshot_place_video_frame_data_without_zoom_rgb8(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_place_video_frame_data_without_zoom_rgb8(sdk, snapshot, frame_time_us, buffer, row_size) : NLSDKFFI32.nl_snapshot_place_video_frame_data_without_zoom_rgb8(sdk, snapshot, frame_time_us, buffer, row_size); }
        /// <summary>
        /// rgbx8 counterpart of the method above, with identical parameters.
        /// </summary>
        public static bool nl_snapshot_place_video_frame_data_without_zoom_rgbx8(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_place_video_frame_data_without_zoom_rgbx8(sdk, snapshot, frame_time_us, buffer, row_size) : NLSDKFFI32.nl_snapshot_place_video_frame_data_without_zoom_rgbx8(sdk, snapshot, frame_time_us, buffer, row_size); }
        /// <summary>
        /// Float forwarded unchanged; no scaling is applied to any frame in this class.
        /// </summary>
        public static float nl_snapshot_get_video_frame_scale_factor(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_video_frame_scale_factor(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_video_frame_scale_factor(sdk, snapshot); }
        /// <summary>
        /// A single size method for acoustic frames, without the rgb8/rgbx8 split that the video
        /// and blended methods have.
        /// </summary>
        public static UInt64 nl_snapshot_acoustic_image_frame_data_size(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_acoustic_image_frame_data_size(sdk, snapshot) : NLSDKFFI32.nl_snapshot_acoustic_image_frame_data_size(sdk, snapshot); }
        /// <summary>
        /// Dimensions come back through two out uint values, assigned when the call returns
        /// normally.
        /// </summary>
        public static void nl_snapshot_acoustic_image_frame_data_dimensions(IntPtr sdk, IntPtr snapshot, out uint width_out, out uint height_out)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_acoustic_image_frame_data_dimensions(sdk, snapshot, out width_out, out height_out); else NLSDKFFI32.nl_snapshot_acoustic_image_frame_data_dimensions(sdk, snapshot, out width_out, out height_out); }
        /// <summary>
        /// Same frame_time_us, buffer and row_size shape as the video place methods, forwarded
        /// unchecked.
        /// </summary>
        public static bool nl_snapshot_place_acoustic_image_frame_data(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_place_acoustic_image_frame_data(sdk, snapshot, frame_time_us, buffer, row_size) : NLSDKFFI32.nl_snapshot_place_acoustic_image_frame_data(sdk, snapshot, frame_time_us, buffer, row_size); }
        /// <summary>
        /// Identical parameters to nl_snapshot_place_acoustic_image_frame_data; only the forwarded
        /// function differs.
        /// </summary>
        public static bool nl_snapshot_place_acoustic_image_frame_data_without_zoom(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_place_acoustic_image_frame_data_without_zoom(sdk, snapshot, frame_time_us, buffer, row_size) : NLSDKFFI32.nl_snapshot_place_acoustic_image_frame_data_without_zoom(sdk, snapshot, frame_time_us, buffer, row_size); }
        /// <summary>
        /// Float result, forwarded as it is.
        /// </summary>
        public static float nl_snapshot_get_acoustic_frame_scale_factor(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_acoustic_frame_scale_factor(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_acoustic_frame_scale_factor(sdk, snapshot); }
        /// <summary>
        /// Size for the rgb8 blended form.
        /// </summary>
        public static UInt64 nl_snapshot_blended_image_frame_data_size_rgb8(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_blended_image_frame_data_size_rgb8(sdk, snapshot) : NLSDKFFI32.nl_snapshot_blended_image_frame_data_size_rgb8(sdk, snapshot); }
        /// <summary>
        /// Size for the rgbx8 blended form, separate from the rgb8 one.
        /// </summary>
        public static UInt64 nl_snapshot_blended_image_frame_data_size_rgbx8(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_blended_image_frame_data_size_rgbx8(sdk, snapshot) : NLSDKFFI32.nl_snapshot_blended_image_frame_data_size_rgbx8(sdk, snapshot); }
        /// <summary>
        /// out width and height, as with the other dimension methods.
        /// </summary>
        public static void nl_snapshot_blended_image_frame_data_dimensions(IntPtr sdk, IntPtr snapshot, out uint width_out, out uint height_out)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_blended_image_frame_data_dimensions(sdk, snapshot, out width_out, out height_out); else NLSDKFFI32.nl_snapshot_blended_image_frame_data_dimensions(sdk, snapshot, out width_out, out height_out); }
        /// <summary>
        /// Forwards frame_time_us, buffer and row_size untouched.
        /// </summary>
        public static bool nl_snapshot_place_blended_image_frame_data_rgb8(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_place_blended_image_frame_data_rgb8(sdk, snapshot, frame_time_us, buffer, row_size) : NLSDKFFI32.nl_snapshot_place_blended_image_frame_data_rgb8(sdk, snapshot, frame_time_us, buffer, row_size); }
        /// <summary>
        /// rgbx8 counterpart of the rgb8 blended place method.
        /// </summary>
        public static bool nl_snapshot_place_blended_image_frame_data_rgbx8(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, UIntPtr row_size)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_place_blended_image_frame_data_rgbx8(sdk, snapshot, frame_time_us, buffer, row_size) : NLSDKFFI32.nl_snapshot_place_blended_image_frame_data_rgbx8(sdk, snapshot, frame_time_us, buffer, row_size); }
        /// <summary>
        /// Unlike the other place methods, this takes target_width and target_height instead of a
        /// frame time and row_size. Both are UIntPtr, so they are 32 bits wide in a 32-bit process.
        /// </summary>
        public static bool nl_snapshot_place_cover_image_frame_data(IntPtr sdk, IntPtr snapshot, IntPtr buffer, UIntPtr target_width, UIntPtr target_height)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_place_cover_image_frame_data(sdk, snapshot, buffer, target_width, target_height) : NLSDKFFI32.nl_snapshot_place_cover_image_frame_data(sdk, snapshot, buffer, target_width, target_height); }
        /// <summary>
        /// Returns a raw address with no size from this method. Nothing here copies, frees or
        /// tracks what it points to.
        /// </summary>
        public static IntPtr nl_snapshot_video_data_h264(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_video_data_h264(sdk, snapshot) : NLSDKFFI32.nl_snapshot_video_data_h264(sdk, snapshot); }
        /// <summary>
        /// UInt64 rate forwarded unchanged.
        /// </summary>
        public static UInt64 nl_snapshot_matrix_rate_us(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_matrix_rate_us(sdk, snapshot) : NLSDKFFI32.nl_snapshot_matrix_rate_us(sdk, snapshot); }
        /// <summary>
        /// Size returned as UInt64 whatever the process bitness.
        /// </summary>
        public static UInt64 nl_snapshot_matrix_data_size(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_matrix_data_size(sdk, snapshot) : NLSDKFFI32.nl_snapshot_matrix_data_size(sdk, snapshot); }
        /// <summary>
        /// Dimensions through out parameters, as with the other dimension methods.
        /// </summary>
        public static void nl_snapshot_matrix_data_dimensions(IntPtr sdk, IntPtr snapshot, out uint width_out, out uint height_out)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_matrix_data_dimensions(sdk, snapshot, out width_out, out height_out); else NLSDKFFI32.nl_snapshot_matrix_data_dimensions(sdk, snapshot, out width_out, out height_out); }
        /// <summary>
        /// Like nl_snapshot_vendor_blob_read, takes a buffer without any length.
        /// </summary>
        public static bool nl_snapshot_place_matrix_data(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_place_matrix_data(sdk, snapshot, frame_time_us, buffer) : NLSDKFFI32.nl_snapshot_place_matrix_data(sdk, snapshot, frame_time_us, buffer); }
        /// <summary>
        /// Returns a float here, while nl_snapshot_auralized_audio_sample_rate returns an int.
        /// </summary>
        public static float nl_snapshot_audio_sampling_rate(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_audio_sampling_rate(sdk, snapshot) : NLSDKFFI32.nl_snapshot_audio_sampling_rate(sdk, snapshot); }
        /// <summary>
        /// The only length this class offers for the address from nl_snapshot_audio_data.
        /// </summary>
        public static UInt64 nl_snapshot_audio_data_size(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_audio_data_size(sdk, snapshot) : NLSDKFFI32.nl_snapshot_audio_data_size(sdk, snapshot); }
        /// <summary>
        /// Returns a raw IntPtr. This class neither copies nor frees the memory behind it.
        /// </summary>
        public static IntPtr nl_snapshot_audio_data(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_audio_data(sdk, snapshot) : NLSDKFFI32.nl_snapshot_audio_data(sdk, snapshot); }
        /// <summary>
        /// UInt64 forwarded unchanged.
        /// </summary>
        public static UInt64 nl_snapshot_max_spl_rate_us(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_max_spl_rate_us(sdk, snapshot) : NLSDKFFI32.nl_snapshot_max_spl_rate_us(sdk, snapshot); }
        /// <summary>
        /// frame_time_us selects the point in time and is passed unchecked.
        /// </summary>
        public static float nl_snapshot_max_spl_value(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_max_spl_value(sdk, snapshot, frame_time_us) : NLSDKFFI32.nl_snapshot_max_spl_value(sdk, snapshot, frame_time_us); }
        /// <summary>
        /// Signed Int64, unlike the unsigned sizes and counts elsewhere, so a negative value can
        /// come back through it unchanged.
        /// </summary>
        public static Int64 nl_snapshot_max_spl_location_index(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_max_spl_location_index(sdk, snapshot, frame_time_us) : NLSDKFFI32.nl_snapshot_max_spl_location_index(sdk, snapshot, frame_time_us); }
        /// <summary>
        /// Raw int with no enum mapping in this class.
        /// </summary>
        public static int nl_snapshot_snapshot_type(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_snapshot_type(sdk, snapshot) : NLSDKFFI32.nl_snapshot_snapshot_type(sdk, snapshot); }
        /// <summary>
        /// Bool for a single frame_time_us, forwarded as is.
        /// </summary>
        public static bool nl_snapshot_leak_detected(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_leak_detected(sdk, snapshot, frame_time_us) : NLSDKFFI32.nl_snapshot_leak_detected(sdk, snapshot, frame_time_us); }
        /// <summary>
        /// Float for a single frame_time_us.
        /// </summary>
        public static float nl_snapshot_leak_size_lpmin(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_leak_size_lpmin(sdk, snapshot, frame_time_us) : NLSDKFFI32.nl_snapshot_leak_size_lpmin(sdk, snapshot, frame_time_us); }
        /// <summary>
        /// Same inputs as nl_snapshot_leak_size_lpmin; this class does not derive one from the
        /// other.
        /// </summary>
        public static float nl_snapshot_leak_size_cfm(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_leak_size_cfm(sdk, snapshot, frame_time_us) : NLSDKFFI32.nl_snapshot_leak_size_cfm(sdk, snapshot, frame_time_us); }
        /// <summary>
        /// Same inputs again, forwarded to its own function.
        /// </summary>
        public static float nl_snapshot_leak_size_kga(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_leak_size_kga(sdk, snapshot, frame_time_us) : NLSDKFFI32.nl_snapshot_leak_size_kga(sdk, snapshot, frame_time_us); }
        /// <summary>
        /// gas_temp_celsius comes before frame_time_us here, so the two must be passed in that
        /// order.
        /// </summary>
        public static float nl_snapshot_leak_size_gs_c(IntPtr sdk, IntPtr snapshot, float gas_temp_celsius, UInt64 frame_time_us)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_leak_size_gs_c(sdk, snapshot, gas_temp_celsius, frame_time_us) : NLSDKFFI32.nl_snapshot_leak_size_gs_c(sdk, snapshot, gas_temp_celsius, frame_time_us); }
        /// <summary>
        /// Fahrenheit form; this class does no temperature conversion between it and
        /// nl_snapshot_leak_size_gs_c.
        /// </summary>
        public static float nl_snapshot_leak_size_gs_f(IntPtr sdk, IntPtr snapshot, float gas_temp_fahrenheit, UInt64 frame_time_us)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_leak_size_gs_f(sdk, snapshot, gas_temp_fahrenheit, frame_time_us) : NLSDKFFI32.nl_snapshot_leak_size_gs_f(sdk, snapshot, gas_temp_fahrenheit, frame_time_us); }
        /// <summary>
        /// Six arguments forwarded in order. scale_by_utilization is a C# bool and reaches the
        /// forwarded method unchanged.
        /// </summary>
        public static float nl_snapshot_leak_cost_energy(IntPtr sdk, IntPtr snapshot, float energy_cost, float specific_power, UInt64 frame_time_us, bool scale_by_utilization)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_leak_cost_energy(sdk, snapshot, energy_cost, specific_power, frame_time_us, scale_by_utilization) : NLSDKFFI32.nl_snapshot_leak_cost_energy(sdk, snapshot, energy_cost, specific_power, frame_time_us, scale_by_utilization); }
        /// <summary>
        /// Same shape as nl_snapshot_leak_cost_energy but without specific_power.
        /// </summary>
        public static float nl_snapshot_leak_cost_volume(IntPtr sdk, IntPtr snapshot, float volume_cost, UInt64 frame_time_us, bool scale_by_utilization)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_leak_cost_volume(sdk, snapshot, volume_cost, frame_time_us, scale_by_utilization) : NLSDKFFI32.nl_snapshot_leak_cost_volume(sdk, snapshot, volume_cost, frame_time_us, scale_by_utilization); }
        /// <summary>
        /// gas_type is a plain int, the same type nl_snapshot_get_gas_type returns.
        /// </summary>
        public static float nl_snapshot_gas_leak_cost_mass(IntPtr sdk, IntPtr snapshot, int gas_type, float gas_cost_per_kg, UInt64 frame_time_us, bool scale_by_utilization)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_gas_leak_cost_mass(sdk, snapshot, gas_type, gas_cost_per_kg, frame_time_us, scale_by_utilization) : NLSDKFFI32.nl_snapshot_gas_leak_cost_mass(sdk, snapshot, gas_type, gas_cost_per_kg, frame_time_us, scale_by_utilization); }
        /// <summary>
        /// Same shape as nl_snapshot_gas_leak_cost_mass, with gas_cost_per_m3 in place of
        /// gas_cost_per_kg.
        /// </summary>
        public static float nl_snapshot_gas_leak_cost_volume(IntPtr sdk, IntPtr snapshot, int gas_type, float gas_cost_per_m3, UInt64 frame_time_us, bool scale_by_utilization)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_gas_leak_cost_volume(sdk, snapshot, gas_type, gas_cost_per_m3, frame_time_us, scale_by_utilization) : NLSDKFFI32.nl_snapshot_gas_leak_cost_volume(sdk, snapshot, gas_type, gas_cost_per_m3, frame_time_us, scale_by_utilization); }
        /// <summary>
        /// Read side of nl_snapshot_set_gas_type.
        /// </summary>
        public static int nl_snapshot_get_gas_type(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_gas_type(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_gas_type(sdk, snapshot); }
        /// <summary>
        /// Void. Nothing here checks gas_type against nl_snapshot_get_allowed_gas_types.
        /// </summary>
        public static void nl_snapshot_set_gas_type(IntPtr sdk, IntPtr snapshot, int gas_type)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_gas_type(sdk, snapshot, gas_type); else NLSDKFFI32.nl_snapshot_set_gas_type(sdk, snapshot, gas_type); }
        /// <summary>
        /// Returns one string, not a list; this class neither splits nor parses it.
        /// </summary>
        public static string nl_snapshot_get_allowed_gas_types(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_allowed_gas_types(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_allowed_gas_types(sdk, snapshot); }
        /// <summary>
        /// Reported separately from the latitude and longitude getters, which still return a float
        /// whatever this returns.
        /// </summary>
        public static bool nl_snapshot_has_location(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_has_location(sdk, snapshot) : NLSDKFFI32.nl_snapshot_has_location(sdk, snapshot); }
        /// <summary>
        /// Float forwarded unchanged.
        /// </summary>
        public static float nl_snapshot_gps_dilution_of_precision(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_gps_dilution_of_precision(sdk, snapshot) : NLSDKFFI32.nl_snapshot_gps_dilution_of_precision(sdk, snapshot); }
        /// <summary>
        /// Single-precision float, passed through as is.
        /// </summary>
        public static float nl_snapshot_latitude(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_latitude(sdk, snapshot) : NLSDKFFI32.nl_snapshot_latitude(sdk, snapshot); }
        /// <summary>
        /// Single-precision float, passed through as is.
        /// </summary>
        public static float nl_snapshot_longitude(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_longitude(sdk, snapshot) : NLSDKFFI32.nl_snapshot_longitude(sdk, snapshot); }
        /// <summary>
        /// Sets only latitude; longitude needs its own call.
        /// </summary>
        public static void nl_snapshot_set_latitude(IntPtr sdk, IntPtr snapshot, float latitude)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_latitude(sdk, snapshot, latitude); else NLSDKFFI32.nl_snapshot_set_latitude(sdk, snapshot, latitude); }
        /// <summary>
        /// Sets only longitude, independent of nl_snapshot_set_latitude.
        /// </summary>
        public static void nl_snapshot_set_longitude(IntPtr sdk, IntPtr snapshot, float longitude)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_longitude(sdk, snapshot, longitude); else NLSDKFFI32.nl_snapshot_set_longitude(sdk, snapshot, longitude); }
        /// <summary>
        /// A separate setter; the coordinate setters do not touch this value at this layer.
        /// </summary>
        public static void nl_snapshot_set_gps_dilution_of_precision(IntPtr sdk, IntPtr snapshot, float gps_dilution_of_precision)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_gps_dilution_of_precision(sdk, snapshot, gps_dilution_of_precision); else NLSDKFFI32.nl_snapshot_set_gps_dilution_of_precision(sdk, snapshot, gps_dilution_of_precision); }
        /// <summary>
        /// Void, so no signal comes back when there is nothing to remove.
        /// </summary>
        public static void nl_snapshot_remove_gps_location(IntPtr sdk, IntPtr snapshot)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_remove_gps_location(sdk, snapshot); else NLSDKFFI32.nl_snapshot_remove_gps_location(sdk, snapshot); }
        /// <summary>
        /// Float forwarded unchanged.
        /// </summary>
        public static float nl_snapshot_crest_factor(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_crest_factor(sdk, snapshot) : NLSDKFFI32.nl_snapshot_crest_factor(sdk, snapshot); }
        /// <summary>
        /// Float forwarded unchanged.
        /// </summary>
        public static float nl_snapshot_kurtosis(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_kurtosis(sdk, snapshot) : NLSDKFFI32.nl_snapshot_kurtosis(sdk, snapshot); }
        /// <summary>
        /// Separate flag; nl_snapshot_severity_indication still returns an int whatever this says.
        /// </summary>
        public static bool nl_snapshot_has_severity_indication(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_has_severity_indication(sdk, snapshot) : NLSDKFFI32.nl_snapshot_has_severity_indication(sdk, snapshot); }
        /// <summary>
        /// Raw int with no enum mapping here.
        /// </summary>
        public static int nl_snapshot_severity_indication(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_severity_indication(sdk, snapshot) : NLSDKFFI32.nl_snapshot_severity_indication(sdk, snapshot); }
        /// <summary>
        /// Returns a bool, unlike most setters in this class, which are void.
        /// </summary>
        public static bool nl_snapshot_set_mechanical_analysis_position(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_set_mechanical_analysis_position(sdk, snapshot, frame_time_us) : NLSDKFFI32.nl_snapshot_set_mechanical_analysis_position(sdk, snapshot, frame_time_us); }
        /// <summary>
        /// One of three separate int getters; this class does not convert between hours, days and
        /// weeks.
        /// </summary>
        public static int nl_snapshot_utilization_hours(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_utilization_hours(sdk, snapshot) : NLSDKFFI32.nl_snapshot_utilization_hours(sdk, snapshot); }
        /// <summary>
        /// Separate int getter for days.
        /// </summary>
        public static int nl_snapshot_utilization_days(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_utilization_days(sdk, snapshot) : NLSDKFFI32.nl_snapshot_utilization_days(sdk, snapshot); }
        /// <summary>
        /// Separate int getter for weeks.
        /// </summary>
        public static int nl_snapshot_utilization_weeks(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_utilization_weeks(sdk, snapshot) : NLSDKFFI32.nl_snapshot_utilization_weeks(sdk, snapshot); }
        /// <summary>
        /// Void int setter; no range check on hours.
        /// </summary>
        public static void nl_snapshot_set_utilization_hours(IntPtr sdk, IntPtr snapshot, int hours)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_utilization_hours(sdk, snapshot, hours); else NLSDKFFI32.nl_snapshot_set_utilization_hours(sdk, snapshot, hours); }
        /// <summary>
        /// Void int setter; no range check on days.
        /// </summary>
        public static void nl_snapshot_set_utilization_days(IntPtr sdk, IntPtr snapshot, int days)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_utilization_days(sdk, snapshot, days); else NLSDKFFI32.nl_snapshot_set_utilization_days(sdk, snapshot, days); }
        /// <summary>
        /// Void int setter; no range check on weeks.
        /// </summary>
        public static void nl_snapshot_set_utilization_weeks(IntPtr sdk, IntPtr snapshot, int weeks)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_utilization_weeks(sdk, snapshot, weeks); else NLSDKFFI32.nl_snapshot_set_utilization_weeks(sdk, snapshot, weeks); }
        /// <summary>
        /// Bool result for one frame_time_us, forwarded unchanged.
        /// </summary>
        public static bool nl_snapshot_pd_analysis_update_audio(IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_pd_analysis_update_audio(sdk, snapshot, frame_time_us) : NLSDKFFI32.nl_snapshot_pd_analysis_update_audio(sdk, snapshot, frame_time_us); }
        /// <summary>
        /// The only count this class offers for the addresses from the x and y pattern getters.
        /// </summary>
        public static UInt64 nl_snapshot_get_pattern_data_point_count(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_pattern_data_point_count(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_pattern_data_point_count(sdk, snapshot); }
        /// <summary>
        /// Raw address; its element type is not stated by this signature, and nothing here copies
        /// it.
        /// </summary>
        public static IntPtr nl_snapshot_get_pattern_data_points_x(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_pattern_data_points_x(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_pattern_data_points_x(sdk, snapshot); }
        /// <summary>
        /// Raw address for the y values, handled the same way as the x getter.
        /// </summary>
        public static IntPtr nl_snapshot_get_pattern_data_points_y(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_pattern_data_points_y(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_pattern_data_points_y(sdk, snapshot); }
        /// <summary>
        /// Read side of nl_snapshot_set_voltage_kv.
        /// </summary>
        public static float nl_snapshot_get_voltage_kv(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_voltage_kv(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_voltage_kv(sdk, snapshot); }
        /// <summary>
        /// Returned as a string, not as an enum.
        /// </summary>
        public static string nl_snapshot_get_cost_mode(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_cost_mode(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_cost_mode(sdk, snapshot); }
        /// <summary>
        /// Float forwarded unchanged.
        /// </summary>
        public static float nl_snapshot_get_energy_cost(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_energy_cost(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_energy_cost(sdk, snapshot); }
        /// <summary>
        /// Float forwarded unchanged.
        /// </summary>
        public static float nl_snapshot_get_volume_cost(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_volume_cost(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_volume_cost(sdk, snapshot); }
        /// <summary>
        /// Float forwarded unchanged.
        /// </summary>
        public static float nl_snapshot_get_mass_cost(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_mass_cost(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_mass_cost(sdk, snapshot); }
        /// <summary>
        /// Read side of nl_snapshot_set_specific_power.
        /// </summary>
        public static float nl_snapshot_get_specific_power(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_specific_power(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_specific_power(sdk, snapshot); }
        /// <summary>
        /// Void; sp is forwarded unchecked.
        /// </summary>
        public static void nl_snapshot_set_specific_power(IntPtr sdk, IntPtr snapshot, float sp)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_specific_power(sdk, snapshot, sp); else NLSDKFFI32.nl_snapshot_set_specific_power(sdk, snapshot, sp); }
        /// <summary>
        /// Void; voltage_kv is forwarded unchecked.
        /// </summary>
        public static void nl_snapshot_set_voltage_kv(IntPtr sdk, IntPtr snapshot, float voltage_kv)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_voltage_kv(sdk, snapshot, voltage_kv); else NLSDKFFI32.nl_snapshot_set_voltage_kv(sdk, snapshot, voltage_kv); }
        /// <summary>
        /// String getter, separate from the latitude and longitude values.
        /// </summary>
        public static string nl_snapshot_get_location(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_get_location(sdk, snapshot) : NLSDKFFI32.nl_snapshot_get_location(sdk, snapshot); }
        /// <summary>
        /// Void; location is forwarded unchecked.
        /// </summary>
        public static void nl_snapshot_set_location(IntPtr sdk, IntPtr snapshot, string location)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_set_location(sdk, snapshot, location); else NLSDKFFI32.nl_snapshot_set_location(sdk, snapshot, location); }
        /// <summary>
        /// Gives the bound for the ulong index of nl_snapshot_available_location and its
        /// num_children method.
        /// </summary>
        public static ulong nl_snapshot_available_locations_count(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_available_locations_count(sdk, snapshot) : NLSDKFFI32.nl_snapshot_available_locations_count(sdk, snapshot); }
        /// <summary>
        /// index is forwarded without comparison against nl_snapshot_available_locations_count.
        /// </summary>
        public static string nl_snapshot_available_location(IntPtr sdk, IntPtr snapshot, ulong index)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_available_location(sdk, snapshot, index) : NLSDKFFI32.nl_snapshot_available_location(sdk, snapshot, index); }
        /// <summary>
        /// Takes the same index as nl_snapshot_available_location and returns a ulong count.
        /// </summary>
        public static ulong nl_snapshot_available_location_num_children(IntPtr sdk, IntPtr snapshot, ulong index)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_available_location_num_children(sdk, snapshot, index) : NLSDKFFI32.nl_snapshot_available_location_num_children(sdk, snapshot, index); }
        /// <summary>
        /// Gives the bound for the UInt64 index of the classification name and confidence methods.
        /// </summary>
        public static UInt64 nl_snapshot_pd_get_classification_count(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_pd_get_classification_count(sdk, snapshot) : NLSDKFFI32.nl_snapshot_pd_get_classification_count(sdk, snapshot); }
        /// <summary>
        /// index is forwarded unchecked.
        /// </summary>
        public static string nl_snapshot_pd_get_classification_name(IntPtr sdk, IntPtr snapshot, UInt64 index)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_pd_get_classification_name(sdk, snapshot, index) : NLSDKFFI32.nl_snapshot_pd_get_classification_name(sdk, snapshot, index); }
        /// <summary>
        /// Float for the same index used with nl_snapshot_pd_get_classification_name.
        /// </summary>
        public static float nl_snapshot_pd_get_classification_confidence(IntPtr sdk, IntPtr snapshot, UInt64 index)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_pd_get_classification_confidence(sdk, snapshot, index) : NLSDKFFI32.nl_snapshot_pd_get_classification_confidence(sdk, snapshot, index); }
        /// <summary>
        /// severity_min_out is always assigned on normal return, as C# requires of out parameters;
        /// this layer leaves its meaning on a false result to the forwarded code.
        /// </summary>
        public static bool nl_snapshot_pd_get_severity_min_pr(IntPtr sdk, IntPtr snapshot, out float severity_min_out)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_pd_get_severity_min_pr(sdk, snapshot, out severity_min_out) : NLSDKFFI32.nl_snapshot_pd_get_severity_min_pr(sdk, snapshot, out severity_min_out); }
        /// <summary>
        /// Same out-plus-bool shape as nl_snapshot_pd_get_severity_min_pr.
        /// </summary>
        public static bool nl_snapshot_pd_get_severity_max_pr(IntPtr sdk, IntPtr snapshot, out float severity_max_out)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_pd_get_severity_max_pr(sdk, snapshot, out severity_max_out) : NLSDKFFI32.nl_snapshot_pd_get_severity_max_pr(sdk, snapshot, out severity_max_out); }
        /// <summary>
        /// String forwarded unchanged.
        /// </summary>
        public static string nl_snapshot_pd_get_description(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_pd_get_description(sdk, snapshot) : NLSDKFFI32.nl_snapshot_pd_get_description(sdk, snapshot); }
        /// <summary>
        /// String forwarded unchanged.
        /// </summary>
        public static string nl_snapshot_pd_get_recommendation(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_pd_get_recommendation(sdk, snapshot) : NLSDKFFI32.nl_snapshot_pd_get_recommendation(sdk, snapshot); }
        /// <summary>
        /// The only length this class offers for the address from nl_snapshot_spectrum_data.
        /// </summary>
        public static UInt64 nl_snapshot_spectrum_length(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_spectrum_length(sdk, snapshot) : NLSDKFFI32.nl_snapshot_spectrum_length(sdk, snapshot); }
        /// <summary>
        /// Raw address; nothing here copies or frees it.
        /// </summary>
        public static IntPtr nl_snapshot_spectrum_data(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_spectrum_data(sdk, snapshot) : NLSDKFFI32.nl_snapshot_spectrum_data(sdk, snapshot); }
        /// <summary>
        /// index is forwarded unchecked against nl_snapshot_spectrum_length.
        /// </summary>
        public static float nl_snapshot_spectrum_frequency_for_index(IntPtr sdk, IntPtr snapshot, UInt64 index)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_spectrum_frequency_for_index(sdk, snapshot, index) : NLSDKFFI32.nl_snapshot_spectrum_frequency_for_index(sdk, snapshot, index); }
        /// <summary>
        /// Width as UInt64; this class does not multiply it with the height.
        /// </summary>
        public static UInt64 nl_snapshot_spectrogram_width(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_spectrogram_width(sdk, snapshot) : NLSDKFFI32.nl_snapshot_spectrogram_width(sdk, snapshot); }
        /// <summary>
        /// Height as UInt64, separate from the width.
        /// </summary>
        public static UInt64 nl_snapshot_spectrogram_height(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_spectrogram_height(sdk, snapshot) : NLSDKFFI32.nl_snapshot_spectrogram_height(sdk, snapshot); }
        /// <summary>
        /// A size call separate from the width and height getters.
        /// </summary>
        public static UInt64 nl_snapshot_spectrogram_size(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_spectrogram_size(sdk, snapshot) : NLSDKFFI32.nl_snapshot_spectrogram_size(sdk, snapshot); }
        /// <summary>
        /// Raw address; nothing here copies or frees it.
        /// </summary>
        public static IntPtr nl_snapshot_spectrogram_data(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_spectrogram_data(sdk, snapshot) : NLSDKFFI32.nl_snapshot_spectrogram_data(sdk, snapshot); }
        /// <summary>
        /// row is forwarded unchecked against nl_snapshot_spectrogram_height.
        /// </summary>
        public static float nl_snapshot_spectrogram_frequency_for_row(IntPtr sdk, IntPtr snapshot, UInt64 row)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_spectrogram_frequency_for_row(sdk, snapshot, row) : NLSDKFFI32.nl_snapshot_spectrogram_frequency_for_row(sdk, snapshot, row); }
        /// <summary>
        /// column is forwarded unchecked against nl_snapshot_spectrogram_width.
        /// </summary>
        public static float nl_snapshot_spectrogram_time_for_column(IntPtr sdk, IntPtr snapshot, UInt64 column)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_spectrogram_time_for_column(sdk, snapshot, column) : NLSDKFFI32.nl_snapshot_spectrogram_time_for_column(sdk, snapshot, column); }
        /// <summary>
        /// The only length offered for the address from nl_snapshot_autocorr_data.
        /// </summary>
        public static UInt64 nl_snapshot_autocorr_length(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_autocorr_length(sdk, snapshot) : NLSDKFFI32.nl_snapshot_autocorr_length(sdk, snapshot); }
        /// <summary>
        /// Raw address; nothing here copies or frees it.
        /// </summary>
        public static IntPtr nl_snapshot_autocorr_data(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_autocorr_data(sdk, snapshot) : NLSDKFFI32.nl_snapshot_autocorr_data(sdk, snapshot); }
        /// <summary>
        /// index is forwarded unchecked.
        /// </summary>
        public static float nl_snapshot_autocorr_time_for_index_s(IntPtr sdk, IntPtr snapshot, UInt64 index)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_autocorr_time_for_index_s(sdk, snapshot, index) : NLSDKFFI32.nl_snapshot_autocorr_time_for_index_s(sdk, snapshot, index); }
        /// <summary>
        /// The only length offered for the address from nl_snapshot_cepstrum_data.
        /// </summary>
        public static UInt64 nl_snapshot_cepstrum_length(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_cepstrum_length(sdk, snapshot) : NLSDKFFI32.nl_snapshot_cepstrum_length(sdk, snapshot); }
        /// <summary>
        /// Raw address; nothing here copies or frees it.
        /// </summary>
        public static IntPtr nl_snapshot_cepstrum_data(IntPtr sdk, IntPtr snapshot)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_cepstrum_data(sdk, snapshot) : NLSDKFFI32.nl_snapshot_cepstrum_data(sdk, snapshot); }
        /// <summary>
        /// index is forwarded unchecked.
        /// </summary>
        public static float nl_snapshot_cepstrum_time_for_index_s(IntPtr sdk, IntPtr snapshot, UInt64 index)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_snapshot_cepstrum_time_for_index_s(sdk, snapshot, index) : NLSDKFFI32.nl_snapshot_cepstrum_time_for_index_s(sdk, snapshot, index); }
        /// <summary>
        /// Void; the caller's snapshot handle is not cleared here.
        /// </summary>
        public static void nl_snapshot_destroy(IntPtr sdk, IntPtr snapshot)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_snapshot_destroy(sdk, snapshot); else NLSDKFFI32.nl_snapshot_destroy(sdk, snapshot); }
        /// <summary>
        /// Takes only the sdk handle and returns the session handle that the other
        /// nl_remote_control_session methods take.
        /// </summary>
        public static IntPtr nl_remote_control_session_start(IntPtr sdk)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_remote_control_session_start(sdk) : NLSDKFFI32.nl_remote_control_session_start(sdk); }
        /// <summary>
        /// Void, so no snapshot handle comes back from this call.
        /// </summary>
        public static void nl_remote_control_session_take_snapshot(IntPtr sdk, IntPtr session)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_remote_control_session_take_snapshot(sdk, session); else NLSDKFFI32.nl_remote_control_session_take_snapshot(sdk, session); }
        /// <summary>
        /// The int result has the same type as the index taken by
        /// nl_remote_control_session_get_downloaded_snapshot.
        /// </summary>
        public static int nl_remote_control_session_download_snapshots(IntPtr sdk, IntPtr session)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_remote_control_session_download_snapshots(sdk, session) : NLSDKFFI32.nl_remote_control_session_download_snapshots(sdk, session); }
        /// <summary>
        /// index is an int here, unlike the UInt64 indexes of the snapshot methods, and it is
        /// forwarded unchecked.
        /// </summary>
        public static IntPtr nl_remote_control_session_get_downloaded_snapshot(IntPtr sdk, IntPtr session, int index)
        { return Environment.Is64BitProcess ? NLSDKFFI64.nl_remote_control_session_get_downloaded_snapshot(sdk, session, index) : NLSDKFFI32.nl_remote_control_session_get_downloaded_snapshot(sdk, session, index); }
        /// <summary>
        /// Void; the caller's session handle is not cleared here.
        /// </summary>
        public static void nl_remote_control_session_destroy(IntPtr sdk, IntPtr session)
        { if (Environment.Is64BitProcess) NLSDKFFI64.nl_remote_control_session_destroy(sdk, session); else NLSDKFFI32.nl_remote_control_session_destroy(sdk, session); }
    }
}
