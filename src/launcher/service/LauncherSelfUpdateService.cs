/*
 * Prepares and starts the separate updater that swaps in a new launcher build. The updater
 * executable is embedded in this assembly, is written fresh into an emptied updater folder, and is
 * then started. It is given this process's ID plus the current and new launcher folders.
 */
using System.Diagnostics;
using System.Reflection;
using launcher.helpers;

namespace launcher.service;

public class LauncherSelfUpdateService
{
    public void ExtractUpdater(FoldersReference folders)
    {
        if (Directory.Exists(folders.UpdaterFolder))
            Directory.Delete(folders.UpdaterFolder, true);

        Directory.CreateDirectory(folders.UpdaterFolder);

        ExtractResource(
            "launcher-updater.exe",
            folders.UpdaterExePath);
    }

    private static void ExtractResource(
        string resourceFileName,
        string destinationPath)
    {
        var assembly = Assembly.GetExecutingAssembly();

        // The resource is matched by suffix. If no resource name ends with the file name, First
        // throws InvalidOperationException.
        var resourceName = assembly
            .GetManifestResourceNames()
            .First(x => x.EndsWith(resourceFileName));

        using var stream = assembly.GetManifestResourceStream(resourceName)!;

        using var file = File.Create(destinationPath);

        stream.CopyTo(file);
    }
    
    public void StartUpdater(string updaterPath,string launcherFolder,string newLauncherFolder)
    {
        var process = Process.Start(new ProcessStartInfo
        {
            FileName = updaterPath,
            Arguments =
                $"{Process.GetCurrentProcess().Id} " +
                $"\"{launcherFolder}\" " +
                $"\"{newLauncherFolder}\"",
            UseShellExecute = true
        });

        // A null result is turned into an exception so the failure reaches the caller.
        if (process == null)
            throw new Exception("Failed to start launcher updater.");
    }
}
