// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Linq;
using Flir.Atlas.Image;

namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     The radiometric model written down at the top of 001_ImgProc's FffFrame.cs
    /// </summary>
    internal static class Radiometry
    {
        static double W(double t) => t * t * t * t;

        static double Tau(ThermalParameters p) => p.Transmission > 0 ? p.Transmission : Math.Exp(-0.005 * p.Distance);

        /// <summary>
        ///     Object temperature t, computed with the parameters from, evaluated with the parameters to
        /// </summary>
        static double Convert(double t, ThermalParameters from, ThermalParameters to)
        {
            double tauFrom = Tau(from), tauTo = Tau(to);
            double measured = tauFrom * (from.Emissivity * W(t) + (1 - from.Emissivity) * W(from.ReflectedTemperature)) + (1 - tauFrom) * W(from.AtmosphericTemperature);
            double obj = ((measured - (1 - tauTo) * W(to.AtmosphericTemperature)) / tauTo - (1 - to.Emissivity) * W(to.ReflectedTemperature)) / to.Emissivity;
            return obj > 0 ? Math.Pow(obj, 0.25) : 0;
        }

        internal static float[] Convert(float[] temperatures, ThermalParameters from, ThermalParameters to)
        {
            if (from.IsEqual(to))
            {
                return temperatures;
            }
            if (to.Emissivity <= 0 || Tau(to) <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(to), "Emissivity and transmission must be above 0");
            }
            return temperatures.Select(t => (float)Convert(t, from, to)).ToArray();
        }
    }
}
