/*
 * Finds, stops, kills and starts processes, and reports how a stop went in a StopResult. Stop
 * first asks each process to close through the windows WindowHelper finds, waits for it to exit,
 * and falls back to Kill when it does not. The Run methods can check the executable's signature
 * through CertificatesHelper, and start it either directly or by handing its path to explorer.exe.
 * They then use WaitForStart to poll until a matching window appears. Failures are logged and
 * turned into false, zero counts or empty results instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;

namespace SetupLibrary
{
    /// <summary>
    /// Counts processes by how a Stop ended for them: Close when they exited after their windows
    /// were closed, Kill when forced termination worked, and Fail when even that did not end them
    /// in time.
    /// </summary>
    public class StopResult
    {
        public StopResult()
        {
            Close = Kill = Fail = 0;
        }

        public int Close { get; set; }
        public int Kill { get; set; }
        public int Fail { get; set; }

        public override string ToString()
        {
            return string.Format("Close: {0}, Kill: {1}, Fail: {2}", Close, Kill, Fail);
        }
    }

    internal class Processes
    {
        /// <summary>
        /// Builds a new identity from the current token and reports whether it is the local system
        /// account; any exception gives false.
        /// </summary>
        internal static bool IsSystemSession()
        {
            try
            {
                using (WindowsIdentity current = WindowsIdentity.GetCurrent())
                using (WindowsIdentity id = new WindowsIdentity(current.Token))
                {
                    Logger.WriteLine(Logger.Loglevel.INFO, string.Format("Check Session Success, Result: {0}", id.IsSystem));
                    return id.IsSystem;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Check Session Exception, Reason:\n{0}", e.ToString());
            }

            return false;
        }

        /// <summary>
        /// Scans all processes and returns the first with the given id, or null when none matches.
        /// </summary>
        internal static Process Find(int processID)
        {
            foreach (Process p in Process.GetProcesses())
            {
                try
                {
                    if (p == null)
                        continue;

                    if (p.Id.Equals(processID))
                        return p;
                }
                catch (Exception e)
                {
                    Logger.WriteLine(Logger.Loglevel.ERROR, "Find Process By Id Exception, Reason:\n{0}", e.ToString());
                }
            }

            return null;
        }

        /// <summary>
        /// Filters all processes by name and by full executable path, skipping a null filter; with
        /// both null it returns an empty array without scanning. The name match is exact and
        /// case-sensitive, while the path match ignores case.
        /// </summary>
        internal static Process[] Find(string processName, string processPath)
        {
            if (processName == null && processPath == null)
                return new Process[0];

            List<Process> processes = new List<Process>();

            foreach (Process p in Process.GetProcesses())
            {
                try
                {
                    if (p == null)
                        continue;

                    if (processName != null && (p.ProcessName == null || p.ProcessName != processName))
                        continue;

                    // Reading MainModule can throw for processes this one cannot inspect. The
                    // catch below logs that and leaves the process out, so with a path filter such
                    // processes never match.
                    if (processPath != null &&
                        (p.MainModule == null || p.MainModule.FileName == null ||
                        string.Compare(p.MainModule.FileName, processPath, StringComparison.InvariantCultureIgnoreCase) != 0))
                        continue;

                    processes.Add(p);
                }
                catch (Exception e)
                {
                    Logger.WriteLine(Logger.Loglevel.ERROR, "Find Process By Path Exception, Reason:\n{0}", e.ToString());
                }
            }

            return processes.ToArray();
        }

        /// <summary>
        /// True when at least one process passes the same filters as Find.
        /// </summary>
        internal static bool Exist(string processName, string processPath)
        {
            return (Find(processName, processPath).Length != 0);
        }

        /// <summary>
        /// Handles each process on its own, so a failure on one does not stop the others.
        /// </summary>
        internal static StopResult Stop(
            Process[] processes,
            int timeoutCloseWindow,
            int timeoutExitProcess,
            string windowName,
            int windowNameCount,
            int findInterval,
            int findRetry)
        {
            StopResult result = new StopResult();

            foreach (Process p in processes)
            {
                try
                {
                    Logger.WriteLine(Logger.Loglevel.DEBUG, "Try To Close Process: {0}.", p.Id);

                    // Each window found for the process is closed with timeoutCloseWindow. A
                    // failure on one window is logged and the remaining windows are still tried.
                    foreach (IntPtr handle in WindowHelper.FindWindowRetry(
                        p,
                        windowName,
                        windowNameCount,
                        findInterval,
                        findRetry))
                    {
                        try
                        {
                            WindowHelper.CloseWindow(handle, timeoutCloseWindow);
                            Logger.WriteLine(Logger.Loglevel.INFO,
                                "Close Window, Process: {0}, Window: {1}.",
                                p.Id, handle.ToInt64());
                        }
                        catch (Exception e)
                        {
                            Logger.WriteLine(Logger.Loglevel.ERROR,
                                "Close Window Exception, Process: {0}, Window: {1}, Reason:\n{2}",
                                p.Id, handle.ToInt64(), e.ToString());
                        }
                    }

                    // Reaching the timeout throws into the catch below, which turns this stop into
                    // a kill attempt.
                    if (p.WaitForExit(timeoutExitProcess))
                    {
                        Logger.WriteLine(Logger.Loglevel.INFO, "Close Process: {0}", p.Id);
                        result.Close += 1;
                    }
                    else
                        throw new Exception("Wait For Exit Timeout");
                }
                catch (Exception e)
                {
                    Logger.WriteLine(Logger.Loglevel.ERROR, "Close Process Exception, Reason:\n{0}", e.ToString());

                    // Kill returns how many of the given processes exited, so 1 counts as a kill
                    // and 0 as a fail.
                    if (Kill(new[] { p }, timeoutExitProcess) > 0)
                    {
                        result.Kill += 1;
                    }
                    else
                    {
                        result.Fail += 1;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns all-zero counts when no process matches or the search throws.
        /// </summary>
        internal static StopResult Stop(
            string processName,
            string processPath,
            int timeoutCloseWindow,
            int timeoutExitProcess,
            string windowName,
            int windowNameCount,
            int findInterval,
            int findRetry)
        {
            StopResult result = new StopResult();

            try
            {
                var processes = Find(processName, processPath);
                Logger.WriteLine(Logger.Loglevel.INFO, "Running Processes Number: {0}", processes.Length);

                if (processes.Length != 0)
                {
                    result = Stop(processes, timeoutCloseWindow, timeoutExitProcess, windowName, windowNameCount, findInterval, findRetry);
                    // The braces are passed as arguments because literal braces in a format string
                    // would need escaping. The line reads like "Stop Processes Number: { Close: 1,
                    // Kill: 0, Fail: 0 }".
                    Logger.WriteLine(Logger.Loglevel.INFO, "Stop Processes Number: {0} {1} {2}", "{", result.ToString(), "}");
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Stop Process Exception, Reason:\n{0}", e.ToString());
            }

            return result;
        }

        /// <summary>
        /// Counts a process only when it has exited within timeoutExitProcess after Kill. A kill
        /// that throws, or a process still running at the timeout, is logged and not counted.
        /// </summary>
        internal static int Kill(Process[] processes, int timeoutExitProcess)
        {
            int count = 0;

            foreach (Process p in processes)
            {
                try
                {
                    p.Kill();

                    if (p.WaitForExit(timeoutExitProcess))
                    {
                        count++;
                        Logger.WriteLine(Logger.Loglevel.INFO, "Kill Process: {0}", p.Id);
                    }
                    else
                        throw new Exception("Wait For Exit Timeout");
                }
                catch (Exception e)
                {
                    Logger.WriteLine(Logger.Loglevel.ERROR, "Kill Process Exception, Reason:\n{0}", e.ToString());
                }
            }

            return count;
        }

        /// <summary>
        /// Returns 0 when nothing matches or the search throws.
        /// </summary>
        internal static int Kill(string processName, string processPath, int timeoutExitProcess)
        {
            int count = 0;

            try
            {
                var processes = Find(processName, processPath);
                Logger.WriteLine(Logger.Loglevel.INFO, "Running Processes Number: {0}", processes.Length);

                if (processes.Length != 0)
                {
                    count = Kill(processes, timeoutExitProcess);
                    Logger.WriteLine(Logger.Loglevel.INFO, "Kill Processes Number: {0}", count);
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Kill Process Exception, Reason:\n{0}", e.ToString());
            }

            return count;
        }

        /// <summary>
        /// Returns false when the signature check fails or the start throws. Without a window name
        /// it returns true as soon as the process has started. With one, the result comes from
        /// WaitForStart by process id, and startRetry 0 makes it false.
        /// </summary>
        internal static bool Run(
            string processPath,
            bool verifySign,
            string processArgs,
            int startInterval = 0,
            int startRetry = 0,
            string windowName = null,
            int windowNameCount = 0)
        {
            if (verifySign && !CertificatesHelper.IsSignLegal(processPath, CertificatesHelper.CN_BRIVERIA_List))
                return false;

            bool isRunning = false;

            try
            {

                int? pid = null;

                using (Process process = new Process())
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(processPath, processArgs)
                    {
                        UseShellExecute = false
                    };
                    process.StartInfo = startInfo;
                    process.Start();
                    // The id is read before the using block disposes the Process object, because
                    // WaitForStart looks the process up again by id.
                    pid = process.Id;
                }

                if (pid != null && windowName != null)
                {
                    isRunning = WaitForStart((int)pid, startInterval, startRetry, windowName, windowNameCount);
                }
                else
                {
                    isRunning = true;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Run Process Exception, Reason:\n{0}", e.ToString());
            }

            return isRunning;
        }

        /// <summary>
        /// Blocks with no timeout until the child exits, and returns true only for exit code 0.
        /// </summary>
        internal static bool RunAndWaitExit(
            string processPath,
            bool verifySign,
            string processArgs,
            bool createNoWindow = false,
            bool redirectOutput = false)
        {
            if (verifySign && !CertificatesHelper.IsSignLegal(processPath, CertificatesHelper.CN_BRIVERIA_List))
                return false;

            bool isExit = false;

            try
            {
                using (Process process = new Process())
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(processPath, processArgs)
                    {
                        CreateNoWindow = createNoWindow,
                        RedirectStandardOutput = redirectOutput,
                        RedirectStandardError = redirectOutput,
                        UseShellExecute = false,
                    };
                    process.StartInfo = startInfo;

                    // Handlers are attached before Start, and the asynchronous reads below can
                    // begin only after Start. Each output line is then logged as INFO, and each
                    // non-empty error line as ERROR.
                    if (redirectOutput)
                    {
                        process.OutputDataReceived += OutputHandler;
                        process.ErrorDataReceived += ErrorHandler;
                    }

                    process.Start();

                    if (redirectOutput)
                    {
                        process.BeginOutputReadLine();
                        process.BeginErrorReadLine();
                    }

                    process.WaitForExit();

                    isExit = process.ExitCode == 0;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "RunAndWaitExit Process Exception, Reason:\n{0}", e.ToString());
            }

            return isExit;
        }

        static void OutputHandler(object sender, DataReceivedEventArgs e)
        {
            Logger.WriteLine(Logger.Loglevel.INFO, e.Data);
        }

        static void ErrorHandler(object sender, DataReceivedEventArgs e)
        {
            // The end of a redirected stream arrives as null Data, which this check drops along
            // with empty lines.
            if (!string.IsNullOrEmpty(e.Data))
                Logger.WriteLine(Logger.Loglevel.ERROR, e.Data);
        }

        /// <summary>
        /// Starts explorer.exe with processPath as its argument instead of starting the file
        /// itself, so the Process object refers to explorer.exe. The target is therefore looked up
        /// by name and path. Without both processName and windowName, the method returns true right
        /// after explorer.exe starts.
        /// </summary>
        internal static bool RunDeElevate(
            string processPath,
            bool verifySign,
            string processName = null,
            int startInterval = 0,
            int startRetry = 0,
            string windowName = null,
            int windowNameCount = 0)
        {
            if (verifySign && !CertificatesHelper.IsSignLegal(processPath, CertificatesHelper.CN_BRIVERIA_List))
                return false;

            bool isRunning = false;

            try
            {
                using (Process process = new Process())
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo("explorer.exe", processPath)
                    {
                        UseShellExecute = false,
                    };
                    process.StartInfo = startInfo;
                    process.Start();
                }

                if (processName != null && windowName != null)
                {
                    isRunning = WaitForStart(processPath, processName, startInterval, startRetry, windowName, windowNameCount);
                }
                else
                {
                    isRunning = true;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Run De-elevate Process Exception, Reason:\n{0}", e.ToString());
            }

            return isRunning;
        }

        /// <summary>
        /// Waits up to timeOutExitProcess milliseconds for explorer.exe itself, then stops any
        /// remaining process matching processName and processPath, other than the current one.
        /// Returns true only when no such process needed killing or failed to end, so it is also
        /// true when none remains.
        /// </summary>
        internal static bool RunDeElevateAndWaitExit(
            string processPath,
            bool verifySign,
            string processName = null,
            int timeOutExitProcess = 0)
        {
            if (verifySign && !CertificatesHelper.IsSignLegal(processPath, CertificatesHelper.CN_BRIVERIA_List))
                return false;

            bool isExit = false;

            try
            {
                using (Process process = new Process())
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo("explorer.exe", processPath)
                    {
                        UseShellExecute = false,
                    };
                    process.StartInfo = startInfo;
                    process.Start();
                    // A timeOutExitProcess of 0 makes this wait return at once.
                    process.WaitForExit(timeOutExitProcess);
                }

                // Excluding the current process id keeps this method from stopping the process
                // that runs it, should that process match the filters.
                StopResult stopResult = Stop(Find(processName, processPath).Where(proc => !proc.Id.Equals(Process.GetCurrentProcess().Id)).ToArray(), 0, timeOutExitProcess, null, 0, 0, 0);
                isExit = stopResult.Fail == 0 && stopResult.Kill == 0;
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "RunDeElevateAndWaitExit Process Exception, Reason:\n{0}", e.ToString());
            }

            return isExit;
        }

        /// <summary>
        /// Polls up to startRetry times, each time looking the process up by id and making one
        /// window search, and returns true at the first success. With startInterval 500 and
        /// startRetry 10, it gives up after ten checks and about five seconds of delays. A
        /// startRetry of 0 returns false without checking.
        /// </summary>
        internal static bool WaitForStart(
            int processID,
            int startInterval,
            int startRetry,
            string windowName,
            int windowNameCount)
        {
            bool isRunning = false;

            try
            {
                for (int count = 0; count < startRetry; ++count)
                {
                    Process p = Find(processID);

                    try
                    {
                        if (p != null && WindowHelper.FindWindowRetry(p, windowName, windowNameCount, 0, 1).Count > 0)
                        {
                            isRunning = true;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLine(Logger.Loglevel.ERROR, "Find Window Retry By Id Exception, Reason:\n{0}", e.ToString());
                    }

                    if (isRunning)
                    {
                        break;
                    }

                    // The delay also follows the last failed check, just before the loop ends.
                    Task.Delay(startInterval).Wait();
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Wait For Process Start By Id Exception, Reason:\n{0}", e.ToString());
            }

            return isRunning;
        }

        /// <summary>
        /// Uses the same polling as the id overload, but any process matching processName and
        /// processPath that has a matching window counts. Every match is checked within a pass
        /// before the loop stops.
        /// </summary>
        internal static bool WaitForStart(
            string processPath,
            string processName,
            int startInterval,
            int startRetry,
            string windowName,
            int windowNameCount)
        {
            bool isRunning = false;

            try
            {
                for (int count = 0; count < startRetry; ++count)
                {
                    foreach (Process p in Find(processName, processPath))
                    {
                        try
                        {
                            if (WindowHelper.FindWindowRetry(p, windowName, windowNameCount, 0, 1).Count > 0)
                            {
                                isRunning = true;
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.WriteLine(Logger.Loglevel.ERROR, "Find Window Retry By Path Exception, Reason:\n{0}", e.ToString());
                        }
                    }

                    if (isRunning)
                    {
                        break;
                    }

                    Task.Delay(startInterval).Wait();
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(Logger.Loglevel.ERROR, "Wait For Process Start By Path Exception, Reason:\n{0}", e.ToString());
            }

            return isRunning;
        }
    }
}
