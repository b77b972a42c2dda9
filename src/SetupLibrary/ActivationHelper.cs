/*
 * Decides whether the client counts as inactive from timestamps and a flag kept in the registry,
 * and copies installed package versions into a second key. VerifyClient gets the newest collection
 * timestamp and the setup flag across the subkeys of HKEY_USERS through GetLatestDCStatus. It
 * compares them and its own last-active value with the current Unix time, caches the verdict for
 * the process and writes the last-active value back. ActivateClient removes the "-1" marker that
 * VerifyClient leaves on an inactive client.
 */
namespace SetupLibrary
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;

    class ActivationHelper
    {
        /// <summary>
        /// Cached verdict: null until VerifyClient first decides, then true for inactive and false
        /// for active. Later calls return it without reading the registry, so a later
        /// ActivateClient call does not change what this process sees.
        /// </summary>
        static bool? inactive_client = null;
        /// <summary>
        /// Returns true when the client is inactive. Example with threshold 600: a newest
        /// collection at 1000 with now at 1500 gives active. With no collection and a stored
        /// last-active of 1000, now at 1700 gives 700, which is not below 600, so the client is
        /// inactive and the value becomes "-1". On later runs that parses as -1, which keeps the
        /// age above the threshold.
        /// </summary>
        internal static bool VerifyClient(String ProgramRegSubKey, String ProgramRegLastActive, String ProgramRegLastColl, String ProgramRegStupColl, int InactiveThreshold)
        {
            if (inactive_client != null)
                return (bool)inactive_client;

            try
            {
                long CurrentTime = Math.Max(0, (new DateTimeOffset(DateTime.Now)).ToUnixTimeSeconds());
                DCStatus dcStatus = GetLatestDCStatus(ProgramRegSubKey, ProgramRegLastColl, ProgramRegStupColl);
                bool LastActiveExist = Int64.TryParse((String)Registry.Get(ProgramRegSubKey, ProgramRegLastActive), out long PrevActiveTime);
                
                if ((dcStatus.LastCollExist && CurrentTime - dcStatus.LastColl < InactiveThreshold) || dcStatus.StupColl) // active status
                {
                    inactive_client = false;
                    Registry.Set(ProgramRegSubKey, ProgramRegLastActive, String.Format("{0}", CurrentTime));
                }
                else if (dcStatus.LastCollExist) // inactive status
                    inactive_client = true;
                else if (!LastActiveExist || CurrentTime - PrevActiveTime < InactiveThreshold) // first activate
                {
                    inactive_client = false;
                    // Only the first activation time is stored, so the threshold window runs from
                    // first use rather than from the latest run.
                    if (!LastActiveExist)
                        Registry.Set(ProgramRegSubKey, ProgramRegLastActive, String.Format("{0}", CurrentTime));
                }
                else // no collector, inactive status
                    inactive_client = true;

                if (inactive_client == true)
                    Registry.Set(ProgramRegSubKey, ProgramRegLastActive, "-1");
                Logger.WriteLine(Logger.Loglevel.INFO, $"Verify Client Status, Active: {inactive_client == false}, CurrentTime: {CurrentTime}, " +
                                                       $"PrevCollectTime: {dcStatus.LastColl}, StupCollReady: {dcStatus.StupColl}, PrevActiveTime: {PrevActiveTime}");
                return (bool)inactive_client;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.INFO, $"Verify Client Exception, Reason:\n{e}");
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
        /// Scans each subkey of HKEY_USERS in the 64-bit view and keeps the largest parsable
        /// collection timestamp. StupColl is set once any hive holds exactly the string "true". An
        /// exception ends the scan, and the values found so far are returned.
        /// </summary>
        static DCStatus GetLatestDCStatus(String ProgramRegSubKey, String ProgramRegLastColl, String ProgramRegStupColl)
        {
            long LastColl = 0;
            bool LastCollExist = false;
            bool StupColl = false;
            try
            {
                using (RegistryKey HKU = RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Registry64))
                foreach (String SID in HKU.GetSubKeyNames())
                {
                    if (Int64.TryParse((String)Registry.Get(RegistryHive.Users, RegistryView.Registry64, SID + "\\" + ProgramRegSubKey, ProgramRegLastColl), out long LastCollCandidate))
                    {
                        if (LastColl == 0 || LastCollCandidate > LastColl)
                        {
                            LastColl = LastCollCandidate;
                            LastCollExist = true;
                        }
                    }
                    if (StupColl == false)
                    {
                        if (String.Compare((String)Registry.Get(RegistryHive.Users, RegistryView.Registry64, SID + "\\" + ProgramRegSubKey, ProgramRegStupColl), "true") == 0)
                        {
                            StupColl = true;
                        }
                        
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.INFO, $"Get Latest DCStatus Exception, Reason:\n{e}");
            }

            return new DCStatus { LastCollExist = LastCollExist, LastColl = LastColl, StupColl = StupColl };
        }

        /// <summary>
        /// Deletes the last-active value only when it is "-1"; short-circuiting skips the delete
        /// otherwise. The result is true only when that delete succeeds. With the value gone,
        /// VerifyClient in a later process takes its first-activation branch.
        /// </summary>
        internal static bool ActivateClient(String ProgramRegSubKey, String ProgramRegLastActive)
        {
            object LastActive = Registry.Get(ProgramRegSubKey, ProgramRegLastActive);
            bool ret = LastActive != null && String.Compare(LastActive.ToString(), "-1") == 0 && Registry.Delete(ProgramRegSubKey, ProgramRegLastActive, false);
            Logger.WriteLine(Logger.Loglevel.INFO, $"Activate Client Finish, Result: {ret}");
            return ret;
        }

        /// <summary>
        /// Refreshes the target key, then copies each package subkey's version value to the subkey
        /// of the same name under RlsRegistrys. Subkeys without a value are logged and skipped.
        /// Returns true when at least one copy succeeded, even if an exception ended the loop
        /// early.
        /// </summary>
        internal static bool CopyPackageList(String ProgramRegSubKey, String RlsRegistrys, String ProgramRegVersion)
        {
            List<String> PackageList = new List<String>();
            try
            {
                Registry.UpdateRlsInfo(RlsRegistrys);
                foreach (string SubKey in Registry.GetSubKeys(ProgramRegSubKey))
                {
                    String Value = (String)Registry.Get(ProgramRegSubKey + "\\" + SubKey, ProgramRegVersion);
                    if (Value == null)
                    {
                        Logger.WriteLine(Logger.Loglevel.ERROR, "Invalid Installed Package: " + SubKey);
                        continue;
                    }
                    else
                    {
                        if (Registry.Set(RlsRegistrys + "\\" + SubKey, ProgramRegVersion, Value))
                            PackageList.Add(SubKey);
                    }

                }
                Logger.WriteLine(Logger.Loglevel.INFO, $"Copy Package List Finish, Count: {PackageList.Count}");
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, $"Copy Package List Exception, Reason:\n{e}");
            }
            return PackageList.Count > 0;
        }
    }
}
