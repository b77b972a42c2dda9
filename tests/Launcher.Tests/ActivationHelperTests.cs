/*
 * Exercises ActivationHelper against real registry keys: per-user collection values under
 * HKEY_USERS decide whether VerifyClient reports the client inactive (true) or active (false), and
 * the LastActive value under HKLM records the outcome. A fresh key per test instance keeps tests
 * from seeing each other's values.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using SetupLibrary;
using Xunit;
using Registry = SetupLibrary.Registry;

public class ActivationHelperTests
{
    /// <summary>
    /// Seconds, like the Unix times below; old values sit 2 * Threshold back and the recent one
    /// 3600 seconds back, well inside it.
    /// </summary>
    const int Threshold = 86400;
    readonly string key = TestEnv.NewKey();
    readonly long now = DateTimeOffset.Now.ToUnixTimeSeconds();

    /// <summary>
    /// Sets a value under a user's hive and runs a fresh verdict, since VerifyClient caches it.
    /// </summary>
    bool Verify(params (string sid, string name, string value)[] userValues)
    {
        // Each tuple becomes a value under HKEY_USERS\sid\key, one hive per listed user.
        foreach (var (sid, name, value) in userValues)
            using (RegistryKey users = RegistryKey.OpenBaseKey(RegistryHive.Users, RegistryView.Registry64))
            using (RegistryKey user = users.CreateSubKey(sid + "\\" + key))
                user.SetValue(name, value);
        TestEnv.ResetStatic(typeof(ActivationHelper), "inactive_client");
        return ActivationHelper.VerifyClient(key, "LastActive", "LastColl", "StupColl", Threshold);
    }

    long LastActive => long.Parse((string)Registry.Get(key, "LastActive"));

    [Fact]
    public void RecentCollectionIsActiveAndRecordsTheTime()
    {
        // One user collected an hour ago and another two thresholds ago; one recent collection is
        // enough for active, so the call returns false and LastActive is stamped with the current
        // time.
        Assert.False(Verify(("S-1-5-21-1", "LastColl", $"{now - 3600}"), ("S-1-5-21-2", "LastColl", $"{now - 2 * Threshold}")));
        Assert.InRange(LastActive, now, now + 60);
    }

    [Fact]
    public void OldCollectionIsInactiveUntilActivated()
    {
        Assert.True(Verify(("S-1-5-21-1", "LastColl", $"{now - 2 * Threshold}")));
        // "-1" is the marker left for an inactive client; the next call, made without clearing the
        // cache, still reports inactive.
        Assert.Equal("-1", Registry.Get(key, "LastActive"));
        Assert.True(ActivationHelper.VerifyClient(key, "LastActive", "LastColl", "StupColl", Threshold));

        // ActivateClient removes the marker and answers true; with nothing left to remove, the
        // second call answers false.
        Assert.True(ActivationHelper.ActivateClient(key, "LastActive"));
        Assert.Null(Registry.Get(key, "LastActive"));
        Assert.False(ActivationHelper.ActivateClient(key, "LastActive"));
    }

    [Fact]
    public void SetupCollectionCountsAsActiveWhateverTheCollectionAge()
    {
        Assert.False(Verify(("S-1-5-21-1", "LastColl", $"{now - 2 * Threshold}"), ("S-1-5-21-2", "StupColl", "true")));
    }

    [Fact]
    public void FirstActivationStartsTheGracePeriodOnce()
    {
        // With no user values and no LastActive the client counts as active, and the time written
        // starts the grace period.
        Assert.False(Verify());
        Assert.InRange(LastActive, now, now + 60);

        Assert.True(Registry.Set(key, "LastActive", $"{now - 2 * Threshold}"));
        // Backdating that time past the threshold, with still no collection, turns the verdict to
        // inactive.
        Assert.True(Verify());
        Assert.Equal("-1", Registry.Get(key, "LastActive"));
    }

    [Fact]
    public void ActivateClientLeavesATimestampAlone()
    {
        Assert.True(Registry.Set(key, "LastActive", "123"));
        Assert.False(ActivationHelper.ActivateClient(key, "LastActive"));
        Assert.Equal("123", Registry.Get(key, "LastActive"));
    }

    [Fact]
    public void CopyPackageListKeepsExactlyTheInstalledPackagesWithAVersion()
    {
        string rls = TestEnv.NewKey();
        Assert.True(Registry.Set(key + @"\Config", "Version", "1.2.3"));
        Assert.True(Registry.Set(key + @"\Broken", "Other", "x"));
        Assert.True(Registry.Set(rls + @"\Stale", "Version", "0.1.0"));

        // Only Config has a Version, so Broken is skipped and the Stale key already in the target
        // is removed; an empty source answers false and still leaves the target empty.
        Assert.True(ActivationHelper.CopyPackageList(key, rls, "Version"));

        Assert.Equal(new[] { "config" }, Registry.GetSubKeys(rls).Select(s => s.ToLowerInvariant()));
        Assert.Equal("1.2.3", Registry.Get(rls + @"\Config", "Version"));
        Assert.False(ActivationHelper.CopyPackageList(TestEnv.NewKey(), rls, "Version"));
        Assert.Empty(Registry.GetSubKeys(rls));
    }
}
