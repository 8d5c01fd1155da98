/*
 * Carries a recording error's name, code and message; only this assembly sets them.
 */
using System;
namespace ImgProc.Recorder
{
    public class RecordingErrorEventArgs:EventArgs
    {      
        public string Name { get; internal set; }
        public int ErrorCode { get; internal set; }
        public string ErrorMessage { get; internal set; }
    }
}
