// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Atlas.Image.Measurements
{
    /// <summary>
    ///     Whether a shape keeps object parameters of its own: ImgProc's time-temperature plot does not recompute such a
    ///     shape when the image's parameters change. The stand-in measures every shape with the image's parameters.
    /// </summary>
    public class MeasurementThermalParameters
    {
        public bool UseCustomObjectParameters { get; set; }
    }
}
