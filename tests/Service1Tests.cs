/*
 * xUnit tests that build fake Oracle homes in a per-run temp folder, point registry values at
 * them, and check what Service1 reports. Home writes a tnsnames.ora whose content is the home's
 * own name, so the returned text shows which home was read. In the first test the default home has
 * no file but the KEY_1 subkey's home does.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

public class Service1Tests
{
    /// <summary>
    /// A new GUID per run keeps homes from separate runs apart, and the static constructor puts the
    /// registry store under the same folder.
    /// </summary>
    static readonly string Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    // Mono reads MONO_REGISTRY_PATH at the first registry call: keep the machine's store untouched.
    static Service1Tests() { Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry")); }

    static string Home(string name, bool withFile)
    {
        var admin = Path.Combine(Root, name, "network", "admin");
        Directory.CreateDirectory(admin);
        if (withFile) File.WriteAllText(Path.Combine(admin, "tnsnames.ora"), name);
        return Path.Combine(Root, name);
    }

    static RegistryKey OracleKey()
    {
        // Passing false means no error if the key is missing, so each test starts from an empty
        // key.
        Registry.LocalMachine.DeleteSubKeyTree(@"software\oracle", false);
        return Registry.LocalMachine.CreateSubKey(@"software\oracle");
    }

    [Fact]
    public void GetTnsnamesReadsFirstHomeThatHasTheFile()
    {
        var key = OracleKey();
        key.SetValue("oracle_home", Home("default", false));
        key.CreateSubKey("KEY_1").SetValue("oracle_home", Home("sub", true));
        Assert.Equal("sub", new oracleSrv.Service1().GetTnsnames());
    }

    [Fact]
    public void GetFileTimeGivesLastWriteTime()
    {
        OracleKey().SetValue("oracle_home", Home("time", true));
        File.SetLastWriteTime(Path.Combine(Root, "time", "network", "admin", "tnsnames.ora"), new DateTime(2024, 5, 6, 7, 8, 9));
        // The expected text pins the format: year-month-day with 24-hour time to the second.
        Assert.Equal("2024-05-06 07:08:09", new oracleSrv.Service1().GetFileTime());
    }

    [Fact]
    public void NoOracleKeyGivesNoContentAndNoTime()
    {
        Registry.LocalMachine.DeleteSubKeyTree(@"software\oracle", false);
        var service = new oracleSrv.Service1();
        Assert.Equal("NO CONTENT", service.GetTnsnames());
        // With no key, the time comes back empty while the content comes back as a fixed
        // placeholder.
        Assert.Equal("", service.GetFileTime());
    }
}
