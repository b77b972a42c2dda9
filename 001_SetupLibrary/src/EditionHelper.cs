/*
 * Maps display names between a Lite and an Ultimate form through a fixed table and classifies a
 * name by edition.
 */
using System.Collections.Generic;
using System.Linq;

namespace SetupLibrary
{
    internal class EditionHelper
    {
        public enum Edition
        {
            Lite,
            Ultimate
        }

        /// <summary>
        /// Each entry holds the same name in both fields, so a listed name converts to itself.
        /// </summary>
        private static readonly List<EditionMap> EditionMaps = new List<EditionMap>
        {
            new EditionMap { Lite = "TX Mascot", Ultimate = "TX Mascot" },
            new EditionMap { Lite = "天選姬", Ultimate = "天選姬" },
            new EditionMap { Lite = "天选姬", Ultimate = "天选姬" }
        };

        private class EditionMap
        {
            public string Lite;
            public string Ultimate;
        }

        /// <summary>
        /// Returns the entry's Lite and Ultimate names as two items, which can be equal, or an
        /// empty list when the name is not in the table.
        /// </summary>
        public static List<string> GetRelatedEditionList(string name)
        {
            var mappedItem = EditionMaps.FirstOrDefault(x => x.Lite == name || x.Ultimate == name);
            return mappedItem != null ? new List<string> { mappedItem.Lite, mappedItem.Ultimate } : new List<string>();
        }

        /// <summary>
        /// Returns null when no entry has this Lite name.
        /// </summary>
        public static string ConvertLiteToUltimate(string name) =>
            EditionMaps.FirstOrDefault(x => x.Lite == name)?.Ultimate;

        public static string ConvertUltimateToLite(string name) =>
            EditionMaps.FirstOrDefault(x => x.Ultimate == name)?.Lite;


        /// <summary>
        /// Ultimate is checked first, and every entry lists each name as Ultimate too, so any name
        /// found in the table returns Ultimate. An unknown or null name falls back to Lite.
        /// </summary>
        public static Edition GetEdition(string displayName)
        {
            if (EditionMaps.Any(x => x.Ultimate == displayName)) return Edition.Ultimate;
            if (EditionMaps.Any(x => x.Lite == displayName)) return Edition.Lite;
            return Edition.Lite;
        }

        public static bool IsLiteEdition(string displayName) => GetEdition(displayName) == Edition.Lite;

        public static bool IsUltimateEdition(string displayName) => GetEdition(displayName) == Edition.Ultimate;
    }
}
