using Flir.Atlas.Image;

namespace ImgProc.Meta
{
    public class ImageParametersMeta
    {
        private readonly FlirFileFormat.OBJECT_PAR_T imageParameters;
        private readonly TemperatureUnit temperatureUnit;
        private readonly DistanceUnit distanceUnit;

        public double Emissivity { get => imageParameters.Emissivity; }

        public double ObjectDistance => distanceUnit == DistanceUnit.Feet ? MetricToFeet(imageParameters.ObjectDistance) : imageParameters.ObjectDistance;

        public double ReflectedTemperature => KelvinToCurrentUnit(imageParameters.AmbTemp);

        public double AtmosphericTemperature => KelvinToCurrentUnit(imageParameters.AtmTemp);

        public double RelativeHumidity => imageParameters.RelHum;

        internal ImageParametersMeta(FlirFileFormat.OBJECT_PAR_T imageParameters, TemperatureUnit temperatureUnit, DistanceUnit distanceUnit)
        {
            this.imageParameters = imageParameters;
            this.temperatureUnit = temperatureUnit;
            this.distanceUnit = distanceUnit;
        }

        private static double MetricToFeet(double d) => d / 0.3048;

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
