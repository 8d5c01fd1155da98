// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Atlas.Image.Measurements
{
    public class MeasurementEllipse : MeasurementRectangularShape
    {
    }
}
