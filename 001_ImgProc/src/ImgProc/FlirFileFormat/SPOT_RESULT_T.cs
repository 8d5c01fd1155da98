namespace ImgProc.FlirFileFormat
{
    /// <summary>
    ///     Temperature of an FFF SPOT record in kelvin
    /// </summary>
    public struct SPOT_RESULT_T
    {
        public float tvalue;
    }
}
