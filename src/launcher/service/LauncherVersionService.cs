/*
 * Reads and writes the installed dashboard version in dashboard.version under the app base
 * directory, and reports the launcher's own product version.
 */
using System.Diagnostics;

namespace launcher.service
{
    public class LauncherVersionService
    {
        private readonly string dashboardVersionPath;

        public LauncherVersionService()
        {
            dashboardVersionPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dashboard.version");
        }

        public string? GetDashboardVersion()
        {
            if (!File.Exists(dashboardVersionPath))
                return null;

            // Trimmed so that a trailing newline in the file does not end up in the version.
            return File.ReadAllText(dashboardVersionPath).Trim();
        }

        public void SaveDashboardVersion(string version)
        {
            File.WriteAllText(dashboardVersionPath, version);
        }

        public string GetLauncherVersion()
        {
            // Strips build metadata after '+', so "1.4.0+abc123" becomes "1.4.0".
            return (FileVersionInfo.GetVersionInfo(Application.ExecutablePath).ProductVersion ?? "Unknown").Split('+')[0];
        }

    }
}
