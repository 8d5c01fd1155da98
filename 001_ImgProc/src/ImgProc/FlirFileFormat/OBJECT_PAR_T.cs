namespace ImgProc.FlirFileFormat
{
    /// <summary>
    ///     First five values of the FFF OBJECT_PAR record: distance in m, temperatures in kelvin, humidity 0..1
    /// </summary>
    public struct OBJECT_PAR_T
    {
        public float Emissivity;
        public float ObjectDistance;
        public float AmbTemp;
        public float AtmTemp;
        public float RelHum;
    }
}
