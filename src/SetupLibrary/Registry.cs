/*
 * Every method opens the base key and subkey afresh and disposes both before it returns, so no
 * registry handle outlives a call. Get, Set, Delete and GetSubKeys catch any exception, log it,
 * and answer null, false or an empty array, while Read and UpdateRlsInfo let exceptions through to
 * their callers. DebugEnable depends on ProgramRegSubKey, which must be assigned before debug
 * output can be switched on.
 */
namespace SetupLibrary
{
    using Microsoft.Win32;
    using System;

    /// <summary>
    /// Reads and writes values on HKLM in the 64-bit view unless a hive and view are given. Keys
    /// are opened in using blocks so that changes are written when each call ends.
    /// </summary>
    class Registry
    {
        /// <summary>
        /// While this is null, OpenSubKey throws inside DebugEnable, which then answers false.
        /// </summary>
        internal static String ProgramRegSubKey;

        /// <summary>
        /// Read without logging, since the logger asks for it on every line.
        /// </summary>
        internal static bool DebugEnable
        {
            get
            {
                try
                {
                    // A missing key or value reads as null, which Converter.ToBoolean maps to
                    // false even with a true default, as its tests show.
                    return Converter.ToBoolean(Read(RegistryHive.LocalMachine, RegistryView.Registry64, ProgramRegSubKey, "Debug"), false);
                }
                catch { }
                return false;
            }
        }

        internal static object Get(String subKey, String name)
        {
            return Get(RegistryHive.LocalMachine, RegistryView.Registry64, subKey, name);
        }

        internal static object Get(RegistryHive hive, RegistryView view, String subKey, String name)
        {
            try
            {
                return Read(hive, view, subKey, name);
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Get Registry Exception, Reason:\n{0}", e.ToString());
            }
            return null;
        }

        static object Read(RegistryHive hive, RegistryView view, String subKey, String name)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, view))
            using (RegistryKey key = baseKey.OpenSubKey(subKey))
            {
                // OpenSubKey gives null for an absent key, so a missing key and a missing value
                // both read as null.
                return key?.GetValue(name);
            }
        }

        internal static bool Set(String subKey, String name, object value)
        {
            try
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey key = baseKey.CreateSubKey(subKey))
                {
                    key.SetValue(name, value);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Set Registry Exception, Reason:\n{0}", e.ToString());
            }
            return false;
        }

        internal static bool Delete(String subKey, String name, bool throwOnMissingValue)
        {
            try
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey key = baseKey.OpenSubKey(subKey, true))
                {
                    key.DeleteValue(name, throwOnMissingValue);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Delete Registry Exception, Reason:\n{0}", e.ToString());
            }
            return false;
        }

        internal static String[] GetSubKeys(String subKey)
        {
            try
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (RegistryKey key = baseKey.OpenSubKey(subKey))
                {
                    // An absent key gives an empty array, never null, so callers can loop over the
                    // result.
                    return key == null ? new String[0] : key.GetSubKeyNames();
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Get Registry SubKeys Exception, Reason:\n{0}", e.ToString());
            }
            return new String[0];
        }

        /// <summary>
        /// Recreates the release key empty. Its exception is left to the caller, which then skips
        /// the copy.
        /// </summary>
        internal static void UpdateRlsInfo(String subKey)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                // False lets the delete pass when the key does not exist yet; the new key's handle
                // is closed at once because only its existence matters.
                baseKey.DeleteSubKeyTree(subKey, false);
                baseKey.CreateSubKey(subKey).Dispose();
            }
        }
    }
}
