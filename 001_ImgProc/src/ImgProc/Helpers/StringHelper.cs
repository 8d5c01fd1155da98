/*
 * Turns a fixed-size, 0-padded ASCII field, such as a CALIB_INFO camera name, into text: cut at
 * the first 0 byte (the whole array if there is none), then trimmed; null stays null.
 */
using System;
using System.Text;

namespace ImgProc.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        ///     ASCII text of a 0-padded byte array
        /// </summary>
        public static string GetStringFromArray(byte[] array)
        {
            if (array == null)
            {
                return null;
            }
            int end = Array.IndexOf(array, (byte)0);
            return Encoding.ASCII.GetString(array, 0, end < 0 ? array.Length : end).Trim();
        }
    }
}
