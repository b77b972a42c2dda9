/*
 * Finds a process's top-level windows through the Win32 EnumWindows callback and asks a window to
 * close with WM_CLOSE. FindWindowRetry walks every window on each pass and keeps those whose
 * owning process id matches and, when a name is given, whose title read by GetText equals it;
 * CloseWindow sends the message with a timeout and turns failure into a Win32Exception.
 */
namespace SetupLibrary
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;

    class WindowHelper
    {
        const uint WM_CLOSE = 0x0010;
        const uint SMTO_ABORTIFHUNG = 0x0002;

        delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll")]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern IntPtr SendMessageTimeout(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam, uint fuFlags, uint uTimeout, out IntPtr lpdwResult);

        /// <summary>
        /// Returns the process's top-level windows titled windowName (null matches any), trying
        /// findRetry times findInterval ms apart until one is found.
        /// </summary>
        internal static List<IntPtr> FindWindowRetry(Process process, String windowName, int windowNameCount, int findInterval, int findRetry)
        {
            List<IntPtr> handles = new List<IntPtr>();
            // At most findRetry passes, stopping after the first pass that finds any handle; with
            // findRetry 3 and findInterval 100 that is up to 3 passes and 200 ms of sleep, and
            // findRetry 0 returns an empty list.
            for (int count = 0; count < findRetry && handles.Count == 0; ++count)
            {
                if (count > 0)
                    Thread.Sleep(findInterval);

                EnumWindows((hWnd, lParam) =>
                {
                    GetWindowThreadProcessId(hWnd, out uint pid);
                    if (pid == process.Id && (windowName == null || GetText(hWnd, windowNameCount) == windowName))
                        handles.Add(hWnd);
                    // Returning true keeps EnumWindows going, so every matching window is
                    // collected.
                    return true;
                }, IntPtr.Zero);
            }
            return handles;
        }

        static String GetText(IntPtr hWnd, int windowNameCount)
        {
            StringBuilder text = new StringBuilder(windowNameCount);
            // nMaxCount counts the terminating null, so a title longer than windowNameCount - 1
            // characters comes back cut and cannot equal a longer windowName.
            GetWindowText(hWnd, text, windowNameCount);
            return text.ToString();
        }

        internal static void CloseWindow(IntPtr handle, int timeout)
        {
            // A zero result means the send failed or hit the timeout; SMTO_ABORTIFHUNG also makes
            // the call return early for a window that is not responding.
            if (SendMessageTimeout(handle, WM_CLOSE, IntPtr.Zero, IntPtr.Zero, SMTO_ABORTIFHUNG, (uint)timeout, out IntPtr _) == IntPtr.Zero)
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }
}
