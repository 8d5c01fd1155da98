using System;

namespace OBRONEX
{
  /// <summary>
  /// Encapsulate a remote control connection to a handheld device.
  /// </summary>
  /// <remarks>
  /// Safe for snapshots to be shared with other RemoteControlSession
  /// that may use the same device, but not safe for them to be shared
  /// amongst threads.
  /// </remarks>
  public class RemoteControlSession
  {
    /// <summary>
    /// Static, so every session shares it. It is separate from Snapshot.snapLock, so session calls
    /// do not serialize with snapshot calls.
    /// </summary>
    private static readonly object rcLock = new object();

    private SDK sdk;
    private IntPtr ptr;
    private IntPtr sdkptr;

    internal RemoteControlSession(SDK sdk, IntPtr sdkptr, IntPtr ptr)
    {
      this.sdk = sdk;
      this.sdkptr = sdkptr;
      this.ptr = ptr;
    }

    /// <summary>
    /// Use the remote control session to trigger a snapshot.
    /// </summary>
    public void TakeSnapshot()
    {
      lock (rcLock)
      {
        NLSDKFFI.nl_remote_control_session_take_snapshot(sdkptr, ptr);
        // The native call returns nothing, so Check is given a null value.
        sdk.Check<object>(null);
      }
    }

  /// <summary>
  /// Use the remote control session to download snapshots.
  /// </summary>
  public int DownloadSnapshots()
  {
    lock (rcLock)
    {
      return sdk.Check(NLSDKFFI.nl_remote_control_session_download_snapshots(sdkptr, ptr));
    }
  }

  /// <summary>
  /// Get one of the snapshots downloaded in a remote control session.
  /// </summary>
  public Snapshot GetDownloadedSnapshot(int index)
  {
    lock (rcLock)
    {
      IntPtr sptr = NLSDKFFI.nl_remote_control_session_get_downloaded_snapshot(sdkptr, ptr, index);
      // The returned Snapshot wraps the native pointer for the given download index.
      return sdk.CreateSnapshot(sptr);
    }
  }

  /// <summary>
  /// Destroy the session.
  /// </summary>
  ~RemoteControlSession()
  {
    // The finalizer runs on the finalizer thread and waits here while any session call holds the
    // shared lock.
    lock (rcLock)
    {
      NLSDKFFI.nl_remote_control_session_destroy(sdkptr, ptr);
    }
  }
  }
}
