/*
 * Wraps a native library handle that the constructor creates and the finalizer destroys. Loading a
 * snapshot from a path or a stream returns a Snapshot subclass chosen by its native type. The
 * constructor, finalizer, loads and session start make their native calls under the static
 * sdkLock. Loads also take Snapshot.snapLock, always after sdkLock. Native failures are read back
 * as the handle's last-error string and thrown as Exception.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace OBRONEX
{
    public class SDK
    {
        private const int NL_ERROR_NO_ERROR = 0;
        private const int NL_ERROR_OPENING_NLZ = 1;
        private const int NL_ERROR_INVALID_SNAPSHOT = 2;

        private const int NL_SNAPSHOT_TYPE_LEVEL = 0;
        private const int NL_SNAPSHOT_TYPE_LEAK = 1;
        private const int NL_SNAPSHOT_TYPE_PD = 2;
        private const int NL_SNAPSHOT_TYPE_LEAK_SIZE = 3;
        private const int NL_SNAPSHOT_TYPE_MECHANICAL = 4;

        /// <summary>
        /// Native handle from obronex_create, passed to every native call here and handed to each
        /// Snapshot and RemoteControlSession created from this instance.
        /// </summary>
        private IntPtr ptr;

        /// <summary>
        /// Static, so one lock serialises native calls across all SDK instances, not just this one.
        /// </summary>
        private static readonly object sdkLock = new object();

        public SDK()
        {
            lock (sdkLock)
                this.ptr = NLSDKFFI.obronex_create();
        }

        /// <summary>
        /// Finalizers run on the GC's thread, so destroy takes the same lock to avoid overlapping
        /// another instance's native call.
        /// </summary>
        ~SDK()
        {
            lock (sdkLock)
                NLSDKFFI.obronex_destroy(this.ptr);
        }

        public Snapshot LoadSnapshot(String file)
        {
            lock (sdkLock)
            {
                IntPtr snapshotPtr;
                // Lock order is sdkLock then snapLock; taking them in the opposite order elsewhere
                // could deadlock.
                lock (Snapshot.snapLock)
                {
                    if (NLSDKFFI.obronex_load_snapshot(this.ptr, file, out snapshotPtr))
                        return CreateSnapshot(snapshotPtr);
                    throw new Exception(NLSDKFFI.obronex_get_last_error(this.ptr));
                }
            }
        }

        public Snapshot LoadSnapshot(Stream stream)
        {
            lock (sdkLock)
            {
                IntPtr snapshotPtr;
                lock (Snapshot.snapLock)
                {
                    // Reads the caller's stream from its current position to the end into memory;
                    // the caller's stream is not disposed.
                    MemoryStream inputStream = new MemoryStream();
                    stream.CopyTo(inputStream);

                    byte[] buffer;
                    UIntPtr length;
                    try
                    {
                        // GetBuffer returns the internal array, which can be longer than the data,
                        // so the length comes from Length: 1000 bytes written may sit in a
                        // 1024-byte buffer, and only 1000 are passed.
                        length = new UIntPtr(Convert.ToUInt64(inputStream.Length));
                        buffer = inputStream.GetBuffer();
                    }
                    catch (System.NotSupportedException)
                    {
                        // Fallback copy whose length is exactly the bytes written.
                        buffer = inputStream.ToArray();
                        length = new UIntPtr(Convert.ToUInt64(buffer.Length));
                    }

                    // Pinning keeps the GC from moving the array while native code reads it by
                    // address; the finally frees the pin on both success and throw.
                    var pinned = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                    try
                    {
                        if (NLSDKFFI.obronex_load_snapshot_memory(this.ptr, pinned.AddrOfPinnedObject(), length, out snapshotPtr))
                            return CreateSnapshot(snapshotPtr);
                        throw new Exception(NLSDKFFI.obronex_get_last_error(this.ptr));
                    }
                    finally
                    {
                        pinned.Free();
                    }
                }
            }
        }

        internal Snapshot CreateSnapshot(IntPtr snapshotPtr)
        {
            // LEVEL, LEAK_SIZE and any unlisted type fall through to the base Snapshot, so type 3
            // yields a plain Snapshot.
            int type = NLSDKFFI.nl_snapshot_snapshot_type(this.ptr, snapshotPtr);

            if (type == NL_SNAPSHOT_TYPE_LEAK)
                return new LeakSnapshot(this, this.ptr, snapshotPtr);
            else if (type == NL_SNAPSHOT_TYPE_PD)
                return new PdSnapshot(this, this.ptr, snapshotPtr);
            else if (type == NL_SNAPSHOT_TYPE_MECHANICAL)
                return new MechanicalSnapshot(this, this.ptr, snapshotPtr);
            else
                return new Snapshot(this, this.ptr, snapshotPtr);
        }

        public RemoteControlSession StartRemoteControlSession()
        {
            lock (sdkLock)
            {
                IntPtr sessionPtr = NLSDKFFI.nl_remote_control_session_start(this.ptr);
                return new RemoteControlSession(this, this.ptr, sessionPtr);
            }
        }

        // Hack for returning a value and checking for errors at the same time.
        // This just looks for errors and passes the value through otherwise.
        internal T Check<T>(T value)
        {
            // The value argument is evaluated before Check runs, so the native call has already
            // happened; any non-empty last error throws, otherwise the value passes through
            // unchanged.
            String lastError = NLSDKFFI.obronex_get_last_error(this.ptr);
            if (lastError != "")
                throw new Exception(lastError);
            return value;
        }

        internal String LastError()
        {
            return NLSDKFFI.obronex_get_last_error(this.ptr);
        }
    }
}
