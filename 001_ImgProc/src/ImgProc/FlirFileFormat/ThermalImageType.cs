/*
 * Kinds of thermal image ImageIdentifier tells apart; None means unrecognised.
 */
namespace ImgProc.FlirFileFormat
{
    public enum ThermalImageType
    {
        None,
        RadiometricJpg,
        Fff,
        Sequence
    }
}
