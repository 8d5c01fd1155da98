/*
 * Carries the rotation angle, in degrees, sent with a rotation change event.
 */
using System;

namespace ImgProc
{    
    public class RotationChangedEventArgs : EventArgs
    {
        public RotationChangedEventArgs(double rotation)
        {
            this.Rotation = rotation;
        }

        public double Rotation { get;}
    }
}
