/*
 * Wraps Convert calls so that a failed conversion returns the caller's default instead of
 * throwing.
 */
using System;

namespace SetupLibrary
{
    internal class Converter
    {
        internal static bool ToBoolean(object value, bool _default)
        {
            try
            {
                // Only a thrown exception yields _default. For example, "yes" throws
                // FormatException and gives the default, while null converts to false.
                return Convert.ToBoolean(value);
            }
            catch { }

            return _default;
        }

        internal static string ToString(object value, string _default)
        {
            try
            {
                return Convert.ToString(value);
            }
            catch { }

            return _default;
        }

        internal static int ToInt32(object value, int _default)
        {
            try
            {
                return Convert.ToInt32(value);
            }
            catch { }

            return _default;
        }
    }
}
