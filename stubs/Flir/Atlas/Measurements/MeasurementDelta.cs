// Stands in for FLIR's Atlas/Cronos .NET SDK, written from the calls in 001_ImgProc.
namespace Flir.Atlas.Image.Measurements
{
    /// <summary>
    ///     Difference between values of two shapes, named Measurement1 and Measurement2
    /// </summary>
    public class MeasurementDelta : MeasurementShape
    {
        public string Measurement1 { get; private set; }
        public MeasurementValueType ValueMember1 { get; private set; }
        public string Measurement2 { get; private set; }
        public MeasurementValueType ValueMember2 { get; private set; }

        internal MeasurementDelta(string measurement1, MeasurementValueType valueMember1, string measurement2, MeasurementValueType valueMember2)
        {
            Measurement1 = measurement1;
            ValueMember1 = valueMember1;
            Measurement2 = measurement2;
            ValueMember2 = valueMember2;
        }

        /// <summary>
        ///     Tells the collection's listeners that the delta's value changed with one of its shapes
        /// </summary>
        public void Invalidate()
        {
            OnChanged();
        }

        public override bool IsEqual(MeasurementShape other)
        {
            return other is MeasurementDelta d && d.Measurement1 == Measurement1 && d.ValueMember1 == ValueMember1
                   && d.Measurement2 == Measurement2 && d.ValueMember2 == ValueMember2;
        }

        public override void Copy(MeasurementShape source)
        {
            var d = (MeasurementDelta)source;
            Measurement1 = d.Measurement1;
            ValueMember1 = d.ValueMember1;
            Measurement2 = d.Measurement2;
            ValueMember2 = d.ValueMember2;
            OnChanged();
        }
    }
}
