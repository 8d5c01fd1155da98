using System;

namespace ImgProc.Recorder
{   
    /// <summary>
    ///     Handles exceptions thrown from recorder
    /// </summary>
    public class RecorderErrorEventArgs :
        EventArgs
    {        
        /// <summary>
        /// The exception is stored as given, with no null check.
        /// </summary>
        public RecorderErrorEventArgs(Exception e)
        {
            this.Exception = e;
        }

        /// <summary>
        ///     Gets the exception that was thrown in recording thread
        /// </summary>
        public Exception Exception { get; }
    }
}
