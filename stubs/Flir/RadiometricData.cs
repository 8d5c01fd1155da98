// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using Flir.Cronos.IR.Formats;

namespace Flir.Cronos.Measurements
{
    public class RadiometricData : IRadiometricData
    {
        public double Distance { get; set; }
        public double Emissivity { get; set; }
        public double ReflectedTemperature { get; set; }
    }
}
