/*
 * Parses command-line arguments of the form key=value into a static dictionary that Get and Print
 * read. Both return null until Parse has succeeded once.
 */
namespace SetupLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    class Arguments
    {
        static Dictionary<String, String> ParsedArgs;
        internal static bool Parse(String[] args)
        {
            try
            {
                // Splits on the first '=' only, so "a=b=c" gives key "a" and value "b=c". An
                // argument without '=' or a repeated key throws, and Parse returns false, leaving
                // any earlier dictionary in place.
                ParsedArgs = args.Select(s => s.Split(new char[] { '=' }, 2)).ToDictionary(s => s[0], s => s[1]);
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Parse Arguments Exception, Reason:\n{0}", e.ToString());
            }
            return false;
        }

        internal static string Get(string key)
        {
            if (ParsedArgs == null)
                return null;

            try
            {
                // Keys match case-sensitively; a missing key gives null.
                if (ParsedArgs.TryGetValue(key, out string value))
                    return value;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Get Arguments Exception, Reason:\n{0}", e.ToString());
            }

            return null;
        }
        
        internal static string Print(string left = "[", string right = "]", string comma = ", ", string equal = "=")
        {
            if (ParsedArgs == null)
                return null;

            try
            {
                // With the defaults, keys a and b print as "[a=1, b=2]", in the dictionary's
                // enumeration order.
                return left + String.Join(comma, ParsedArgs.Select(s => s.Key + equal + s.Value).ToArray()) + right;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Print Arguments Exception, Reason:\n{0}", e.ToString());
            }

            return null;
        }
    }
}
