using System;

namespace ImgProc
{
    public class Histogram
    {
        readonly Action actionUpdateHistogram;

        int count;

        internal Histogram(Action action)
        {
            this.count = 128;
            this.ScaleType = HistogramType.Auto;
            this.actionUpdateHistogram = action;
        }

        internal void Update(int[] freq, double max, double min)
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
            get { return 0; }
        }

        public void SetFixedValues(double min, double max)
        {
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
