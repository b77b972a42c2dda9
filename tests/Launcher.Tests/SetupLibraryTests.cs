/*
 * Covers the setup library's helper classes one class at a time: logging and log cleanup, argument
 * parsing, conversion with defaults, edition name lookup, administrator checks, signature checks
 * and file system operations. Tests that touch the registry, the log or the disk first make a
 * fresh key, an emptied log folder or a new temporary directory, so their results do not depend on
 * earlier runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using SetupLibrary;
using Xunit;

public class LoggerTests
{
    [Fact]
    public void WritesDatedLinesAndDebugLinesOnlyInDebugMode()
    {
        string key = TestEnv.NewKey();
        // A new key has no Debug value, so debug lines start switched off.
        Registry.ProgramRegSubKey = key;
        string path = TestEnv.OpenLog();
        Logger.WriteLine(Logger.Loglevel.INFO, "first {0}", 1);
        // Dropped, since Debug is not set yet.
        Logger.WriteLine(Logger.Loglevel.DEBUG, "hidden");
        Assert.True(Registry.Set(key, "Debug", true));
        // Now written, which shows the Debug flag is read for each line, not once at open.
        Logger.WriteLine(Logger.Loglevel.DEBUG, "shown");

        string[] lines = TestEnv.CloseLog(path).TrimEnd().Split('\n');

        Assert.Equal(2, lines.Length);
        // Each line reads [ISO 8601 local time with offset][process id][level] and then the
        // formatted message, here "first 1".
        Assert.Matches($@"^\[\d{{4}}-\d\d-\d\dT\d\d:\d\d:\d\d[+-]\d\d:\d\d\]\[{Process.GetCurrentProcess().Id}\]\[INFO\] first 1$", lines[0]);
        Assert.EndsWith("[DEBUG] shown", lines[1]);
    }

    [Fact]
    public void OpenRemovesLogsOlderThanNinetyDays()
    {
        string folder = Path.GetDirectoryName(TestEnv.OpenLog());
        Logger.Close();
        string old = Path.Combine(folder, "old.log"), recent = Path.Combine(folder, "recent.log");
        File.WriteAllText(old, "");
        File.WriteAllText(recent, "");
        // 91 and 89 days sit on either side of the ninety-day limit, so only the older file is
        // removed when the logger opens.
        File.SetLastWriteTime(old, DateTime.Now.AddDays(-91));
        File.SetLastWriteTime(recent, DateTime.Now.AddDays(-89));

        Logger.Open(true, "Launcher.Tests", "Test");
        Logger.Close();

        Assert.False(File.Exists(old));
        Assert.True(File.Exists(recent));
    }
}

public class ArgumentsTests
{
    [Fact]
    public void ParsesAtFirstEqualsAndRefusesArgumentWithoutOne()
    {
        // Each argument splits at its first '=', so path gets "a=b"; keys are case-sensitive, so
        // "Mode" finds nothing.
        Assert.True(Arguments.Parse(new[] { "path=a=b", "mode=quiet" }));
        Assert.Equal("a=b", Arguments.Get("path"));
        Assert.Null(Arguments.Get("Mode"));
        Assert.Equal("[path=a=b, mode=quiet]", Arguments.Print());
        // The four strings are the opening, the closing, the separator between pairs and the
        // joiner between key and value, in that order.
        Assert.Equal("<path:a=b;mode:quiet>", Arguments.Print("<", ">", ";", ":"));

        // An argument without '=' fails the parse, and Get still answers the earlier value.
        Assert.False(Arguments.Parse(new[] { "mode=loud", "flag" }));
        Assert.Equal("quiet", Arguments.Get("mode"));
    }
}

public class ConverterTests
{
    [Fact]
    public void ConvertsOrFallsBackToDefault()
    {
        Assert.True(Converter.ToBoolean("True", false));
        // "yes" is not boolean text, so the default true comes back; a null value answers false
        // whatever the default.
        Assert.True(Converter.ToBoolean("yes", true));
        Assert.False(Converter.ToBoolean(null, true));
        Assert.Equal("7", Converter.ToString(7, "d"));
        Assert.Equal("", Converter.ToString(null, "d"));
        Assert.Equal(12, Converter.ToInt32("12", 0));
        // Unparsable text falls back to the default, here -1.
        Assert.Equal(-1, Converter.ToInt32("twelve", -1));
    }
}

public class EditionHelperTests
{
    [Fact]
    public void LooksUpKnownNamesAndTreatsUnknownAsLite()
    {
        Assert.Equal(new[] { "天選姬", "天選姬" }, EditionHelper.GetRelatedEditionList("天選姬"));
        // A name not in the table gives an empty list and counts as the lite edition, and
        // converting it to the other edition throws.
        Assert.Empty(EditionHelper.GetRelatedEditionList("Other"));
        Assert.Equal("TX Mascot", EditionHelper.ConvertLiteToUltimate("TX Mascot"));
        Assert.Equal("天选姬", EditionHelper.ConvertUltimateToLite("天选姬"));
        Assert.Throws<NullReferenceException>(() => EditionHelper.ConvertLiteToUltimate("Other"));
        Assert.True(EditionHelper.IsUltimateEdition("TX Mascot"));
        Assert.Equal(EditionHelper.Edition.Lite, EditionHelper.GetEdition("Other"));
        Assert.True(EditionHelper.IsLiteEdition("Other"));
    }
}

public class AdminTests
{
    [Fact]
    public void RootIsAdminAndSystemSession()
    {
        // Under root both checks hold; under any other user both fail.
        Assert.Equal(TestEnv.IsRoot, Admin.IsAdmin());
        Assert.Equal(TestEnv.IsRoot, Processes.IsSystemSession());
    }

    [Fact]
    public void ExecuteAsSucceedsOnlyOnExitCodeZero()
    {
        Assert.True(Admin.ExecuteAs("/bin/true", ""));
        Assert.False(Admin.ExecuteAs("/bin/false", ""));
        // Only exit code 0 counts, and a program that cannot start also answers false.
        Assert.False(Admin.ExecuteAs("/no/such/program", ""));
    }
}

public class CertificatesHelperTests
{
    [Fact]
    public void AcceptsOnlyAListedSignerWithATrustedRoot()
    {
        // The listed signer with a trusted chain passes; an unlisted name, an untrusted chain, no
        // signature or no file each fail.
        Assert.True(CertificatesHelper.IsSignLegal(TestEnv.SignedMascot, CertificatesHelper.CN_BRIVERIA_List));
        Assert.False(CertificatesHelper.IsSignLegal(TestEnv.SignedMascot, new List<string> { "Other Signer" }));
        Assert.False(CertificatesHelper.IsSignLegal(TestEnv.UntrustedMascot, CertificatesHelper.CN_BRIVERIA_List));
        Assert.False(CertificatesHelper.IsSignLegal(TestEnv.UnsignedMascot, CertificatesHelper.CN_BRIVERIA_List));
        Assert.False(CertificatesHelper.IsSignLegal(TestEnv.SignedMascot + ".missing", CertificatesHelper.CN_BRIVERIA_List));
    }
}

public class FileSystemTests
{
    [Fact]
    public void NamesThisExecutableBesideTheAssembly()
    {
        string dir = Path.GetDirectoryName(typeof(FileSystem).Assembly.Location);
        Assert.Equal(Path.Combine(dir, "Setup.exe"), FileSystem.GetExePath("Setup.exe"));
        // A null name stands for this program's own file name beside the assembly.
        Assert.Equal(Path.Combine(dir, FileSystem.GetExeName()), FileSystem.GetExePath(null));
        Assert.Equal(Path.GetFileNameWithoutExtension(FileSystem.GetExeName()), FileSystem.GetExePureName());
    }

    [Fact]
    public void ManagesFoldersAndCopies()
    {
        string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        string folder = Path.Combine(root, "a");
        Assert.False(FileSystem.ExistFolder(folder));
        Assert.True(FileSystem.CreateFolder(Path.Combine(folder, "sub"), false));
        File.WriteAllText(Path.Combine(folder, "f.txt"), "one");

        Assert.True(FileSystem.CopyFile(Path.Combine(folder, "f.txt"), Path.Combine(root, "g.txt"), false));
        // Copying onto an existing file with the last argument false fails and leaves the first
        // copy in place.
        Assert.False(FileSystem.CopyFile(Path.Combine(folder, "f.txt"), Path.Combine(root, "g.txt"), false));
        Assert.Equal("one", File.ReadAllText(Path.Combine(root, "g.txt")));

        // EmptyFolder removes the contents but keeps the folder itself.
        Assert.True(FileSystem.EmptyFolder(folder));
        Assert.True(FileSystem.ExistFolder(folder));
        Assert.Empty(Directory.GetFileSystemEntries(folder));

        File.WriteAllText(Path.Combine(folder, "f.txt"), "one");
        // With true, CreateFolder on an existing folder empties it.
        Assert.True(FileSystem.CreateFolder(folder, true));
        Assert.Empty(Directory.GetFileSystemEntries(folder));

        Assert.True(FileSystem.DeleteFolder(root));
        Assert.False(FileSystem.ExistFolder(root));
        Assert.False(FileSystem.DeleteFolder(root));
    }

    [Fact]
    public void BackupThenRollbackRestoresTheTree()
    {
        string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        string source = Path.Combine(root, "install"), backup = Path.Combine(root, "backup");
        Directory.CreateDirectory(Path.Combine(source, "Data", "en"));
        File.WriteAllText(Path.Combine(source, "Data", "en", "a.json"), "v1");
        Directory.CreateDirectory(backup);

        // Backup copies the nested Data\en tree, so the file is found at the same relative path.
        Assert.True(FileSystem.BackupFiles(source, backup));
        Assert.Equal("v1", File.ReadAllText(Path.Combine(backup, "Data", "en", "a.json")));

        File.WriteAllText(Path.Combine(source, "Data", "en", "a.json"), "v2");
        // Rollback copies the backup over the edited file, bringing back v1.
        Assert.True(FileSystem.RollbackFiles(source, backup));
        Assert.Equal("v1", File.ReadAllText(Path.Combine(source, "Data", "en", "a.json")));

        // A missing source folder makes the backup answer false.
        Assert.False(FileSystem.BackupFiles(Path.Combine(root, "missing"), backup));
        Directory.Delete(root, true);
    }
}
