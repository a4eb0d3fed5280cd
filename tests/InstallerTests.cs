/*
 * Runs the installer helper programs in-process and checks what they write to the registry and the
 * file system. The constructor clears every key these programs read or write. Install builds a
 * throwaway folder tree under a unique temporary root and registers it in the vendor key when
 * asked. RunMain then calls a program's entry point. xUnit runs the tests of one collection one at
 * a time, so these tests never change the registry at the same moment.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

// The installer programs, each run through its own Main against the registry that
// MONO_REGISTRY_PATH names (the test command points it at a fresh folder).
[Collection("registry")]
public class InstallerTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own folder name, which
    /// Dispose removes.
    /// </summary>
    readonly string root = Path.Combine(Path.GetTempPath(), "installer-" + Guid.NewGuid().ToString("N"));

    public InstallerTests()
    {
        // Passing false turns a missing key into a no-op, so setup also works on an empty
        // registry. Both spellings are cleared because the date stamp test reads the lowercase one
        // and Install writes the capitalised one.
        Registry.LocalMachine.DeleteSubKeyTree(@"Software\Syvivik", false);
        Registry.LocalMachine.DeleteSubKeyTree(@"Software\syvivik", false);
        Registry.CurrentConfig.DeleteSubKeyTree("WMSM", false);
    }

    public void Dispose()
    {
        if (Directory.Exists(root)) Directory.Delete(root, true);
    }

    static void RunMain(string assembly, string type)
    {
        // Main is found as a private static method and called with an empty argument array. Any
        // exception it throws arrives wrapped in a TargetInvocationException.
        Assembly.Load(assembly).GetType(type)
            .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
            .Invoke(null, new object[] { new string[0] });
    }

    [Fact]
    public void DateStampStoresTheTrialStampOnceAndTheInstallDateWhereTheVendorKeyExists()
    {
        RunMain("CADateStamp", "CADateStamp.DateStamp");
        DateTime stamp = Convert.ToDateTime(Registry.CurrentConfig.OpenSubKey("WMSM").GetValue("stamp"));
        // The first run stores a stamp 30 days ahead. The five-minute window allows for the time
        // between the program's clock read and this one.
        Assert.InRange(stamp, DateTime.Now.AddDays(30).AddMinutes(-5), DateTime.Now.AddDays(30));
        Assert.Null(Registry.LocalMachine.OpenSubKey(@"Software\syvivik"));

        Registry.CurrentConfig.OpenSubKey("WMSM", true).SetValue("stamp", stamp.AddDays(-3));
        Registry.LocalMachine.CreateSubKey(@"Software\syvivik").Close();
        RunMain("CADateStamp", "CADateStamp.DateStamp");

        // The stamp was moved three days back before the second run, so this shows that the second
        // run kept it. The values are compared as strings, so only whole-second differences count.
        Assert.Equal(stamp.AddDays(-3).ToString(), Convert.ToDateTime(Registry.CurrentConfig.OpenSubKey("WMSM").GetValue("stamp")).ToString());
        Assert.NotNull(Registry.LocalMachine.OpenSubKey(@"Software\syvivik").GetValue("SMInstallDate"));
    }

    // Lays out an install: systemFolder\Syvivik\ holding the shipped file, and the given
    // Visual Studio folders under programFilesFolder. Returns the folders' full paths.
    string[] Install(string file, bool withKey, params string[] vsFolders)
    {
        // For example, Install(f, true, "A/b") copies f to root/system/Syvivik/f, creates
        // root/programs/A/b, and returns { root/programs/A/b }.
        string system = Path.Combine(root, "system") + "/";
        Directory.CreateDirectory(system + "Syvivik");
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), system + "Syvivik/" + file);
        string programFiles = Path.Combine(root, "programs") + "/";
        if (withKey)
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Syvivik");
            key.SetValue("programFilesFolder", programFiles);
            key.SetValue("systemFolder", system);
            key.Close();
        }
        string[] paths = new string[vsFolders.Length];
        for (int i = 0; i < vsFolders.Length; i++)
        {
            paths[i] = programFiles + vsFolders[i];
            Directory.CreateDirectory(paths[i]);
        }
        return paths;
    }

    [Theory]
    [InlineData("JalviRa", "JalviRa.DynamicHelpAdder", "wm_slidingmenu_dynamichelp.xml", "Common7/IDE/HTML/XMLLinks/1033")]
    [InlineData("CAIntelliSenseSchemaAdder", "CAIntelliSenseSchemaAdder.IntelliSenseSchemaAdder", "wm_SlidingMenu_v2_0_IntelliSense.xsd", "Common7/Packages/schemas/xml")]
    public void CopiesTheShippedFileIntoTheNewestVisualStudioFolder(string assembly, string type, string file, string target)
    {
        string[] both = Install(file, true, "Microsoft Visual Studio .NET/" + target, "Microsoft Visual Studio .NET 2003/" + target);
        RunMain(assembly, type);
        // With both folders present, the file goes only to the 2003 folder, and its content
        // matches the shipped file.
        Assert.False(File.Exists(Path.Combine(both[0], file)));
        Assert.Equal(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)), File.ReadAllText(Path.Combine(both[1], file)));

        // Once that folder is gone, a second run falls back to the older folder.
        Directory.Delete(both[1], true);
        RunMain(assembly, type);
        Assert.True(File.Exists(Path.Combine(both[0], file)));
    }

    [Theory]
    [InlineData("JalviRa", "JalviRa.DynamicHelpAdder", "wm_slidingmenu_dynamichelp.xml", "Common7/IDE/HTML/XMLLinks/1033")]
    [InlineData("CAIntelliSenseSchemaAdder", "CAIntelliSenseSchemaAdder.IntelliSenseSchemaAdder", "wm_SlidingMenu_v2_0_IntelliSense.xsd", "Common7/Packages/schemas/xml")]
    public void CopiesNothingWithoutTheKeyOrTheProgramFilesFolder(string assembly, string type, string file, string target)
    {
        string[] folder = Install(file, false, "Microsoft Visual Studio .NET 2003/" + target);
        RunMain(assembly, type);
        // The second run finds the key but no programFilesFolder value, so neither run has both
        // values it needs.
        Registry.LocalMachine.CreateSubKey(@"Software\Syvivik").SetValue("systemFolder", Path.Combine(root, "system") + "/");
        RunMain(assembly, type);
        Assert.Empty(Directory.GetFiles(folder[0]));
    }
}
