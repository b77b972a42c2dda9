/*
 * Decides whether the client counts as inactive from timestamps kept in the registry, and caches
 * that answer for the rest of the process. VerifyClient takes the newest collection time and the
 * setup flag that GetLatestDCStatus gathers across every user hive. It compares them and a stored
 * last-active time with a threshold in seconds, then writes either the current time or "-1" back
 * to the last-active value. ActivateClient removes that "-1" marker, and CopyPackageList copies
 * each installed package's version value under a second registry path.
 */
using System;
using System.Collections.Generic;

namespace SetupLibrary
{
    internal class ActivationHelper
    {
        /// <summary>
        /// Cached result of VerifyClient: null until a decision is reached, then true for inactive
        /// and false for active. Later calls return it without reading the registry again.
        /// </summary>
        private static bool? inactive_client = null;

        /// <summary>
        /// Returns true when the client is judged inactive. An exception returns false, and the
        /// cache keeps whatever value was set before the exception.
        /// </summary>
        internal static bool VerifyClient(
            string ProgramRegSubKey,
            string ProgramRegLastActive,
            string ProgramRegLastColl,
            string ProgramRegStupColl,
            int InactiveThreshold)
        {
            if (inactive_client != null)
                return (bool)inactive_client;

            try
            {
                // Current time in Unix seconds, clamped so it is never negative.
                long currentTime = Math.Max(0, new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds());
                DCStatus dcstatus = GetLatestDCStatus(ProgramRegSubKey, ProgramRegLastColl, ProgramRegStupColl);
                // prev_time stays 0 when the value is missing or not a number. After an inactive
                // verdict it parses as -1.
                bool lastActiveExist = long.TryParse((string)Registry.Get(ProgramRegSubKey, ProgramRegLastActive), out long prev_time);

                // Recent collection by any user, or a setup collection flag, makes the client
                // active. With a threshold of 86400 and LastColl at currentTime - 3600, the
                // difference 3600 is under it.
                if ((dcstatus.LastCollExist && (currentTime - dcstatus.LastColl < InactiveThreshold)) ||
                    dcstatus.StupColl)
                {
                    inactive_client = false;
                    Registry.Set(ProgramRegSubKey, ProgramRegLastActive, string.Format("{0}", currentTime));
                }
                else if (dcstatus.LastCollExist)
                {
                    // A collection time exists but is at least InactiveThreshold seconds old, so
                    // the stored last-active time is not consulted.
                    inactive_client = true;
                }
                else if (!lastActiveExist || (currentTime - prev_time < InactiveThreshold))
                {
                    // No collection exists for any user. The first run stores now as the start of
                    // the window, and later runs stay active until it ages past the threshold.
                    // With a threshold of 86400 and a stored time T, a check at T + 90000 falls to
                    // the else branch below.
                    inactive_client = false;
                    if (!lastActiveExist)
                        Registry.Set(ProgramRegSubKey, ProgramRegLastActive, string.Format("{0}", currentTime));
                }
                else
                {
                    inactive_client = true;
                }

                if (inactive_client == true)
                {
                    // A stored -1 makes currentTime - prev_time exceed any positive threshold, so
                    // later runs without a recent collection stay inactive until ActivateClient
                    // deletes the marker.
                    Registry.Set(ProgramRegSubKey, ProgramRegLastActive, "-1");
                }

                Logger.WriteLine(Logger.Loglevel.INFO,
                    string.Format("Verify Client Status, Active: {0}, CurrentTime: {1}, ", inactive_client == false, currentTime) +
                    string.Format("PrevCollectTime: {0}, StupCollReady: {1}, PrevActiveTime: {2}",
                        dcstatus.LastColl, dcstatus.StupColl, prev_time));

                return (bool)inactive_client;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.INFO, string.Format("Verify Client Exception, Reason:\n{0}", e));
            }

            return false;
        }

        class DCStatus
        {
            public bool LastCollExist;
            public long LastColl;
            public bool StupColl;
        }

        /// <summary>
        /// Scans each subkey of HKEY_USERS in the 64-bit view. It keeps the largest parsable
        /// last-collection time and sets StupColl once any user holds exactly "true", compared
        /// case-sensitively. An exception stops the scan and returns what was gathered so far.
        /// </summary>
        private static DCStatus GetLatestDCStatus(string ProgramRegSubKey, string ProgramRegLastColl, string ProgramRegStupColl)
        {
            long LastColl = 0;
            bool LastCollExist = false;
            bool StupColl = false;

            try
            {
                using (Microsoft.Win32.RegistryKey HKU = Microsoft.Win32.RegistryKey.OpenBaseKey(
                        Microsoft.Win32.RegistryHive.Users,
                        Microsoft.Win32.RegistryView.Registry64))
                foreach (string userKey in HKU.GetSubKeyNames())
                {
                    if (long.TryParse((string)Registry.Get(
                        Microsoft.Win32.RegistryHive.Users,
                        Microsoft.Win32.RegistryView.Registry64,
                        userKey + "\\" + ProgramRegSubKey,
                        ProgramRegLastColl), out long lastcoll))
                    {
                        // While LastColl is still 0, any parsed value replaces it, even 0 or a
                        // negative one; after that only larger values do.
                        if (LastColl == 0 || lastcoll > LastColl)
                        {
                            LastColl = lastcoll;
                            LastCollExist = true;
                        }
                    }

                    if (!StupColl && string.Compare((string)Registry.Get(
                        Microsoft.Win32.RegistryHive.Users,
                        Microsoft.Win32.RegistryView.Registry64,
                        userKey + "\\" + ProgramRegSubKey,
                        ProgramRegStupColl), "true") == 0)
                    {
                        StupColl = true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.INFO, string.Format("Get Latest DCStatus Exception, Reason:\n{0}", e));
            }

            return new DCStatus()
            {
                LastCollExist = LastCollExist,
                LastColl = LastColl,
                StupColl = StupColl,
            };
        }

        /// <summary>
        /// Returns true only when the last-active value is the "-1" marker and deleting it
        /// succeeds; short-circuit evaluation skips the delete otherwise. Once the value is gone, a
        /// later VerifyClient without a cached answer treats the client as first seen and active.
        /// </summary>
        internal static bool ActivateClient(string ProgramRegSubKey, string ProgramRegLastActive)
        {
            object lastActive = Registry.Get(ProgramRegSubKey, ProgramRegLastActive);
            bool ret = lastActive != null &&
                string.Compare(lastActive.ToString(), "-1") == 0 &&
                Registry.Delete(ProgramRegSubKey, ProgramRegLastActive, false);

            Logger.WriteLine(Logger.Loglevel.INFO, string.Format("Activate Client Finish, Result: {0}", ret));

            return ret;
        }

        /// <summary>
        /// Refreshes the target through Registry.UpdateRlsInfo, then copies each package subkey's
        /// version to the same package name under RlsRegistrys, skipping packages without a
        /// version. Returns true when at least one copy succeeded, even if an exception ended the
        /// loop later.
        /// </summary>
        internal static bool CopyPackageList(
            string ProgramRegSubKey,
            string RlsRegistrys,
            string ProgramRegVersion)
        {
            List<string> success = new List<string>();

            try
            {
                Registry.UpdateRlsInfo(RlsRegistrys);

                foreach (string packageKey in Registry.GetSubKeys(ProgramRegSubKey))
                {
                    string version = (string)Registry.Get(
                            ProgramRegSubKey + "\\" + packageKey,
                            ProgramRegVersion);

                    if (version == null)
                    {
                        Logger.WriteLine(Logger.Loglevel.ERROR, "Invalid Installed Package: " + packageKey);
                        continue;
                    }

                    if (Registry.Set(
                        RlsRegistrys + "\\" + packageKey,
                        ProgramRegVersion,
                        version))
                    {
                        success.Add(packageKey);
                    }
                }

                Logger.WriteLine(Logger.Loglevel.INFO, string.Format("Copy Package List Finish, Count: {0}", success.Count));
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, string.Format("Copy Package List Exception, Reason:\n{0}", e));
            }

            return success.Count > 0;
        }
    }
}
