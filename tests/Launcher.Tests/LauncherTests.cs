/*
 * Runs the built Launcher.exe as a separate process and judges it by its log file and the
 * registry, with InstalledDir and the DeElevate flag under the program's key steering which path
 * it takes. The last test instead reads Parameters in this process, clearing the cached
 * process_folder field by reflection between cases.
 */
using System.Diagnostics;
using System.IO;
using SetupLibrary;
using UpdateManager;
using Xunit;

public class LauncherTests
{
    static string RunLauncher()
    {
        string log = TestEnv.LogPath(Parameters.ProgramName, "Launcher");
        // Removing the old log means the text read back comes from this run only.
        File.Delete(log);
        using (Process p = Process.Start(TestEnv.LauncherExe))
            Assert.True(p.WaitForExit(60000));
        return File.ReadAllText(log);
    }

    [Fact]
    public void RelaunchedCopyStartsTheMascotAndWaitsForItsWindow()
    {
        Assert.True(Registry.Set(Parameters.ProgramRegSubKey, "InstalledDir", TestEnv.SignedFolder + "/"));
        // With the flag already set, the launcher acts as the relaunched copy and starts the
        // program from InstalledDir instead of relaunching itself.
        Assert.True(Registry.Set(Parameters.ProgramRegSubKey, Parameters.ProgramRegDeElevate, true));
        try
        {
            string log = RunLauncher();

            Assert.Contains("Launch Process: True, Already Running: False", log);
            Assert.Single(TestEnv.MascotProcesses());
        }
        finally
        {
            Registry.Delete(Parameters.ProgramRegSubKey, "InstalledDir", false);
            Registry.Delete(Parameters.ProgramRegSubKey, Parameters.ProgramRegDeElevate, false);
            TestEnv.KillMascots();
        }
    }

    [Fact]
    public void ElevatedRunRelaunchesItselfAndClearsTheFlag()
    {
        // This test assumes an elevated run, which here means the root user.
        Assert.True(TestEnv.IsRoot);
        string log = RunLauncher();

        // Under Mono the program's own file is named mono-sgen, which carries no signature.
        Assert.Contains("Launch Self DeElevate: False", log);
        Assert.Contains("mono-sgen, Legal: False", log);
        // After the relaunch attempt the flag is written back as False.
        Assert.Equal("False", Registry.Get(Parameters.ProgramRegSubKey, Parameters.ProgramRegDeElevate));
    }

    [Fact]
    public void ProcessFolderComesFromInstalledDirOrProgramFiles()
    {
        string folderAtStart = Parameters.ProcessFolder;
        Assert.Equal(Path.Combine(folderAtStart, "TX Mascot.exe"), Parameters.ProcessPath);
        Assert.Equal(folderAtStart, Parameters.EmbeddedFolder_Root.Path);
        Assert.Equal(31, Parameters.IntegratedPackages.Packages.Count);
        Assert.Equal("job=install", Parameters.EmbeddedFolder_Extension.Files[1].Argument);
        try
        {
            Assert.True(Registry.Set(Parameters.ProgramRegSubKey, "InstalledDir", "/opt/mascot/"));
            TestEnv.ResetStatic(typeof(BaseParameters), "process_folder");
            Assert.Equal("/opt/mascot/", Parameters.ProcessFolder);

            Registry.Delete(Parameters.ProgramRegSubKey, "InstalledDir", false);
            TestEnv.ResetStatic(typeof(BaseParameters), "process_folder");
            // Without InstalledDir the folder falls back to the signed install folder with a
            // trailing backslash.
            Assert.Equal(TestEnv.SignedFolder + "\\", Parameters.ProcessFolder);
        }
        finally
        {
            TestEnv.ResetStatic(typeof(BaseParameters), "process_folder");
        }
    }
}
