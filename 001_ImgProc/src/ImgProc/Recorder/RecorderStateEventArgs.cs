/*
 * Carries a recorder state for events; only this assembly can construct it.
 */
using System;

namespace ImgProc.Recorder
{    
    public class RecorderStateEventArgs : EventArgs
    {
        internal RecorderStateEventArgs(RecorderState state)
        {
            this.State = state;
        }

        public RecorderState State { get; }
    }
}
