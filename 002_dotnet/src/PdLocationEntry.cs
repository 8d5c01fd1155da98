/*
 * Pairs a location string with a child count, and defines a callback type that takes native
 * pointers and a buffer.
 */
using System;
using System.Security;

namespace OBRONEX
{
    public struct PdLocationEntry
    {
        public string Location;
        public ulong NumChildren;
    }

    internal delegate bool PlaceBitmapData(IntPtr sdkptr, IntPtr ptr, ulong frameTimeUs, IntPtr buffer, nuint rowsize);
}
