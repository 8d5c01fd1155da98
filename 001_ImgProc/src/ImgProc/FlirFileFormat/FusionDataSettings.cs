namespace ImgProc.FlirFileFormat
{
    /// <summary>
    ///     How the visual image is fused with the thermal image (FFF FUSION record)
    /// </summary>
    public class FusionDataSettings
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public double Zoom { get; set; }
        public int PanX { get; set; }
        public int PanY { get; set; }
    }
}
