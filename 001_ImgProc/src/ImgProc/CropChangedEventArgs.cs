/*
 * Carries a new crop rectangle for crop events; null signals a reset crop.
 */
using System;
using System.Drawing;

namespace ImgProc
{    
    public class CropChangedEventArgs : EventArgs
    {
        public Rectangle? RegionOfInterest { get; }
        public CropChangedEventArgs(Rectangle? roi)
        {
            this.RegionOfInterest = roi;
        }
    }
}
