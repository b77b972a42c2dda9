/*
 * Writes timestamped log lines to a per-application file under the common application data folder,
 * and to Trace when debug mode is on. A single-slot semaphore orders the work. Open and Close hold
 * it while changing settings, and each WriteLine takes it before queuing a background append that
 * releases it when done. Appends therefore never overlap, and the next caller waits for the
 * previous write. Open must run first, because the folder path depends on the application name it
 * sets.
 */
namespace SetupLibrary
{
    using System;
    using System.Threading;
    using System.IO;
    using System.Security.Principal;
    using System.Diagnostics;
    using System.Reflection;

    class Logger
    {
        static bool EnableLog = false;
        static String AppName;
        static String LogPrefix;
        static SemaphoreSlim SemaphoreSlim = new SemaphoreSlim(1);
        public static void Open(bool enableLog, String appName, String logPrefix)
        {
            SemaphoreSlim.Wait();
            EnableLog = enableLog;
            AppName = appName;
            LogPrefix = logPrefix;
            // An existing folder loses files last written more than 90 days ago; a missing folder
            // is created.
            if (Directory.Exists(LogFolder))
            {
                //Delete old logs
                if (!DeleteDeprecatedLog(LogFolder, 90))
                    WriteTraceLog($"{Time()} Delete Deprecated Logs Fail");
            }
            else
            {
                //Create Log Folder
                if (!CreateLogFolder(LogFolder, false))
                    WriteTraceLog($"{Time()} Create Log Folder Fail");
            }
            SemaphoreSlim.Release();

        }

        public static void Close()
        {
            SemaphoreSlim.Wait();
            EnableLog = false;
            SemaphoreSlim.Release();
        }

        internal static void WriteLine(Loglevel level, String log)
        {
            if (!EnableLog)
                return;

            // DEBUG lines are dropped unless debug mode is on; ERROR and INFO lines pass.
            if (level == Loglevel.DEBUG && !Registry.DebugEnable)
                return;

            string value = $"{Time()}{Pid()}[{level}] {log}";
            WriteTraceLog(value);

            // WriteLogFile releases the semaphore in its finally block, not here, so this call
            // blocks until the previous line has been appended.
            SemaphoreSlim.Wait();
            System.Threading.Tasks.Task.Run(() => { WriteLogFile(value); });
        }

        internal static void WriteLine(Loglevel level, String log, params object[] arg)
        {
            WriteLine(level, String.Format(log, arg));
        }

        private static String Time()
        {
            return String.Format("[{0}]", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"));
        }

        private static String Pid()
        {
            return String.Format("[{0}]", Process.GetCurrentProcess().Id);
        }

        private static void WriteTraceLog(String value, bool force = false)
        {
            // Trace output is written only in debug mode, unless force is set.
            if (!Registry.DebugEnable && !force)
                return;

            try
            {
                Trace.WriteLine(value);
            }
            catch { }
        }



        static String LogFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BRIVERIA", AppName, "Log", "Installer"); }
        }

        static String LogPath
        {
            get
            {
                // The -u suffix separates runs without administrator rights: prefix Launcher at
                // assembly version V gives Launcher_V.log when elevated and Launcher_V-u.log
                // otherwise.
                if (IsAdmin())
                    return Path.Combine(LogFolder, string.Format("{0}_{1}.log", LogPrefix, Assembly.GetExecutingAssembly().GetName().Version));
                else
                    return Path.Combine(LogFolder, string.Format("{0}_{1}-u.log", LogPrefix, Assembly.GetExecutingAssembly().GetName().Version));
            }
        }

        private static void WriteLogFile(String value)
        {
            try
            {
                // Each line is appended with a newline. A failure goes only to Trace, so logging
                // never throws to the caller.
                File.AppendAllText(LogPath, String.Format("{0}{1}", value, Environment.NewLine));
            }
            catch (Exception e)
            {
                WriteTraceLog($"{Time()} Write Log File Fail, Reason:\n{e.ToString()}");
            }
            finally
            {
                SemaphoreSlim.Release(); //parent client can leave
            }
        }

        internal static bool CreateLogFolder(String folder, bool deleteExist)
        {
            try
            {
                if (Directory.Exists(folder) && deleteExist)
                    Directory.Delete(folder, true);
                Directory.CreateDirectory(folder);
                return true;
            }
            catch (Exception e)
            {
                WriteTraceLog($"Create Folder Exception, Reason:\n{e.ToString()}");
            }
            return false;
        }

        private static bool DeleteDeprecatedLog(String folder, int days)
        {
            try
            {
                foreach (String file in Directory.GetFiles(folder))
                {
                    FileInfo fi = new FileInfo(file);
                    // Only top-level files are checked; the first failed delete ends the pass and
                    // gives false.
                    if (fi.LastWriteTime < DateTime.Now.AddDays(-days))
                        fi.Delete();
                }
                return true;
            }
            catch (Exception e)
            {
                WriteTraceLog($"Delete Files Exception, Reason:\n{e.ToString()}");
            }
            return false;
        }

        /// <summary>
        /// Checks the role without logging, because Admin.IsAdmin writes a log line, and calling it
        /// while a write holds the semaphore would block on that semaphore.
        /// </summary>
        internal static bool IsAdmin()
        {
            try
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
            catch { }
            return false;
        }


        public enum Loglevel
        {
            ERROR,
            INFO,
            DEBUG
        }
    }
}
