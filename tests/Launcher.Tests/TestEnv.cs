using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using SetupLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: the stand-ins that run-tests.sh stages, the log files, fresh registry keys
/// and the processes they start.
/// </summary>
static class TestEnv
{
    internal const string MascotWindow = "BRIVERIAMascot";

    internal static string SignedMascot => Path.Combine(SignedFolder, "TX Mascot.exe");
    internal static string SignedFolder => Path.Combine(Environment.GetEnvironmentVariable("ProgramW6432"), "BRIVERIA", "TX Mascot");
    internal static string UnsignedMascot => Environment.GetEnvironmentVariable("LAUNCHER_UNSIGNED_MASCOT");
    internal static string UntrustedMascot => Environment.GetEnvironmentVariable("LAUNCHER_UNTRUSTED_MASCOT");
    internal static string LauncherExe => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Launcher.exe");
    internal static bool IsRoot => Environment.UserName == "root";

    internal static string NewKey() => @"SOFTWARE\LauncherTests\" + Guid.NewGuid().ToString("N");

    internal static string LogPath(string appName, string prefix)
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BRIVERIA", appName, "Log", "Installer");
        return Path.Combine(folder, $"{prefix}_{typeof(Logger).Assembly.GetName().Version}{(IsRoot ? "" : "-u")}.log");
    }

    /// <summary>
    /// Opens the logger on an empty log folder of its own and returns the file it writes.
    /// </summary>
    internal static string OpenLog()
    {
        string path = LogPath("Launcher.Tests", "Test");
        if (Directory.Exists(Path.GetDirectoryName(path)))
            Directory.Delete(Path.GetDirectoryName(path), true);
        Logger.Open(true, "Launcher.Tests", "Test");
        return path;
    }

    internal static string CloseLog(string path)
    {
        Logger.Close();
        return File.ReadAllText(path);
    }

    internal static void ResetStatic(Type type, string field) =>
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

    /// <summary>
    /// A native program under a name of its own: Mono names managed processes mono-sgen.
    /// </summary>
    internal static Process StartNative(string name, out string path)
    {
        path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name + ".exe");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.Copy("/bin/sleep", path);
        return Process.Start(path, "30");
    }

    internal static List<Process> MascotProcesses() =>
        Process.GetProcesses().Where(p => WindowHelper.FindWindowRetry(p, MascotWindow, 1024, 0, 1).Count > 0).ToList();

    internal static bool WaitFor(Func<bool> condition, int seconds = 30)
    {
        for (int i = 0; i < seconds * 5; i++, Thread.Sleep(200))
            if (condition())
                return true;
        return false;
    }

    /// <summary>
    /// Processes started through explorer are not this process's children, and Mono cannot wait
    /// for those, so they are killed and polled until gone.
    /// </summary>
    internal static void KillMascots()
    {
        foreach (Process p in MascotProcesses())
            p.Kill();
        WaitFor(() => MascotProcesses().Count == 0);
    }
}
