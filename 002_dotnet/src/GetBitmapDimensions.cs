/*
 * Declares one delegate shape that yields a width and height.
 */
namespace OBRONEX
{
    /// <summary>
    /// Takes two native-sized integers and returns both unsigned values through out parameters.
    /// </summary>
    internal delegate void GetBitmapDimensions(nint sdkptr, nint ptr, out uint width, out uint height);
}
