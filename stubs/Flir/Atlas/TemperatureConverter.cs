// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Atlas.Image
{
    public static class TemperatureConverter
    {
        public static double KelvinToCelsius(double kelvin) => kelvin - 273.15;

        public static double KelvinToFahrenheit(double kelvin) => kelvin * 9 / 5 - 459.67;
    }
}
