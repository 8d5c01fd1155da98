namespace ImgProc.FlirFileFormat
{
    /// <summary>
    ///     Bytes of one frame part, such as a visual JPEG
    /// </summary>
    public class FrameData
    {
        public byte[] Data { get; private set; }

        public void Set(byte[] data)
        {
            Data = (byte[])data?.Clone();
        }
    }
}
