using System;
using System.Collections.Generic;

namespace OBRONEX
{
  /// <summary>
  /// Managed wrapper around a native leak snapshot handle. Every native call is made while holding
  /// the shared Snapshot.snapLock, so calls from all snapshots run one at a time.
  /// </summary>
  public class LeakSnapshot : Snapshot
  {
    private SDK sdk;
    private IntPtr sdkptr;
    private IntPtr ptr;
    /// <summary>
    /// Converts between kW/(m3/min) and kW/cfm. For example, 7.8 kW/(m3/min) divided by 0.3545454
    /// gives 22.0 kW/cfm, and 22.0 multiplied back gives 7.8.
    /// </summary>
    public const double SPECIFIC_POWER_MULTIPLIER = 0.3545454;

    internal LeakSnapshot(SDK sdk, IntPtr sdkptr, IntPtr ptr)
        : base(sdk, sdkptr, ptr)
    {
      this.sdk = sdk;
      this.sdkptr = sdkptr;
      this.ptr = ptr;
    }

    /// <summary>
    /// Dispose of the LeakSnapshot by freeing the native resources
    /// </summary>
    public new void Dispose()
    {
      // This method hides the base Dispose with 'new' rather than overriding it, so a call made
      // through a Snapshot-typed reference does not reach it.
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    public enum GasTypes : ushort
    {
      AIR = 0,
      SULPHUR_HEXAFLUORIDE_DEPRECATED_DO_NOT_DISPLAY = 1,
      HYDROGEN = 2,
      CARBON_DIOXIDE = 3,
      METHANE = 4,
      HYDROCARBONS = 5,
      HELIUM = 6,
      ARGON = 7,
      AMMONIA = 8,
      NITROGEN = 9,
      STEAM = 10,
      OTHER = 11
    }

    public enum HeatmapColorMode : ushort
    {
      DEFAULT = 0,
      LOCATION = 1,
      STRENGTH = 2
    }

    public void SetHeatmapColorMode(HeatmapColorMode mode)
    {
      lock (Snapshot.snapLock)
      {
        NLSDKFFI.nl_snapshot_set_heatmap_colormode(sdkptr, ptr, (ushort)mode);
      }
    }

    /// <summary>
    /// Specific Power given in kilowatts / (cubic meter / minute)
    /// </summary>
    public float SpecificPower()
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_get_specific_power(sdkptr, ptr));
      }
    }

    /// <summary>
    /// Setting Specific Power using kilowatts / (cubic meter / minute)
    /// </summary>
    /// <param name="sp">Specific Power Value, in kw / (m3/min)</param>
    public void SpecificPower(float sp)
    {
      lock (Snapshot.snapLock)
      {
        NLSDKFFI.nl_snapshot_set_specific_power(sdkptr, ptr, sp);
      }
    }
    /// <summary>
    /// Specific Power given in kilowatts / (cubic foot / min)
    /// </summary>
    public float SpecificPowerCfm()
    {
      // The getter rounds to one decimal but the setter does not round. A value written with
      // SpecificPowerCfm(float) can therefore read back slightly different.
      return (float)toFixed((SpecificPower() / LeakSnapshot.SPECIFIC_POWER_MULTIPLIER), 1);
    }
    /// <summary>
    /// Setting Specific Power using kilowatts / (cubic foot / min)
    /// </summary>
    /// <param name="sp">Specific Power Value, in kw / (cfm)</param>
    public void SpecificPowerCfm(float sp)
    {
      SpecificPower(sp * (float) LeakSnapshot.SPECIFIC_POWER_MULTIPLIER);
    }

    public string CostMode
    {
      get
      {
        lock (Snapshot.snapLock)
        {
          // kWhUsed compares this value against "energy" with an ordinal, case-sensitive match.
          return sdk.Check(NLSDKFFI.nl_snapshot_get_cost_mode(sdkptr, ptr));
        }
      }
    }

    /// <summary>
    /// Energy Cost
    /// </summary>
    public float EnergyCost()
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_get_energy_cost(sdkptr, ptr));
      }
    }

    /// <summary>
    /// Volume Cost, denominated in currency/cubic meter
    /// </summary>
    public float VolumeCost()
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_get_volume_cost(sdkptr, ptr));
      }
    }

    /// <summary>
    /// Mass Cost, if the current snapshot gas is weighted by mass. Denominated in currency units/kilogram
    /// </summary>
    public float MassCost()
    {
      lock(Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_get_mass_cost(sdkptr, ptr));
      }
    }

    /// <summary>
    /// Gas Type of snapshot
    /// </summary>
    public GasTypes GasType()
    {
      lock (Snapshot.snapLock)
      {
        // The cast does not validate the value. A code outside GasTypes comes back as an undefined
        // enum value instead of throwing.
        return (GasTypes) (UInt16) sdk.Check(NLSDKFFI.nl_snapshot_get_gas_type(sdkptr, ptr));
      }
    }

    /// <summary>
    /// Set Gas Type to specified gas
    /// </summary>
    /// <param name="gas_type">Gas Type value</param>
    public void GasType(GasTypes gas_type)
    {
      lock (Snapshot.snapLock)
      {
        NLSDKFFI.nl_snapshot_set_gas_type(sdkptr, ptr, (UInt16)gas_type);
      }
    }

    /// <summary>
    /// Gets the list of available gas types for the Snapshot.
    /// </summary>
    /// <returns>Returns the current list of all allowed gas types for this Snapshot.</returns>
    public List<GasTypes> AllowedGasTypes()
    {
      lock (Snapshot.snapLock)
      {
        List<GasTypes> gasTypes = new List<GasTypes>();

        // The native side returns gas names joined by commas. An empty string gives an empty list.
        string gasList = NLSDKFFI.nl_snapshot_get_allowed_gas_types(sdkptr, ptr);

        if (gasList.Length == 0)
        {
          return gasTypes;
        }

        foreach (string gas in gasList.Split(','))
        {
          GasTypes types;
          // Tokens that fail to parse are skipped silently, and duplicates are kept. Enum.TryParse
          // also accepts numeric tokens, including numbers that are not declared members.
          if (Enum.TryParse(gas, out types))
          {
            gasTypes.Add(types);
          }
        }

        return gasTypes;
      }
    }

    /// <summary>
    /// Gets the total cost of a leak over a given time. Only valid to call after UpdateAudioPosition().
    /// </summary>
    /// <param name="time">The total time of leakage</param>
    /// <param name="gas_type">The type of gas (AIR, HYDROGEN, HELIUM, METHANE, NITROGEN) that was leaking.</param>
    /// <param name="gas_cost_per_kg">The cost of one kg of the gas that is leaking.</param>
    /// <returns>Dollar Cost of leak through given time</returns>
    [Obsolete("DEPRECATED. This method is identical to GasLeakCostMass(), which should be used instead for clarity.")]
    public float GasLeakCost(TimeSpan time, GasTypes gas_type, float gas_cost_per_kg, bool scale_by_utilization=false)
    {
      // Forwards unchanged, so the result is the same as GasLeakCostMass.
      return GasLeakCostMass(time, gas_type, gas_cost_per_kg, scale_by_utilization);
    }

    /// <summary>
    /// Gets the total cost of a leak over a given time. Only valid to call after UpdateAudioPosition().
    /// </summary>
    /// <param name="time">The total time of leakage</param>
    /// <param name="gas_type">The type of gas (AIR, HYDROGEN, HELIUM, METHANE, NITROGEN) that was leaking.</param>
    /// <param name="gas_cost_per_kg">The cost of one kg of the gas that is leaking.</param>
    /// <returns>Dollar Cost of leak through given time</returns>
    public float GasLeakCostMass(TimeSpan time, GasTypes gas_type, float gas_cost_per_kg, bool scale_by_utilization=false)
    {
      lock (Snapshot.snapLock)
      {
        // The time is passed in microseconds, so 1.5 s becomes 1,500,000. Convert.ToUInt64 throws
        // OverflowException for a time below -0.5 microseconds. The same conversion is used by
        // every time-taking call in this class.
        return sdk.Check(NLSDKFFI.nl_snapshot_gas_leak_cost_mass(sdkptr, ptr, (ushort) gas_type, gas_cost_per_kg, Convert.ToUInt64(time.TotalMilliseconds*1000), scale_by_utilization));
      }
    }

    /// <summary>
    /// Gets the total cost of a leak over a given time. Only valid to call after UpdateAudioPosition().
    /// </summary>
    /// <param name="time">The total time of leakage</param>
    /// <param name="gas_type">The type of gas (AIR, HYDROGEN, HELIUM, METHANE, NITROGEN) that was leaking.</param>
    /// <param name="gas_cost_per_m3">The cost of one m^3 of the gas that is leaking.</param>
    /// <returns>Dollar Cost of leak through given time</returns>
    public float GasLeakCostVolume(TimeSpan time, GasTypes gas_type, float gas_cost_per_m3, bool scale_by_utilization=false)
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_gas_leak_cost_volume(sdkptr, ptr, (ushort) gas_type, gas_cost_per_m3, Convert.ToUInt64(time.TotalMilliseconds*1000), scale_by_utilization));
      }
    }

    /// <summary>
    /// Get Leak Size in liters per minute.
    /// </summary>
    /// <param name="time">The total time of leakage</param>
    /// <returns>Leak Size in liters per minute.</returns>
    public float LeakSizeLpmin(TimeSpan time)
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_leak_size_lpmin(sdkptr, ptr, Convert.ToUInt64(time.TotalMilliseconds*1000)));
      }
    }

    /// <summary>
    /// Get Leak Size in cubic feet per minute.
    /// </summary>
    /// <param name="time">The total time of leakage</param>
    /// <returns>Leak Size in cubic feet per minute.</returns>
    public float LeakSizeCfm(TimeSpan time)
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_leak_size_cfm(sdkptr, ptr, Convert.ToUInt64(time.TotalMilliseconds*1000)));
      }
    }

    /// <summary>
    /// Get Leak Size by mass.
    /// </summary>
    /// <param name="time">The total time of leakage</param>
    /// <returns>Leak Size by mass.</returns>
    public float LeakSizeKga(TimeSpan time)
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_leak_size_kga(sdkptr, ptr, Convert.ToUInt64(time.TotalMilliseconds*1000)));
      }
    }

    /// <summary>
    /// Get Leak Size in standard liters per second for a given celsius.
    /// </summary>
    /// <param name="time">The total time of leakage</param>
    /// <param name="gasTempInCelsius">Temperature for conversion calculations.</param>
    /// <returns>Leak Size in standard liters per second.</returns>
    public float LeakSizeGsCelsius(TimeSpan time, float gasTempInCelsius)
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_leak_size_gs_c(
            sdkptr, ptr, gasTempInCelsius,
            Convert.ToUInt64(time.TotalMilliseconds*1000)));
      }
    }

    /// <summary>
    /// Get Leak Size in standard liters per second for a given fahrenheit.
    /// </summary>
    /// <param name="time">The total time of leakage</param>
    /// <param name="gasTempInFahrenheit">Temperature for conversion calculations.</param>
    /// <returns>Leak Size in standard liters per second.</returns>
    public float LeakSizeGsFahrenheit(TimeSpan time, float gasTempInFahrenheit)
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_leak_size_gs_f(
            sdkptr, ptr, gasTempInFahrenheit, Convert.ToUInt64(time.TotalMilliseconds*1000)));
      }
    }

    /// <summary>
    /// Gets the total dollar cost of a leak over a given time. Only valid to call after UpdateAudioPosition().
    /// </summary>
    /// <param name="time">The total time over which the leakage was measured</param>
    /// <param name="energyCost">The cost of one kilowatt based on meter/min</param>
    /// <param name="specificPower">Specific power that was used to measure leak, in kw / (m^3/min)</param>
    /// <param name="scale_by_utilization">Scale the calculated cost by the utilization hours, days, and weeks configured in the snapshot.</param>
    /// <returns>Dollar cost of leak through given time</returns>
    public float LeakCostEnergy(TimeSpan time, float energyCost, float specificPower, bool scale_by_utilization=false)
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_leak_cost_energy(sdkptr, ptr, energyCost, specificPower, Convert.ToUInt64(time.TotalMilliseconds*1000), scale_by_utilization));
      }
    }

    /// <summary>
    /// Gets the total dollar cost of a leak over a given time. Only valid to call after UpdateAudioPosition().
    /// </summary>
    /// <param name="time">The total time over which the leakage was measured</param>
    /// <param name="volumeCost">The cost of one cubic meter based on meter/min</param>
    /// <param name="scale_by_utilization">Scale the calculated cost by the utilization hours, days, and weeks configured in the snapshot.</param>
    /// <returns>Dollar cost of leak through given time</returns>
    public float LeakCostVolume(TimeSpan time, float volumeCost, bool scale_by_utilization=false)
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_leak_cost_volume(sdkptr, ptr, volumeCost, Convert.ToUInt64(time.TotalMilliseconds*1000), scale_by_utilization));
      }
    }

    /// <summary>
    /// Takes the same microsecond position as the leak size and cost calls.
    /// </summary>
    public bool LeakDetected(TimeSpan time)
    {
      lock (Snapshot.snapLock)
      {
        return sdk.Check(NLSDKFFI.nl_snapshot_leak_detected(sdkptr, ptr, Convert.ToUInt64(time.TotalMilliseconds*1000)));
      }
    }

    /// <summary>
    /// Gets the utilization hours.
    /// </summary>
    /// <returns>The utilization hours.</returns>
    public int UtilizationHours
    {
      get
      {
        lock (Snapshot.snapLock)
        {
        return sdk.Check(NLSDKFFI.nl_snapshot_utilization_hours(sdkptr, ptr));
        }
      }

      set
      {
        lock (Snapshot.snapLock)
        {
        NLSDKFFI.nl_snapshot_set_utilization_hours(sdkptr, ptr, value);
        }
      }
    }

    /// <summary>
    /// Gets the utilization days.
    /// </summary>
    /// <returns>The utilization days.</returns>
    public int UtilizationDays
    {
      get
      {
        lock (Snapshot.snapLock)
        {
        return sdk.Check(NLSDKFFI.nl_snapshot_utilization_days(sdkptr, ptr));
        }
      }

      set
      {
        lock (Snapshot.snapLock)
        {
        NLSDKFFI.nl_snapshot_set_utilization_days(sdkptr, ptr, value);
        }
      }
    }

    /// <summary>
    /// Gets the utilization weeks.
    /// </summary>
    /// <returns>The utilization weeks.</returns>
    public int UtilizationWeeks
    {
      get
      {
        lock (Snapshot.snapLock)
        {
        return sdk.Check(NLSDKFFI.nl_snapshot_utilization_weeks(sdkptr, ptr));
        }
      }

      set
      {
        lock (Snapshot.snapLock)
        {
        NLSDKFFI.nl_snapshot_set_utilization_weeks(sdkptr, ptr, value);
        }
      }
    }

    /// <summary>
    /// Midpoint values round away from zero, so 12.5 becomes 13 instead of the banker's 12.
    /// </summary>
    private double toFixed(double value, int decimalPlaces)
    {
      return Math.Round(value, decimalPlaces, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Returns the estimated Energy Consumed in kWh.
    /// </summary>
    /// <returns>Return kiloWatts/hour.</returns>
    public float kWhUsed(TimeSpan time, float specificPower_kWm3min)
    {
      // Returns 0 when there is no positive leak size or when the cost mode is not energy. Either
      // way, CO2Cost also returns 0.
      double size_lpmin = (double)LeakSizeLpmin(time);
      if (size_lpmin <= 0)
        return 0;
      if (CostMode != "energy")
        return 0;

      double sp = (double)specificPower_kWm3min;
      int utilHours = UtilizationHours;
      int utilDays = UtilizationDays;
      int utilWeeks = UtilizationWeeks;

      // Scales the 8760 hours of a year by the utilization fractions. Full use (24 h, 7 d, 52 w)
      // gives exactly 8760, and 8 h, 5 d, 50 w gives about 2005.5 h.
      double durationHours = ((double)utilHours/24) * ((double)utilDays/7) * ((double)utilWeeks/52) * 8760;
      // Dividing L/min by 1000 gives m3/min, and multiplying by kW/(m3/min) gives kW. For example,
      // 500 L/min at 6 is 3 kW, or 26280 kWh over 8760 h.
      double kwh = ((size_lpmin / 1000) * sp) * durationHours;

      // Rounded to whole kWh, midpoint away from zero.
      return (float) toFixed(kwh, 0);
    }

    /// <summary>
    /// Returns the estimated CO2 emission costs. Specific Power and CO2 Cost Per KWh can be either set
    /// by the user to a certain value (e.g. from the end users local utilities provider) or taken from
    /// default values
    /// </summary>
    /// <param name="time">Audio Position for LeakAnalysis</param>
    /// <param name="specificPower_kWm3min">Specific Power used for calculatation</param>
    /// <param name="CO2cost_kg_per_kWh">CO2 Cost per kWh</param>
    /// <returns>CO2 cost in kgCO2 based on the last calculation up to the given point in time</returns>
    public float CO2Cost(TimeSpan time, float specificPower_kWm3min, float CO2cost_kg_per_kWh)
    {
      // calculate total energy used up to now
      float kWh = kWhUsed(time, specificPower_kWm3min);
      // Multiplies the already rounded kWh, so any rounding error scales with the CO2 factor.
      float cost = kWh * CO2cost_kg_per_kWh;
      return cost;
    }
  }
}
