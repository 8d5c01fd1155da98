/*
 * The base type holds only a settable name. The spot subtype adds pixel coordinates and a thermal
 * value, which are fixed when it is built.
 */
using Flir.Atlas.Image;

namespace ImgProc.Meta
{
    public class MeasurementMeta
    {

        internal MeasurementMeta(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
    public class MeasurementSpotMeta : MeasurementMeta
    {
        public MeasurementSpotMeta(int x, int y, ThermalValue value, string name) : base(name)
        {
            X = x;
            Y = y;
            Measurement = value;
        }
        public int X { get; }
        public int Y { get; }

        public ThermalValue Measurement { get; }
    }
}
