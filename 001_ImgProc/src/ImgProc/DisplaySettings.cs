/*
 * Holds a zoom factor and horizontal and vertical pan offsets; only code inside this assembly can
 * construct it.
 */
namespace ImgProc
{
    public class DisplaySettings
    {
        internal DisplaySettings(float zoom, int panX, int panY)
        {
            Zoom = zoom;
            PanX = panX;
            PanY = panY;
        }

        public float Zoom { get; set; }
        public int PanX { get; set; }
        public int PanY { get; set; }
    }
}
