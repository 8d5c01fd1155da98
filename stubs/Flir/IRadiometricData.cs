// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Cronos.IR.Formats
{
    /// <summary>
    ///     Object parameters that replace the image's own ones in a measurement: distance in m, temperature in kelvin
    /// </summary>
    public interface IRadiometricData
    {
        double Distance { get; }
        double Emissivity { get; }
        double ReflectedTemperature { get; }
    }
}
