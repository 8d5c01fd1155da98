using System;
namespace ImgProc.Recorder
{    
    public class Prerecording
    {
        private readonly Action delegateSetupBuffers;

        internal Prerecording(Action onChanged)
        {
            this.delegateSetupBuffers = onChanged;
        }

        private bool isEnabled;

        private int frames = 30;

        /// <summary>
        ///      Pre-recording can be enabled or disabled by setting the value true or false
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set
            {
                // The callback fires only on a real change, so assigning the current value again
                // does not set up the buffers again.
                if (value != this.isEnabled)
                {
                    // The value is stored first, so the callback sees the new state.
                    this.isEnabled = value;
                    this.delegateSetupBuffers();
                }
            }
        }

        /// <summary>
        ///     Gets the count of the pre-recorded frames
        /// </summary>
        public int Frames
        {
            get
            {
                return this.frames;
            }
            set
            {
                if (this.frames != value)
                {
                    // Same order as IsEnabled: the value is stored before the callback runs.
                    this.frames = value;
                    this.delegateSetupBuffers();
                }

            }
        }
    }
}
