namespace ImgProc.FlirFileFormat
{
    /// <summary>
    ///     Position of an FFF SPOT record
    /// </summary>
    public struct SPOT_MEAS_T
    {
        public short x;
        public short y;
    }
}
