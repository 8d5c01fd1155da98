using System;

namespace ImgProc.Recorder
{   
    /// <summary>
    ///     Timelapse parameters
    /// </summary>
    public class Timelapse
    {
        /// <summary>
        ///     Create a new default instance
        /// </summary>
        public Timelapse()
        {
            // Default interval is one second (hours, minutes, seconds); IsEnabled starts false.
            Span = new TimeSpan(0, 0, 1);
        }

        /// <summary>
        ///     Enables or disables timelapse
        /// </summary>
        public bool IsEnabled { get; set; }        

        /// <summary>
        ///     Time lapse span interval
        /// </summary>
        public TimeSpan Span { get; set; }        
    }
}
