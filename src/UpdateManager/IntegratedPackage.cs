/*
 * Holds one package's position, identifier, name, version and base flag, each set once by the
 * constructor and read-only afterwards.
 */
namespace UpdateManager
{
    using System;

    class IntegratedPackage
    {
        internal IntegratedPackage(int index, String id, String name, String version, bool isBase)
        {
            Index = index;
            Id = id;
            Name = name;
            Version = version;
            IsBase = isBase;
        }

        internal int Index { get; }
        internal String Id { get; }
        internal String Name { get; }
        internal String Version { get; }
        internal bool IsBase { get; }
    }
}
