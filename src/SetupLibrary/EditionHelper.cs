/*
 * Classifies a display name as Lite or Ultimate by looking it up in a fixed table of name pairs.
 * In every table entry both names are equal. Any listed name is therefore classed Ultimate,
 * because that check runs first, and any other name falls back to Lite.
 */
namespace SetupLibrary
{
    using System.Collections.Generic;
    using System.Linq;

    class EditionHelper
    {
        public enum Edition
        {
            Lite,
            Ultimate
        }

        private class EditionMap
        {
            public string Lite;
            public string Ultimate;
        }

        private static readonly List<EditionMap> EditionMaps = new List<EditionMap>
        {
            new EditionMap { Lite = "TX Mascot", Ultimate = "TX Mascot" },
            new EditionMap { Lite = "天選姬", Ultimate = "天選姬" },
            new EditionMap { Lite = "天选姬", Ultimate = "天选姬" },
        };

        public static List<string> GetRelatedEditionList(string name)
        {
            // Matching uses exact, case-sensitive equality. An unlisted name gives an empty list,
            // and a listed one gives its pair, here the same name twice.
            var map = EditionMaps.FirstOrDefault(x => x.Lite == name || x.Ultimate == name);
            if (map == null)
            {
                return new List<string>();
            }

            return new List<string> { map.Lite, map.Ultimate };
        }

        public static string ConvertLiteToUltimate(string name)
        {
            // The name must be in the table; otherwise FirstOrDefault returns null and the member
            // access throws NullReferenceException.
            return EditionMaps.FirstOrDefault(x => x.Lite == name).Ultimate;
        }

        public static string ConvertUltimateToLite(string name)
        {
            return EditionMaps.FirstOrDefault(x => x.Ultimate == name).Lite;
        }

        public static Edition GetEdition(string displayName)
        {
            if (EditionMaps.Any(x => x.Ultimate == displayName))
                return Edition.Ultimate;

            if (EditionMaps.Any(x => x.Lite == displayName))
                return Edition.Lite;

            // Default to lite edition
            return Edition.Lite;
        }
        
        public static bool IsLiteEdition(string displayName)
        {
            return GetEdition(displayName) == Edition.Lite;
        }
        
        public static bool IsUltimateEdition(string displayName)
        {
            return GetEdition(displayName) == Edition.Ultimate;
        }
    }
}
