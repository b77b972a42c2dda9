/*
 * Parses command-line arguments of the form key=value into one static dictionary that Get and
 * Print read. Both of those return null until Parse has succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SetupLibrary
{
    internal class Arguments
    {
        static Dictionary<string, string> ParsedArgs;

        internal static bool Parse(string[] args)
        {
            try
            {
                // Splits on the first '=' only, so "path=a=b" gives key "path" and value "a=b". An
                // argument without '=' or a repeated key throws, so Parse logs and returns false,
                // and ParsedArgs keeps its previous value.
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
                if (ParsedArgs.TryGetValue(key, out string ret))
                    return ret;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Get Arguments Exception, Reason:\n{0}", e.ToString());
            }

            return null;
        }

        /// <summary>
        /// With the defaults, keys a and b give "[a=1, b=2]", in dictionary enumeration order.
        /// </summary>
        internal static string Print(
            string left = "[",
            string right = "]",
            string comma = ", ",
            string equal = "=")
        {
            if (ParsedArgs == null)
                return null;

            try
            {
                return string.Format("{0}{1}{2}",
                    left,
                    string.Join(comma, ParsedArgs.Select(s => s.Key + equal + s.Value).ToArray()),
                    right);
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Print Arguments Exception, Reason:\n{0}", e.ToString());
            }

            return null;
        }
    }
}
