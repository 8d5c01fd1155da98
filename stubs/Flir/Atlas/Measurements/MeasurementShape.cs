// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
using System;

namespace Flir.Atlas.Image.Measurements
{
    public abstract class MeasurementShape
    {
        internal MeasurementShapeCollection Owner;

        public Guid Identity { get; } = Guid.NewGuid();

        public string Name { get; internal set; }

        /// <summary>
        ///     Keeps changes from raising the collection's Changed event
        /// </summary>
        public bool IsSilent { get; set; }

        public MeasurementThermalParameters ThermalParameters { get; } = new MeasurementThermalParameters();

        /// <summary>
        ///     Same kind and same place
        /// </summary>
        public abstract bool IsEqual(MeasurementShape other);

        /// <summary>
        ///     Takes the place of a shape of the same kind
        /// </summary>
        public abstract void Copy(MeasurementShape source);

        protected void OnChanged()
        {
            if (!IsSilent)
            {
                Owner?.OnChanged(this);
            }
        }
    }
}
