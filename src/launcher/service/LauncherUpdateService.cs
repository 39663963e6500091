/*
 * Fetches launcher and dashboard version info from the URL in LAUNCHER_VERSION_URL, or from a
 * fixed address when that variable is unset, and checks whether the dashboard executable exists.
 */
using System.Net.Http;
using System.Text.Json;
using launcher.model;

namespace launcher.service
{
    public class LauncherUpdateService
    {
        private static string VersionUrl => Environment.GetEnvironmentVariable("LAUNCHER_VERSION_URL") ?? "http://203.0.113.10:8091/game/launcher/version";

        public async Task<LauncherVersionResponse?> GetVersionInfo()
        {
            using var client = new HttpClient();
            // Throws on a network failure or a non-success status, and nothing here catches it.
            var json = await client.GetStringAsync(VersionUrl);

            return JsonSerializer.Deserialize<LauncherVersionResponse>(json);
        }

        public bool IsDashboardInstalled()
        {
            return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dashboard", "iracing-dashboard.exe"));
        }
    }
}
