/*
 * Starts the target program without administrator rights. When running elevated with the
 * de-elevate flag unset, it sets the flag, relaunches its own executable de-elevated, waits, then
 * clears the flag. Otherwise it launches the program directly.
 */
namespace UpdateManager
{
    using SetupLibrary;
    using System;

    class DeElevateLauncher
    {
        static void Main(string[] args)
        {
            Registry.ProgramRegSubKey = Parameters.ProgramRegSubKey;
            Logger.Open(true, Parameters.ProgramName, "Launcher");
            Logger.WriteLine(Logger.Loglevel.INFO, "----------------------------DeElevateLauncher Start: {0}----------------------------", Parameters.embeddedType.ToString());
            Logger.WriteLine(Logger.Loglevel.INFO, "Enable Debug Mode: {0}, Arguments: [{1}]", Registry.DebugEnable, String.Join(", ", args));
            // A missing or unreadable flag counts as false, so the first elevated run takes this
            // branch. An instance that reads the flag as true goes to the else branch instead of
            // relaunching again.
            if (Admin.IsAdmin() && !Converter.ToBoolean(Registry.Get(Parameters.ProgramRegSubKey, Parameters.ProgramRegDeElevate), false))
            {
                Registry.Set(Parameters.ProgramRegSubKey, Parameters.ProgramRegDeElevate, true);
                Logger.WriteLine(Logger.Loglevel.INFO, "Launch Self DeElevate: {0}", Processes.RunDeElevateAndWaitExit(FileSystem.GetExePath(null), true, FileSystem.GetExePureName(), Parameters.timeOutExitProcess));
                Registry.Set(Parameters.ProgramRegSubKey, Parameters.ProgramRegDeElevate, false);
            }
            else
            {
                // A null window name is passed when the process already exists, and the log
                // reports that case as already running.
                string windowName = Processes.Exist(Parameters.ProcessName, Parameters.ProcessPath) ? null : Parameters.WindowName;
                Logger.WriteLine(Logger.Loglevel.INFO, "Launch Process: {0}, Already Running: {1}", Processes.Run(Parameters.ProcessPath, true, String.Empty, Parameters.startProcInter, Parameters.startProcRetry, windowName, Parameters.WindowNameCount), windowName == null);
            }

            Logger.WriteLine(Logger.Loglevel.INFO, "----------------------------DeElevateLauncher End: {0}----------------------------", Parameters.embeddedType.ToString());
            Logger.Close();
        }
    }
}
