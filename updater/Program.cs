// launcher-updater <launcher process id> "<launcher folder>" "<new launcher folder>"
// Waits for the launcher to exit, copies the new launcher over it and starts it again.
using System;
using System.Diagnostics;
using System.IO;

string launcherFolder = args[1], newLauncherFolder = args[2];

try
{
    Process.GetProcessById(int.Parse(args[0])).WaitForExit();
}
catch (ArgumentException)
{
    // The launcher has already exited.
}

foreach (var folder in Directory.GetDirectories(newLauncherFolder, "*", SearchOption.AllDirectories))
    Directory.CreateDirectory(launcherFolder + folder.Substring(newLauncherFolder.Length));

foreach (var file in Directory.GetFiles(newLauncherFolder, "*", SearchOption.AllDirectories))
    File.Copy(file, launcherFolder + file.Substring(newLauncherFolder.Length), true);

Process.Start(Path.Combine(launcherFolder, "iracing-dashboard-launcher.exe"));
