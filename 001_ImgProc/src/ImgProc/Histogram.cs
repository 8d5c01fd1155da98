/*
 * Stores the bin frequencies and value range that the owner pushes in through the internal Update,
 * raising Changed after each one. Changing Count or fixing the range calls the action given at
 * construction, so the owner can recompute and call Update again.
 */
using System;
using System.Linq;

namespace ImgProc
{
    public class Histogram
    {
        readonly Action actionUpdateHistogram;

        int count;

        internal Histogram(Action action)
        {
            // Defaults: 128 bins and automatic scaling until SetFixedValues is called.
            this.count = 128;
            this.ScaleType = HistogramType.Auto;
            this.actionUpdateHistogram = action;
        }

        internal void Update(int[] freq, double min, double max)
        {
            Min = min;
            Max = max;
            Frequency = freq;

            if (this.Changed != null)
            {
                this.Changed(this, new System.EventArgs());
            }
        }

        public double Min { get; private set; }
        public double Max { get; private set; }

        public HistogramType ScaleType { get; set; }

        public double SampleCount
        {
            // Zero before the first Update; LINQ sums the ints checked and throws
            // OverflowException if the bins total more than int.MaxValue.
            get { return Frequency?.Sum() ?? 0; }
        }

        public void SetFixedValues(double min, double max)
        {
            Min = min;
            Max = max;
            ScaleType = HistogramType.Fixed;
            actionUpdateHistogram?.Invoke();
        }

        public int Count
        {
            get { return this.count; }
            set
            {
                if (this.count != value)
                {
                    this.count = value;
                    if (actionUpdateHistogram != null)
                    {
                        actionUpdateHistogram();
                    }
                }
            }
        }
        public int[] Frequency { get; private set; }

        public event EventHandler<EventArgs> Changed;
    }
}
