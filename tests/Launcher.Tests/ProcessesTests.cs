/*
 * Drives Processes against real processes: copies of /bin/sleep under chosen names for finding and
 * killing, and the windowed program, signed and unsigned, for window waits, closing and starting.
 * Each started process is ended before its test finishes, so later tests, which never run in
 * parallel, find no leftovers.
 */
using System;
using System.Diagnostics;
using System.Linq;
using SetupLibrary;
using Xunit;

public class ProcessesTests
{
    [Fact]
    public void FindsByIdAndByNameAndPath()
    {
        Assert.Equal(Process.GetCurrentProcess().Id, Processes.Find(Process.GetCurrentProcess().Id).Id);
        // No process has id -1, so Find answers null instead of throwing.
        Assert.Null(Processes.Find(-1));
        Assert.Empty(Processes.Find(null, null));

        using (Process p = TestEnv.StartNative("FindProbe", out string path))
        {
            // The upper-cased path still matches, so paths compare without regard to case; the
            // name, checked below in lower case, must match exactly.
            Assert.Equal(new[] { p.Id }, Processes.Find("FindProbe", path.ToUpperInvariant()).Select(x => x.Id));
            Assert.True(Processes.Exist("FindProbe", null));
            Assert.False(Processes.Exist("findprobe", path));
            // A different path excludes the process even when the name matches, while a null path
            // matches by name alone.
            Assert.False(Processes.Exist("FindProbe", path + ".old"));
            p.Kill();
        }
    }

    [Fact]
    public void KillEndsTheProcessesFound()
    {
        using (Process p = TestEnv.StartNative("KillProbe", out string path))
        {
            // Kill answers how many processes it ended: 1 here, then 0 once none is left.
            Assert.Equal(1, Processes.Kill("KillProbe", path, 5000));
            Assert.True(p.HasExited);
            Assert.Equal(0, Processes.Kill("KillProbe", path, 5000));
        }
    }

    [Fact]
    public void StopClosesTheWindowOfTheMascot()
    {
        using (Process p = Process.Start(TestEnv.UnsignedMascot))
        {
            Assert.True(Processes.WaitForStart(p.Id, 200, 100, TestEnv.MascotWindow, 1024));

            StopResult result = Processes.Stop(new[] { Processes.Find(p.Id) }, 1000, 10000, TestEnv.MascotWindow, 1024, 200, 5);

            // The window answered WM_CLOSE, so the process ended without being killed.
            Assert.Equal("Close: 1, Kill: 0, Fail: 0", result.ToString());
            Assert.True(p.HasExited);
        }
    }

    [Fact]
    public void StopKillsAProcessWithoutWindowThatOutlivesTheWait()
    {
        using (Process p = TestEnv.StartNative("StopProbe", out string path))
        {
            // A sleep copy has no window to close, so after the wait it is killed and counted
            // under Kill.
            StopResult result = Processes.Stop("StopProbe", path, 100, 300, TestEnv.MascotWindow, 1024, 0, 1);

            Assert.Equal("Close: 0, Kill: 1, Fail: 0", result.ToString());
            Assert.True(p.HasExited);
        }
    }

    [Fact]
    public void WaitForStartGivesUpOnAWindowNameNoneHas()
    {
        using (Process p = Process.Start(TestEnv.UnsignedMascot))
        {
            Assert.True(Processes.WaitForStart(p.Id, 200, 100, TestEnv.MascotWindow, 1024));
            // A title that no window has makes the wait give up and answer false.
            Assert.False(Processes.WaitForStart(p.Id, 100, 3, "NoSuchWindow", 1024));
            p.Kill();
        }
    }

    [Fact]
    public void RunStartsOnlyASignedProgramAndWaitsForItsWindow()
    {
        try
        {
            int[] before = Process.GetProcesses().Select(p => p.Id).ToArray();
            Assert.False(Processes.Run(TestEnv.UnsignedMascot, true, "", 200, 100, TestEnv.MascotWindow, 1024));
            // The refused file must not have been started: no new mono-sgen process, the name
            // managed programs run under here, may appear.
            Assert.DoesNotContain(Process.GetProcesses(), p => !before.Contains(p.Id) && p.ProcessName == "mono-sgen");

            Assert.True(Processes.Run(TestEnv.SignedMascot, true, "", 200, 100, TestEnv.MascotWindow, 1024));
            Assert.Single(TestEnv.MascotProcesses());
        }
        finally
        {
            TestEnv.KillMascots();
        }
    }

    [Fact]
    public void RunAndWaitExitLogsOutputAndNeedsExitCodeZero()
    {
        string path = TestEnv.OpenLog();
        // Standard output lands in the log at INFO and standard error at ERROR; a nonzero exit
        // code such as 3 answers false.
        Assert.True(Processes.RunAndWaitExit("/bin/sh", false, "-c \"echo out-line; echo err-line >&2\"", true, true));
        Assert.False(Processes.RunAndWaitExit("/bin/sh", false, "-c \"exit 3\"", true, true));
        // With the second argument true, as in the Run calls that refuse an unsigned file, /bin/sh
        // carries no signature and is refused.
        Assert.False(Processes.RunAndWaitExit("/bin/sh", true, "-c true"));
        string log = TestEnv.CloseLog(path);

        Assert.Contains("[INFO] out-line", log);
        Assert.Contains("[ERROR] err-line", log);
    }

    [Fact]
    public void RunDeElevateStartsASignedProgramThroughExplorer()
    {
        try
        {
            Assert.False(Processes.RunDeElevate(TestEnv.UnsignedMascot, true));
            Assert.True(Processes.RunDeElevate(TestEnv.SignedMascot, true));
            // A program started through explorer is not a child of this process, so its appearance
            // is polled for.
            Assert.True(TestEnv.WaitFor(() => TestEnv.MascotProcesses().Count == 1));
            TestEnv.KillMascots();

            Assert.True(Processes.RunDeElevateAndWaitExit(TestEnv.SignedMascot, true, "TX Mascot", 10000));
            Assert.True(TestEnv.WaitFor(() => TestEnv.MascotProcesses().Count == 1));
        }
        finally
        {
            TestEnv.KillMascots();
        }
    }
}
