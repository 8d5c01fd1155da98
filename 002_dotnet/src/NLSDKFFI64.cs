/*
 * Declares the managed entry points into the native OBRONEX64.dll library through platform invoke.
 * Each member is one static extern method with no managed logic of its own. Native objects travel
 * as opaque IntPtr handles. The value obronex_create returns is the first argument of every other
 * call. Snapshot handles come back through an out parameter or a return value and then go in as
 * the second argument, and remote control calls take a session handle the same way. Strings go in
 * as UTF-16 and come back as BSTRs that the marshaler converts, while bulk data moves through
 * caller-supplied buffers or returned native pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace OBRONEX
{
    /// <summary>
    /// The class is internal and static, so there is no instance state: everything these calls work
    /// on lives in native memory behind the handles. The runtime resolves OBRONEX64.dll lazily, on
    /// the first call of any member. A missing library therefore surfaces as DllNotFoundException,
    /// and a missing export as EntryPointNotFoundException, at that call rather than when the class
    /// loads. CharSet.Unicode on every declaration marshals string parameters as null-terminated
    /// UTF-16 pointers that are valid only for the duration of the call.
    /// </summary>
    internal static class NLSDKFFI64
    {
        /// <summary>
        /// Takes no arguments and returns the handle every other method here expects as its sdk
        /// parameter. The marshaler does no checking on IntPtr results, so IntPtr.Zero, if the
        /// native side returns it, reaches the caller unchanged.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr obronex_create();

        /// <summary>
        /// filename is marshaled as a UTF-16 string, and the native side writes the new handle into
        /// snapshot_out. The marshaler copies snapshot_out back after the call whatever the bool
        /// says, so the bool is what separates success from failure. The bool uses the default
        /// interop mapping to a 4-byte Win32 BOOL, as do all other bool results and parameters in
        /// this class.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool obronex_load_snapshot(IntPtr sdk, string filename,
            out IntPtr snapshot_out);

        /// <summary>
        /// buf is passed as a raw address, and length is a nuint, which is pointer-sized: 64 bits
        /// in a 64-bit process, 32 bits in a 32-bit one. If the bytes live in a managed array, that
        /// array must stay pinned (a fixed statement or a pinned GCHandle) at least for the whole
        /// call, because the garbage collector may otherwise move it.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool obronex_load_snapshot_memory(IntPtr sdk, IntPtr buf,
            nuint length, out IntPtr snapshot_out);

        /// <summary>
        /// The native string comes back as a BSTR. The marshaler copies it into a managed string
        /// and frees the BSTR itself, so callers free nothing. A null BSTR becomes null, hence the
        /// nullable return type. The same holds for every other BStr return in this class.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? obronex_get_last_error(IntPtr sdk);

        /// <summary>
        /// Nothing on the managed side tracks this handle, so the caller's IntPtr keeps its old
        /// value after this call and nothing here stops it from being passed again.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void obronex_destroy(IntPtr sdk);

        /// <summary>
        /// The capacity goes in as max_size of type nuint, while sizes come back as ulong. In a
        /// 32-bit process nuint is 32 bits, so a ulong such as 5,000,000,000 from
        /// nl_snapshot_nlz_size_upper_bound does not fit: a checked cast throws OverflowException
        /// and an unchecked one wraps. In a 64-bit process both types have the same range.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_save_to_memory(IntPtr sdk, IntPtr snapshot,
            IntPtr buf, nuint max_size);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_nlz_size_upper_bound(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_camera_mode(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_threshold_db(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_calibration_db(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_distance_m(IntPtr sdk, IntPtr snapshot);

        /// <summary>
        /// This setter returns void, so through this declaration the managed side gets no signal of
        /// whether the native side accepted distance_m. The same holds for every other void setter
        /// in this class.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_distance_m(IntPtr sdk, IntPtr snapshot,
            float distance_m);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_distance_ft(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_distance_ft(IntPtr sdk, IntPtr snapshot,
            float distance_ft);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern long nl_snapshot_created_unixtime(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_created_offset_min(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_label(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_currency(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_get_dynamic_range(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_dynamic_range(IntPtr sdk, IntPtr snapshot,
            float dynamic_range);

        /// <summary>
        /// UInt64 and ulong are the same C# type, so the mixed spellings across this class make no
        /// difference to marshaling. Both are passed as 64-bit unsigned values.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_dynamic_range_to_db(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us, float dynamic_range);

        /// <summary>
        /// Counts here are ulong, and the name and value lookups below take a ulong index. A loop
        /// with a ulong counter needs no casts. Casting a count above int.MaxValue to int instead
        /// throws in a checked context or wraps to a negative number in an unchecked one.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_num_user_inputs(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_user_input_name(IntPtr sdk, IntPtr snapshot,
            ulong index);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_user_input_value(IntPtr sdk, IntPtr snapshot,
            ulong index);

        /// <summary>
        /// Nullable annotations do not affect marshaling. A null passed for name or value despite
        /// the non-nullable signature still reaches the native side as a null pointer.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_update_user_input(IntPtr sdk, IntPtr snapshot,
            string name, string value);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_delete_user_input(IntPtr sdk, IntPtr snapshot,
            string name);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_num_vendor_blobs(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_vendor_blob_key(IntPtr sdk, IntPtr snapshot,
            ulong index);

        /// <summary>
        /// size_out is copied back as a nuint whatever the bool result is, so check the bool first.
        /// The read call below takes only key and buffer, with no length, so its buffer must be
        /// sized beforehand. For example, if this reports 1,024, allocate 1,024 bytes with
        /// Marshal.AllocHGlobal, pass that pointer to the read, and release it with
        /// Marshal.FreeHGlobal afterwards.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_vendor_blob_size(IntPtr sdk, IntPtr snapshot,
            string key, out nuint size_out);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_vendor_blob_read(IntPtr sdk, IntPtr snapshot,
            string key, IntPtr buffer);

        /// <summary>
        /// buffer must point at least size bytes of readable memory for the whole call. If it is a
        /// managed array, the array must be pinned just as for obronex_load_snapshot_memory.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_vendor_blob_write(IntPtr sdk, IntPtr snapshot,
            string key, nuint size, IntPtr buffer);

        /// <summary>
        /// This deletion returns a bool, unlike nl_snapshot_delete_user_input, which returns void.
        /// Only this one reports an outcome to the caller.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_delete_vendor_blob(IntPtr sdk, IntPtr snapshot,
            string key);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_get_comments(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_comments(IntPtr sdk, IntPtr snapshot,
            string new_comments);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_serial_number(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_device_label(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_camera_software_version(IntPtr sdk,
            IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_duration_us(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_video_duration_us(IntPtr sdk, IntPtr snapshot);

        /// <summary>
        /// Frame rate, camera type and the other int values in this class come back as plain ints.
        /// No enum is declared here, so this class does not fix what each number stands for.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_video_fps(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_camera_type(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_heatmap_colormode(IntPtr sdk, IntPtr snapshot,
            int mode);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_is_heatmap_multimode(IntPtr sdk, IntPtr snapshot);

        /// <summary>
        /// is_multimode crosses as a 4-byte BOOL, so it must match the width the native export
        /// reads.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_heatmap_multimode(IntPtr sdk, IntPtr snasphot,
            bool is_multimode);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_auralized_audio_sample_rate(IntPtr sdk,
            IntPtr snapshot);

        /// <summary>
        /// The size call and the place call take the same start_us and end_us pair, and the place
        /// call has no length parameter. Its buffer must therefore be sized from a size call made
        /// with exactly the same range, because the signature gives the native side nothing to
        /// check the buffer against.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_auralized_audio_size(IntPtr sdk, IntPtr snapshot,
            UInt64 start_us, UInt64 end_us);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_auralized_audio(IntPtr sdk, IntPtr snapshot,
            UInt64 start_us, UInt64 end_us, IntPtr buffer);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_video_frame_data_size_rgb8(IntPtr sdk,
            IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_video_frame_data_size_rgbx8(IntPtr sdk,
            IntPtr snapshot);

        /// <summary>
        /// Width and height come back through two out uint values in one void call. There is no
        /// success flag, so the marshaler copies back whatever the native side left in them.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_video_frame_data_dimensions(IntPtr sdk,
            IntPtr snapshot, out uint width_out, out uint height_out);

        /// <summary>
        /// The buffer pointer carries no length, and row_size is the only layout value passed
        /// alongside it. The caller must allocate enough memory for every row the native side
        /// writes. The rgbx8 and without_zoom variants below share this exact parameter list, so
        /// choosing the wrong one still compiles.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_video_frame_data_rgb8(IntPtr sdk,
            IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, nuint row_size);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_video_frame_data_rgbx8(IntPtr sdk,
            IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, nuint row_size);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_video_frame_data_without_zoom_rgb8(IntPtr sdk,
            IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, nuint row_size);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_video_frame_data_without_zoom_rgbx8(
            IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, nuint row_size);

        /// <summary>
        /// The video and acoustic scale factors are separate float getters, so each has to be read
        /// for its own frame kind.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_get_video_frame_scale_factor(IntPtr sdk,
            IntPtr snapshot);

        /// <summary>
        /// Unlike the video frame calls, acoustic image data has one size call and one dimensions
        /// call, with no rgb8 or rgbx8 split. The place call that follows takes the same
        /// frame_time_us, buffer and row_size parameters as the video ones.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_acoustic_image_frame_data_size(IntPtr sdk,
            IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_acoustic_image_frame_data_dimensions(IntPtr sdk,
            IntPtr snapshot, out uint width_out, out uint height_out);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_acoustic_image_frame_data(IntPtr sdk,
            IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, nuint row_size);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_acoustic_image_frame_data_without_zoom(
            IntPtr sdk, IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, nuint row_size);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_get_acoustic_frame_scale_factor(IntPtr sdk,
            IntPtr snapshot);

        /// <summary>
        /// These blended sizes are declared as ulong, and the video sizes above as UInt64. It is
        /// the same 64-bit type, so they can be compared and stored in the same variables directly.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_blended_image_frame_data_size_rgb8(IntPtr sdk,
            IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_blended_image_frame_data_size_rgbx8(IntPtr sdk,
            IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_blended_image_frame_data_dimensions(IntPtr sdk,
            IntPtr snapshot, out uint width_out, out uint height_out);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_blended_image_frame_data_rgb8(IntPtr sdk,
            IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, nuint row_size);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_blended_image_frame_data_rgbx8(IntPtr sdk,
            IntPtr snapshot, UInt64 frame_time_us, IntPtr buffer, nuint row_size);

        /// <summary>
        /// Unlike the other place calls, the caller chooses target_width and target_height here
        /// instead of reading them from a dimensions call, and no row_size is passed.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_cover_image_frame_data(IntPtr sdk,
            IntPtr snapshot, IntPtr buffer, nuint target_width, nuint target_height);

        /// <summary>
        /// The returned IntPtr is a bare native address. The marshaler copies nothing and attaches
        /// no length, so reading from it needs Marshal.Copy or unsafe code with a count obtained
        /// separately. The garbage collector does not manage that memory. The same applies to the
        /// audio, pattern, spectrum, spectrogram, autocorrelation and cepstrum data pointers below.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_video_data_h264(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_matrix_rate_us(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_matrix_data_size(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_matrix_data_dimensions(IntPtr sdk, IntPtr snapshot,
            out uint width_out, out uint height_out);

        /// <summary>
        /// Matrix data is placed with neither a size nor a row_size argument, so the buffer alone
        /// must be large enough for whatever the native side writes at frame_time_us.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_place_matrix_data(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us, IntPtr buffer);

        /// <summary>
        /// This sampling rate is a float, while nl_snapshot_auralized_audio_sample_rate returns an
        /// int. Code that mixes the two needs an explicit conversion from float to int.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_audio_sampling_rate(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_audio_data_size(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_audio_data(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_max_spl_rate_us(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_max_spl_value(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us);

        /// <summary>
        /// The result is a signed long, unlike the unsigned indices used elsewhere here. A negative
        /// value cast to ulong wraps to a very large number, so check its sign before using it as
        /// an index.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern long nl_snapshot_max_spl_location_index(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_snapshot_type(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_leak_detected(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_size_lpmin(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_size_cfm(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_size_kga(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us);

        /// <summary>
        /// The gas temperature comes before frame_time_us here. An integer constant converts
        /// implicitly to UInt64 and a ulong converts implicitly to float, so a swapped call such as
        /// (sdk, snap, frameTime, 20) still compiles and passes the time as the temperature. The
        /// Fahrenheit variant below has the same order.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_size_gs_c(IntPtr sdk, IntPtr snapshot,
            float gas_temp_celsius, UInt64 frame_time_us);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_size_gs_f(IntPtr sdk, IntPtr snapshot,
            float gas_temp_fahrenheit, UInt64 frame_time_us);

        /// <summary>
        /// scale_by_utilization is the last argument and crosses as a 4-byte BOOL. The cost values
        /// are floats, and as in the gas temperature calls, integer arguments convert to them
        /// implicitly.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_cost_energy(IntPtr sdk, IntPtr snapshot,
            float energy_cost, float specific_power, UInt64 frame_time_us, bool scale_by_utilization);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_leak_cost_volume(IntPtr sdk, IntPtr snapshot,
            float volume_cost, UInt64 frame_time_us, bool scale_by_utilization);

        /// <summary>
        /// gas_type is a plain int, the same type nl_snapshot_get_gas_type returns and
        /// nl_snapshot_set_gas_type takes. The mass and volume cost calls differ only in the
        /// meaning of their float cost argument.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_gas_leak_cost_mass(IntPtr sdk, IntPtr snapshot,
            int gas_type, float gas_cost_per_kg, UInt64 frame_time_us, bool scale_by_utilization);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_gas_leak_cost_volume(IntPtr sdk, IntPtr snapshot,
            int gas_type, float gas_cost_per_m3, UInt64 frame_time_us, bool scale_by_utilization);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_get_gas_type(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_gas_type(IntPtr sdk, IntPtr snapshot,
            int gas_type);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_get_allowed_gas_types(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_has_location(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_gps_dilution_of_precision(IntPtr sdk,
            IntPtr snapshot);

        /// <summary>
        /// Latitude and longitude are single-precision floats. Near 51 degrees, adjacent float
        /// values are about 3.8e-6 degrees apart, roughly 0.4 m of latitude, so finer coordinates
        /// are rounded when they cross this boundary.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_latitude(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_longitude(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_latitude(IntPtr sdk, IntPtr snapshot,
            float latitude);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_longitude(IntPtr sdk, IntPtr snapshot,
            float longitude);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_gps_dilution_of_precision(IntPtr sdk,
            IntPtr snapshot, float gps_dilution_of_precision);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_remove_gps_location(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_crest_factor(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_kurtosis(IntPtr sdk, IntPtr snapshot);

        /// <summary>
        /// The indication itself comes from a separate int getter. The bool from this call is the
        /// only signal in this class of whether that int holds a value.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_has_severity_indication(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_severity_indication(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_set_mechanical_analysis_position(IntPtr sdk,
            IntPtr snapshot, UInt64 frame_time_us);

        /// <summary>
        /// Hours, days and weeks are read and written through six independent int calls. Nothing on
        /// the managed side keeps them consistent with each other.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_utilization_hours(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_utilization_days(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_snapshot_utilization_weeks(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_utilization_hours(IntPtr sdk, IntPtr snapshot,
            int hours);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_utilization_days(IntPtr sdk, IntPtr snapshot,
            int days);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_utilization_weeks(IntPtr sdk, IntPtr snapshot,
            int weeks);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_pd_analysis_update_audio(IntPtr sdk, IntPtr snapshot,
            UInt64 frame_time_us);

        /// <summary>
        /// One count call serves two separate pointers, one for x and one for y. Read the same
        /// number of elements from each, taking the count from the same snapshot handle.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern UInt64 nl_snapshot_get_pattern_data_point_count(IntPtr sdk,
            IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_get_pattern_data_points_x(IntPtr sdk,
            IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_get_pattern_data_points_y(IntPtr sdk,
            IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_get_voltage_kv(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_get_cost_mode(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_get_energy_cost(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_get_volume_cost(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_get_mass_cost(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_get_specific_power(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_specific_power(IntPtr sdk, IntPtr snapshot,
            float sp);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_voltage_kv(IntPtr sdk, IntPtr snapshot,
            float voltage_kv);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_get_location(IntPtr sdk, IntPtr snapshot);

        /// <summary>
        /// location is nullable. A null string is marshaled as a null pointer rather than as an
        /// empty string.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_set_location(IntPtr sdk, IntPtr snapshot,
            string? location);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_available_locations_count(IntPtr sdk,
            IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_available_location(IntPtr sdk, IntPtr snapshot,
            ulong index);

        /// <summary>
        /// The index argument is a ulong, as in nl_snapshot_available_location. The result is
        /// itself a ulong count, not a success flag.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_available_location_num_children(IntPtr sdk,
            IntPtr snapshot, ulong index);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_pd_get_classification_count(IntPtr sdk,
            IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_pd_get_classification_name(IntPtr sdk,
            IntPtr snapshot, ulong index);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_pd_get_classification_confidence(IntPtr sdk,
            IntPtr snapshot, ulong index);

        /// <summary>
        /// severity_min_out is copied back whatever the bool says, so the bool, not the float
        /// value, tells the two outcomes apart. The max variant below works the same way.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_pd_get_severity_min_pr(IntPtr sdk, IntPtr snapshot,
            out float severity_min_out);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern bool nl_snapshot_pd_get_severity_max_pr(IntPtr sdk, IntPtr snapshot,
            out float severity_max_out);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_pd_get_description(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public static extern string? nl_snapshot_pd_get_recommendation(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_spectrum_length(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_spectrum_data(IntPtr sdk, IntPtr snapshot);

        /// <summary>
        /// Only an index goes in, so frequencies are looked up one element at a time. A loop over
        /// the whole spectrum makes one native call per index.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_spectrum_frequency_for_index(IntPtr sdk,
            IntPtr snapshot, ulong index);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_spectrogram_width(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_spectrogram_height(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_spectrogram_size(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_spectrogram_data(IntPtr sdk, IntPtr snapshot);

        /// <summary>
        /// Spectrogram rows map to frequencies and columns map to times through two separate calls.
        /// Each takes a ulong position and returns a float.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_spectrogram_frequency_for_row(IntPtr sdk,
            IntPtr snapshot, ulong row);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_spectrogram_time_for_column(IntPtr sdk,
            IntPtr snapshot, ulong column);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_autocorr_length(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_autocorr_data(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_autocorr_time_for_index_s(IntPtr sdk,
            IntPtr snapshot, ulong index);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern ulong nl_snapshot_cepstrum_length(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_snapshot_cepstrum_data(IntPtr sdk, IntPtr snapshot);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern float nl_snapshot_cepstrum_time_for_index_s(IntPtr sdk,
            IntPtr snapshot, ulong index);

        /// <summary>
        /// Like obronex_destroy, this leaves the caller's IntPtr value unchanged. Nothing managed
        /// prevents the same value from being passed to another call afterwards.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_snapshot_destroy(IntPtr sdk, IntPtr snapshot);

        /// <summary>
        /// The session handle returned here is a separate kind of IntPtr from snapshot handles. The
        /// remote control calls take it as their second argument, after sdk.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_remote_control_session_start(IntPtr sdk);

        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_remote_control_session_take_snapshot(IntPtr sdk,
            IntPtr session);

        /// <summary>
        /// The count comes back as an int, and the lookup below takes an int index. This differs
        /// from the ulong counts and indices the snapshot calls use, so no cast is needed between
        /// these two calls.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern int nl_remote_control_session_download_snapshots(IntPtr sdk,
            IntPtr session);

        /// <summary>
        /// The returned IntPtr is not checked by the marshaler. A zero value reaches the caller
        /// unchanged and has to be tested before it is passed to any nl_snapshot call.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr nl_remote_control_session_get_downloaded_snapshot(IntPtr sdk,
            IntPtr session, int index);

        /// <summary>
        /// This takes both sdk and session, so the sdk handle must still be available when the
        /// session is destroyed.
        /// </summary>
        [DllImport("OBRONEX64.dll", CharSet = CharSet.Unicode)]
        public static extern void nl_remote_control_session_destroy(IntPtr sdk, IntPtr session);
    }
}
