using System;
using System.Collections.Generic;

namespace DevFsFunctions.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Drops the last count characters; a shorter or null text gives an empty string.
        /// </summary>
        public static string Shorten(this string source, int count)
        {
            if (source == null || source.Length <= count)
                return string.Empty;

            return source.Substring(0, source.Length - count);
        }

        /// <summary>
        /// Substring that never throws: the part of [start, start + length) that lies inside the
        /// text, or an empty string.
        /// </summary>
        public static string SaveSubString(this string source, int start, int length)
        {
            if (source == null || start < 0 || length <= 0 || start >= source.Length)
                return string.Empty;

            return source.Substring(start, Math.Min(length, source.Length - start));
        }

        public static string ToDisplay(this IEnumerable<string> source, string separator)
        {
            return string.Join(separator, source);
        }
    }
}
