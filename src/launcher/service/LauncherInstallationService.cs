/*
 * Wraps the zip extraction and dashboard launch used by the launcher. Extraction replaces its
 * target completely, whether that is a whole folder or a single file. Launching starts a fixed
 * executable name inside the given folder.
 */
using System.Diagnostics;
using System.IO.Compression;

namespace launcher.service;

public class LauncherInstallationService
{
    /// <summary>
    /// Extract zip to destination folder
    /// </summary>
    public void ExtractZip(
        string zipPath,
        string destinationFolder)
    {
        // Clearing the folder first means the result holds only the archive's contents, with no
        // leftovers from an earlier extraction.
        if (Directory.Exists(destinationFolder))
        {
            Directory.Delete(destinationFolder, true);
        }

        Directory.CreateDirectory(destinationFolder);

        ZipFile.ExtractToDirectory(
            zipPath,
            destinationFolder);
    }

    public void ExtractFileFromZip(
        string zipPath,
        string entryName,
        string destinationPath)
    {
        using var archive = ZipFile.OpenRead(zipPath);

        // A missing entry throws FileNotFoundException, naming the entry.
        var entry = archive.GetEntry(entryName)
                    ?? throw new FileNotFoundException(
                        $"'{entryName}' not found inside zip.");

        var directory = Path.GetDirectoryName(destinationPath);

        if (!string.IsNullOrWhiteSpace(directory))
            Directory.CreateDirectory(directory);

        // An existing file is deleted because ExtractToFile without the overwrite flag throws when
        // the target already exists.
        if (File.Exists(destinationPath))
            File.Delete(destinationPath);

        entry.ExtractToFile(destinationPath);
    }

    /// <summary>
    /// Start iRacing Dashboard
    /// </summary>
    public Process? StartDashboard(
        string dashboardFolder,
        string arguments)
    {
        var exePath = Path.Combine(
            dashboardFolder,
            "iracing-dashboard.exe");

        // The working directory is set to the dashboard folder so relative paths resolve there.
        // The result is Process.Start's return value, which callers check for null.
        return Process.Start(new ProcessStartInfo
        {
            FileName = exePath,
            Arguments = arguments,
            WorkingDirectory = dashboardFolder
        });
    }
}
