// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;
using System.Linq;

namespace Flir.Atlas.Image
{
    /// <summary>
    ///     Object parameters: distance in m, temperatures in kelvin, humidity 0..1, Transmission 0 to take it from the distance
    /// </summary>
    public class ThermalParameters
    {
        double emissivity, distance, reflected, atmospheric, humidity, opticsTemperature, opticsTransmission, reference, transmission;

        public event EventHandler<ImageParametersChangedEventArgs> ImageParametersChanged;

        public double Emissivity { get => emissivity; set => Set(ref emissivity, value); }
        public double Distance { get => distance; set => Set(ref distance, value); }
        public double ReflectedTemperature { get => reflected; set => Set(ref reflected, value); }
        public double AtmosphericTemperature { get => atmospheric; set => Set(ref atmospheric, value); }
        public double RelativeHumidity { get => humidity; set => Set(ref humidity, value); }
        public double ExternalOpticsTemperature { get => opticsTemperature; set => Set(ref opticsTemperature, value); }
        public double ExternalOpticsTransmission { get => opticsTransmission; set => Set(ref opticsTransmission, value); }
        public double ReferenceTemperature { get => reference; set => Set(ref reference, value); }
        public double Transmission { get => transmission; set => Set(ref transmission, value); }

        public bool IsEqual(ThermalParameters other) => Values.SequenceEqual(other.Values);

        /// <summary>
        ///     The values in the order of the FFF OBJECT_PAR record; setting them raises no event
        /// </summary>
        internal double[] Values
        {
            get => new[] { emissivity, distance, reflected, atmospheric, humidity, opticsTemperature, opticsTransmission, reference, transmission };
            set
            {
                emissivity = value[0]; distance = value[1]; reflected = value[2]; atmospheric = value[3]; humidity = value[4];
                opticsTemperature = value[5]; opticsTransmission = value[6]; reference = value[7]; transmission = value[8];
            }
        }

        void Set(ref double field, double value)
        {
            if (field != value)
            {
                field = value;
                ImageParametersChanged?.Invoke(this, new ImageParametersChangedEventArgs());
            }
        }
    }
}
