/*
 * Wraps a copied object-parameter record and converts its values on each read. The distance is in
 * metres, or in feet when DistanceUnit.Feet is chosen. Reflected and atmospheric temperatures are
 * stored in kelvin and converted to the chosen temperature unit. Emissivity and relative humidity
 * pass through unchanged.
 */
using Flir.Atlas.Image;

namespace ImgProc.Meta
{
    public class ImageParametersMeta
    {
        private readonly FlirFileFormat.OBJECT_PAR_T objectParameters;
        private readonly TemperatureUnit temperatureUnit;
        private readonly DistanceUnit distanceUnit;

        public double Emissivity { get => objectParameters.Emissivity; }

        /// <summary>
        /// 0.3048 metres make one foot, so a stored distance of 3.048 m reads as 10 ft when feet
        /// are selected.
        /// </summary>
        public double ObjectDistance => distanceUnit == DistanceUnit.Feet ? MetricToFeet(objectParameters.ObjectDistance) : objectParameters.ObjectDistance;

        public double ReflectedTemperature => KelvinToCurrentUnit(objectParameters.AmbTemp);

        public double AtmosphericTemperature => KelvinToCurrentUnit(objectParameters.AtmTemp);

        public double RelativeHumidity => objectParameters.RelHum;

        internal ImageParametersMeta(FlirFileFormat.OBJECT_PAR_T objectParameters, TemperatureUnit temperatureUnit, DistanceUnit distanceUnit)
        {
            this.objectParameters = objectParameters;
            this.temperatureUnit = temperatureUnit;
            this.distanceUnit = distanceUnit;
        }

        private static double MetricToFeet(double d) => d / 0.3048;

        /// <summary>
        /// Any unit other than Celsius or Fahrenheit falls to the default branch and returns the
        /// kelvin value as it is.
        /// </summary>
        private double KelvinToCurrentUnit(double kelvin)
        {
            switch (temperatureUnit)
            {
                case TemperatureUnit.Celsius:
                    return TemperatureConverter.KelvinToCelsius(kelvin);
                case TemperatureUnit.Fahrenheit:
                    return TemperatureConverter.KelvinToFahrenheit(kelvin);
                default:
                    return kelvin;
            }
        }
    }
}
