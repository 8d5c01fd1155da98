using System;

namespace OBRONEX
{
  /// <summary>
  /// Managed wrapper around a native mechanical snapshot handle. Native calls are serialized on the
  /// shared Snapshot.snapLock.
  /// </summary>
  public class MechanicalSnapshot : Snapshot
  {
    private SDK sdk;
    private IntPtr sdkptr;
    private IntPtr ptr;

    internal MechanicalSnapshot(SDK sdk, IntPtr sdkptr, IntPtr ptr)
        : base(sdk, sdkptr, ptr)
    {
      this.sdk = sdk;
      this.sdkptr = sdkptr;
      this.ptr = ptr;
    }

    /// <summary>
    /// Dispose of the MechanicalSnapshot by freeing the native resources
    /// </summary>
    public new void Dispose()
    {
      // This method hides the base Dispose with 'new', so a Snapshot-typed reference calls the
      // base version instead.
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Setting the time will enable analysis data
    /// Not possible to call real time methods like AcousticPressure
    /// on a MechanicalSnapshot if this is called after creation of the MechanicalSnapshot.
    ///
    /// This method can only be called if the MechanicalSnapshot has valid audio
    /// Attempting to call this method when the MechanicalSnapshot does not have
    /// audio will cause an exception. It can be reasonably expected that the
    /// MechanicalSnapshot does not have audio after a call to GetPreviousSnapshot
    /// or calling GetCurrentSpectrums on a MechanicalSnapshot
    /// </summary>
    /// <param name="time">The Time to analyze</param>
    /// <returns>True on success, throws otherwise</returns>
    public bool SetAnalysisPosition(TimeSpan time)
    {
      lock (Snapshot.snapLock)
      {
        // Positions earlier than 500 ms are raised to 500 ms, including negative ones. The native
        // side therefore always gets at least 500,000 microseconds, and the conversion cannot
        // overflow on the low side.
        double t = Math.Max(time.TotalMilliseconds, 500);
        return sdk.Check(NLSDKFFI.nl_snapshot_set_mechanical_analysis_position(sdkptr, ptr, Convert.ToUInt64(t * 1000)));
      }
    }

    /// <summary>
    /// SetAnalysisPosition should be called before getting this value
    /// </summary>
    /// <returns>The crest factor of the Mechanical Snapshot</returns>
    public float CrestFactor
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          return sdk.Check(NLSDKFFI.nl_snapshot_crest_factor(sdkptr, ptr));
        }
      }
    }

    /// <summary>
    /// SetAnalysisPosition should be called before getting this value
    /// </summary>
    /// <returns>The kurtosis of the Mechanical Snapshot</returns>
    public float Kurtosis
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          return sdk.Check(NLSDKFFI.nl_snapshot_kurtosis(sdkptr, ptr));
        }
      }
    }

    /// <summary>
    /// SetAnalysisPosition should be called before getting this value.
    /// </summary>
    public bool HasSeverityIndication
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          return sdk.Check(NLSDKFFI.nl_snapshot_has_severity_indication(sdkptr, ptr));
        }
      }
    }

    /// <summary>
    /// Backed by short so that NOT_AVAILABLE can be -1.
    /// </summary>
    public enum MechAnalysisSeverityIndication : short
    {
      NOT_AVAILABLE = -1,
      NO_FAULT_DETECTED = 0,
      POTENTIAL_FAULT_DETECTED = 1
    }

    /// <summary>
    /// Severity indication value.
    /// SetAnalysisPosition should be called before getting this value
    /// </summary>
    public MechAnalysisSeverityIndication SeverityIndication
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          // The cast does not validate, so an unlisted native code becomes an undefined enum
          // value.
          return (MechAnalysisSeverityIndication) (short) sdk.Check(NLSDKFFI.nl_snapshot_severity_indication(sdkptr, ptr));
        }
      }
    }
  }
}
