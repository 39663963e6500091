/*
 * Builds the launcher's file-system layout. Most paths are recomputed on each access from the
 * running executable's folder, so downloads, the dashboard install and assets all sit beside the
 * launcher. The updater paths are the exception: they live under a temp directory that is chosen
 * once, when the object is created.
 */
namespace launcher.helpers
{
    public class FoldersReference
    {
        public string LauncherExePath => Application.ExecutablePath;

        public string LauncherFolder => Path.GetDirectoryName(LauncherExePath)!;
        public string DownloadFolder => Path.Combine(LauncherFolder, "Downloads");
        public string LauncherUpdateFolder => Path.Combine(DownloadFolder, "launcher-update", "iracing-dashboard-launcher");
        public string LauncherZipPath => Path.Combine(DownloadFolder, "launcher.zip");
        public string DashboardFolder => Path.Combine(LauncherFolder, "Dashboard");
        public string DashboardExePath => Path.Combine(DashboardFolder, "iracing-dashboard.exe");

        /// <summary>
        /// Each instance gets its own GUID-named temp folder, so two FoldersReference objects point
        /// to different updater locations; the updater paths used together must come from the same
        /// instance.
        /// </summary>
        private readonly string _updaterFolder =
            Path.Combine(Path.GetTempPath(), $"launcher-updater-{Guid.NewGuid():N}");

        public string UpdaterFolder => _updaterFolder;
        public string UpdaterExePath => Path.Combine(_updaterFolder, "launcher-updater.exe");
        public string UpdaterDllPath => Path.Combine(_updaterFolder, "launcher-updater.dll");
        public string UpdaterDepsPath => Path.Combine(_updaterFolder, "launcher-updater.deps.json");
        public string UpdaterRuntimeConfigPath => Path.Combine(_updaterFolder, "launcher-updater.runtimeconfig.json");
        /// <summary>
        /// For example, version "1.2.0" gives Downloads\1.2.0.zip inside the launcher folder.
        /// </summary>
        public string ZipPath(string version) => Path.Combine(DownloadFolder, $"{version}.zip");
        public string IconPath => Path.Combine(LauncherFolder, "assets", "app-icon.ico");
        public string FontPath => Path.Combine(LauncherFolder, "assets", "fonts", "st-micro-square-bold.ttf");
        public string BackgroundPath => Path.Combine(LauncherFolder, "assets", "app_background.png");
    }
}
