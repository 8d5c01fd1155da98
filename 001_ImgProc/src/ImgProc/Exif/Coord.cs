/*
 * Plain data holder for degrees, minutes, seconds and a direction byte.
 */
namespace ImgProc { 
    public class Coord
    {
        public double degrees;
        public double minutes;
        public double seconds;
        public byte direction;
    }
}
