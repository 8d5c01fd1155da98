// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using Flir.Cronos.IR.Formats;

namespace Flir.Atlas.Image
{
    public class ThermalValue
    {
        public ThermalValue(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static ThermalValueState ConvertFromIRValueState(IRValueState state)
        {
            return state == IRValueState.Valid ? ThermalValueState.Valid : ThermalValueState.Invalid;
        }
    }
}
