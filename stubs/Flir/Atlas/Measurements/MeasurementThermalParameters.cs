// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Atlas.Image.Measurements
{
    /// <summary>
    ///     Object parameters of a shape, used instead of the image's when UseCustomObjectParameters is set
    /// </summary>
    public class MeasurementThermalParameters : ThermalParameters
    {
        public bool UseCustomObjectParameters { get; set; }
    }
}
