/*
 * Pairs a program name with a map from EmbeddedType to package details; the launcher tests expect
 * that map to hold 31 entries.
 */
namespace UpdateManager
{
    using System;
    using System.Collections.Generic;

    class IntegratedPackages
    {
        internal IntegratedPackages(Dictionary<EmbeddedType, IntegratedPackage> packages, String programName)
        {
            Packages = packages;
            ProgramName = programName;
        }

        internal Dictionary<EmbeddedType, IntegratedPackage> Packages { get; }
        internal String ProgramName { get; }
    }
}
