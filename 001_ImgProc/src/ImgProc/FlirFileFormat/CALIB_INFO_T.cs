namespace ImgProc.FlirFileFormat
{
    /// <summary>
    ///     FFF CALIB_INFO record: ASCII, 0-padded
    /// </summary>
    public struct CALIB_INFO_T
    {
        public byte[] camera_name;
        public byte[] camera_sn;
    }
}
