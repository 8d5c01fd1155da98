/*
 * Exposes a native snapshot's voltage, location, pattern points and classification results to
 * managed callers, with every native call made while holding the shared Snapshot.snapLock. The
 * pattern and classification reads first push a time to the native analysis, converted from
 * milliseconds to microseconds, and then read a count followed by values at each index, so the
 * values reflect that update. The constructor stores its own copies of the SDK and both handles
 * for these calls, alongside the base class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace OBRONEX
{
  public class PdSnapshot : Snapshot
  {
    private SDK sdk;
    private IntPtr sdkptr;
    private IntPtr ptr;

    internal PdSnapshot(SDK sdk, IntPtr sdkptr, IntPtr ptr)
        : base(sdk, sdkptr, ptr)
    {
      this.sdk = sdk;
      this.sdkptr = sdkptr;
      this.ptr = ptr;
    }

    /// <summary>
    /// Dispose of the PdSnapshot by freeing the native resources
    /// </summary>
    public new void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    public float VoltageInKilovolts
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          return (float) sdk.Check(NLSDKFFI.nl_snapshot_get_voltage_kv(sdkptr, ptr));
        }
      }
      set
      {
        lock (Snapshot.snapLock)
        {
          NLSDKFFI.nl_snapshot_set_voltage_kv(sdkptr, ptr, value);
        }
      }
    }

    public string Location
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          return sdk.Check(NLSDKFFI.nl_snapshot_get_location(sdkptr, ptr));
        }
      }
      set
      {
        lock (Snapshot.snapLock)
        {
          NLSDKFFI.nl_snapshot_set_location(sdkptr, ptr, value);
        }
      }
    }

    /// <summary>
    /// Returns the available locations in a tree structure.
    /// </summary>
    public IEnumerable<PdLocationEntry> AvailableLocationEntries
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          List<PdLocationEntry> locs = new List<PdLocationEntry>();
          // The native count is queried again on every iteration. Holding snapLock keeps other
          // wrapper calls from running between the count and the per-index reads.
          for (ulong i=0;i<NLSDKFFI.nl_snapshot_available_locations_count(sdkptr, ptr); i++)
          {
            var loc = NLSDKFFI.nl_snapshot_available_location(sdkptr, ptr, i);
            var numChildren = NLSDKFFI.nl_snapshot_available_location_num_children(sdkptr, ptr, i);
            locs.Add(new PdLocationEntry { Location=loc, NumChildren=numChildren });
          }
          return locs;
        }
      }
    }

    /// <summary>
    /// Returns a count-by-2 array in which column 0 is x and column 1 is y. It first updates the
    /// analysis to end; for example, an end of 2.5 s is sent as 2,500,000 microseconds.
    /// </summary>
    public float[,] GetPdPattern(TimeSpan start, TimeSpan end)
    {
      lock (Snapshot.snapLock)
      {
        // force analysis update
        NLSDKFFI.nl_snapshot_pd_analysis_update_audio(sdkptr, ptr, Convert.ToUInt64(end.TotalMilliseconds*1000));

        // Convert.ToInt32 throws OverflowException if the native count exceeds int.MaxValue.
        int count = Convert.ToInt32(NLSDKFFI.nl_snapshot_get_pattern_data_point_count(sdkptr, ptr));
        if (count == 0)
        {
          // With no points, the method still returns a rank-2 array whose second dimension is 2.
          // Callers can rely on that shape even when it is empty.
          return new float[0,2];
        }

        float[] x = new float[count];
        float[] y = new float[count];

        // Marshal.Copy reads exactly count floats from each native buffer, so each buffer must
        // hold at least count values.
        Marshal.Copy(NLSDKFFI.nl_snapshot_get_pattern_data_points_x(sdkptr, ptr), x, 0, count);
        Marshal.Copy(NLSDKFFI.nl_snapshot_get_pattern_data_points_y(sdkptr, ptr), y, 0, count);

        // transform to 2D array
        float[,] xy = new float[count, 2];
        for (int i = 0; i < count; i++)
        {
          xy[i, 0] = x[i];
          xy[i, 1] = y[i];
        }

        return xy;
      }
    }

    /// <summary>
    /// Maps each classification name to its confidence after updating the analysis to the given
    /// time.
    /// </summary>
    public IDictionary<string, float> PdClassification(TimeSpan time)
    {
      lock (Snapshot.snapLock)
      {
        // force detection update
        NLSDKFFI.nl_snapshot_pd_analysis_update_audio(sdkptr, ptr, Convert.ToUInt64(time.TotalMilliseconds*1000));

        int count = Convert.ToInt32(NLSDKFFI.nl_snapshot_pd_get_classification_count(sdkptr, ptr));
        Dictionary<string, float> result = new Dictionary<string, float>();
        for (int i = 0; i < count; i++)
        {
          string category = NLSDKFFI.nl_snapshot_pd_get_classification_name(sdkptr, ptr, Convert.ToUInt64(i));
          float confidence = NLSDKFFI.nl_snapshot_pd_get_classification_confidence(sdkptr, ptr, Convert.ToUInt64(i));
          // Dictionary.Add throws ArgumentException if the native side reports the same name at
          // two indices.
          result.Add(category, confidence);
        }

        return result;
      }
    }

    public float SeverityMinPr
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          float sev = 0.0f;
          // The result comes from the out parameter, which starts at 0. The value returned by
          // Check is discarded here.
          sdk.Check(NLSDKFFI.nl_snapshot_pd_get_severity_min_pr(sdkptr, ptr, out sev));
          return sev;
        }
      }
    }

    public float SeverityMaxPr
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          float sev = 0.0f;
          sdk.Check(NLSDKFFI.nl_snapshot_pd_get_severity_max_pr(sdkptr, ptr, out sev));
          return sev;
        }
      }
    }

    /// <summary>
    /// Expose the PD classification's description.
    /// </summary>
    public string Description
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          return sdk.Check(NLSDKFFI.nl_snapshot_pd_get_description(sdkptr, ptr));
        }
      }
    }

    /// <summary>
    /// Expose the PD classification's recommendation.
    /// </summary>
    public string Recommendation
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          return sdk.Check(NLSDKFFI.nl_snapshot_pd_get_recommendation(sdkptr, ptr));
        }
      }
    }

    /// <summary>
    /// Builds a one-element list that pairs end with the classification computed at end.
    /// </summary>
    public IEnumerable<Tuple<TimeSpan, IDictionary<string, float>>> PdClassifications(TimeSpan start, TimeSpan end)
    {
      // this is an one shot measurement
      List<Tuple<TimeSpan, IDictionary<string, float>>> result = new List<Tuple<TimeSpan, IDictionary<string, float>>>();
      result.Add(Tuple.Create(end, PdClassification(end)));
      return result;
    }
  }
}
