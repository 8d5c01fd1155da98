// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Atlas.Image.Measurements
{
    /// <summary>
    ///     Which value of a shape a delta measurement takes
    /// </summary>
    public enum MeasurementValueType
    {
        Min,
        Max,
        Avg
    }
}
