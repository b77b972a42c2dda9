/*
 * Writes timestamped log lines to a per-application file under the common application data folder,
 * and to Trace when the registry debug switch is on. Open must run before lines are written: it
 * sets the enable flag and the name and prefix that build the file path. It also prunes files
 * older than 90 days, or creates the folder if it is missing. One SemaphoreSlim serializes Open,
 * Close and file appends: WriteLine acquires it and the background append releases it, so each
 * caller waits for the previous write to finish.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace SetupLibrary
{
    internal class Logger
    {
        private static string AppName;
        private static string LogPrefix;
        private static bool EnableLog = false;
        /// <summary>
        /// Holds a count of one. It is taken in WriteLine and released in WriteLogFile's finally
        /// block on another thread, so each Wait in WriteLine is paired with exactly one
        /// WriteLogFile run.
        /// </summary>
        private static SemaphoreSlim SemaphoreSlim = new SemaphoreSlim(1);

        public enum Loglevel
        {
            ERROR,
            INFO,
            DEBUG
        }

        public static void Open(bool enableLog, string appName, string logPrefix)
        {
            SemaphoreSlim.Wait();

            EnableLog = enableLog;
            AppName = appName;
            LogPrefix = logPrefix;
            if (Directory.Exists(LogFolder))
            {
                if (!DeleteDeprecatedLog(LogFolder, 90))
                    WriteTraceLog(string.Format("{0} Delete Deprecated Logs Fail", Time()));
            }
            else
            {
                if (!CreateLogFolder(LogFolder, false))
                    WriteTraceLog(string.Format("{0} Create Log Folder Fail", Time()));
            }

            SemaphoreSlim.Release();
        }

        public static void Close()
        {
            SemaphoreSlim.Wait();

            EnableLog = false;

            SemaphoreSlim.Release();
        }

        internal static void WriteLine(Loglevel level, string log)
        {
            // Nothing is written before Open is called with enableLog true, or after Close.
            if (!EnableLog)
                return;

            if (level == Loglevel.DEBUG && !Registry.DebugEnable)
                return;

            // Each line has the shape [time][pid][LEVEL] message.
            string value = string.Format("{0}{1}[{2}] {3}", Time(), Pid(), level, log);
            WriteTraceLog(value);

            SemaphoreSlim.Wait();
            // The semaphore is released inside WriteLogFile, so Close and the next WriteLine block
            // until this append completes.
            Task.Run(() => WriteLogFile(value));
        }

        internal static void WriteLine(Loglevel level, string log, params object[] arg)
        {
            // The text goes through string.Format first, so literal braces in log must be escaped
            // when arguments are passed.
            WriteLine(level, string.Format(log, arg));
        }

        private static string Time()
        {
            return string.Format("[{0}]", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"));
        }

        private static string Pid()
        {
            return string.Format("[{0}]", Process.GetCurrentProcess().Id);
        }

        /// <summary>
        /// Trace output appears only when the registry debug switch is on, unless force is set.
        /// </summary>
        private static void WriteTraceLog(string value, bool force = false)
        {
            if (!Registry.DebugEnable && !force) return;

            try
            {
                Trace.WriteLine(value);
            }
            catch { }
        }

        private static string LogFolder { get { return Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "BRIVERIA",
            AppName,
            "Log",
            "Installer"); } }

        /// <summary>
        /// Administrators and other users write to different files, prefix_version.log and
        /// prefix_version-u.log, using the version of the executing assembly. The role is checked
        /// again on every write.
        /// </summary>
        private static string LogPath { get {
                if (IsAdmin())
                    return Path.Combine(LogFolder, string.Format("{0}_{1}.log", LogPrefix, Assembly.GetExecutingAssembly().GetName().Version));
                else
                    return Path.Combine(LogFolder, string.Format("{0}_{1}-u.log", LogPrefix, Assembly.GetExecutingAssembly().GetName().Version));
        } }

        private static void WriteLogFile(string value)
        {
            try
            {
                File.AppendAllText(LogPath,
                    string.Format("{0}{1}", value, Environment.NewLine));
            }
            catch (Exception e)
            {
                WriteTraceLog(string.Format("{0} Write Log File Fail, Reason:\n{1}", Time(), e.ToString()));
            }
            finally
            {
                SemaphoreSlim.Release();
            }
        }

        internal static bool CreateLogFolder(string folder, bool deleteExist)
        {
            try
            {
                // The non-short-circuit & evaluates both operands; the folder is deleted only when
                // it exists and deleteExist is true.
                if (Directory.Exists(folder) & deleteExist)
                    Directory.Delete(folder, true);

                Directory.CreateDirectory(folder);

                return true;
            }
            catch (Exception e)
            {
                WriteTraceLog(string.Format("Create Folder Exception, Reason:\n{0}", e.ToString()));
            }

            return false;
        }

        /// <summary>
        /// Deletes files last written more than days before now; with 90, a file last written 100
        /// days ago is removed. An exception on any file stops the loop and returns false, leaving
        /// the remaining files in place.
        /// </summary>
        private static bool DeleteDeprecatedLog(string folder, int days)
        {
            try
            {
                foreach (var ChildPath in Directory.GetFiles(folder))
                {
                    var info = new FileInfo(ChildPath);
                    if (info.LastWriteTime < DateTime.Now.AddDays(-days))
                        info.Delete();
                }

                return true;
            }
            catch (Exception e)
            {
                WriteTraceLog(string.Format("Delete Files Exception, Reason:\n{0}", e.ToString()));
            }

            return false;
        }

        /// <summary>
        /// Returns false if the current identity cannot be read.
        /// </summary>
        internal static bool IsAdmin()
        {
            try
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    return (new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator));
                }
            }
            catch { }

            return false;
        }
    }
}
