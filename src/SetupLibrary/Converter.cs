/*
 * Wraps Convert calls so that a conversion exception yields the caller's default instead.
 */
namespace SetupLibrary
{
    using System;

    class Converter
    {
        internal static bool ToBoolean(object value, bool _default)
        {
            try
            {
                // A null value converts to false without throwing, so the default applies only to
                // values that fail to convert, such as the string "yes".
                return Convert.ToBoolean(value);
            }
            catch { }
            return _default;
        }

        internal static String ToString(object value, String _default)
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
