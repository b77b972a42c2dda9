/*
 * Checks whether the current Windows identity is in the Administrators role, and runs a program
 * through the shell with the runas verb, which asks for elevation, then waits for it to exit.
 */
namespace SetupLibrary
{
    using System;
    using System.Diagnostics;
    using System.Security.Principal;

    class Admin
    {
        internal static bool IsAdmin()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                // Under UAC, the non-elevated token of an administrator account reports false
                // here.
                bool ret = new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                Logger.WriteLine(Logger.Loglevel.INFO, "Admin Permission: {0}", ret);
                return ret;
            }
        }

        internal static bool ExecuteAs(String fileName, String arguments)
        {
            bool ret = false;
            try
            {
                Logger.WriteLine(Logger.Loglevel.INFO, "Execute As Admin: {0}", fileName);
                using (Process process = new Process())
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo()
                    {
                        FileName = fileName,
                        Arguments = arguments,
                        UseShellExecute = true,
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        Verb = "runas",
                    };

                    process.StartInfo = startInfo;
                    // If the user declines the elevation prompt, Start throws and the method
                    // returns false.
                    process.Start();
                    // Waits without a timeout; only exit code 0 counts as success.
                    process.WaitForExit();
                    ret = process.ExitCode == 0;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Execute As Admin Fail, Reason:\n{0}", e.ToString());
            }
            return ret;
        }
    }
}
