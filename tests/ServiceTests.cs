/*
 * Exercises the launcher's services against real files, loopback HTTP and a child process.
 * TempFolder gives each test its own scratch folder, and ServeOnce gives it a one-shot HTTP server
 * on a free port, whose URL goes straight to a service or, through LAUNCHER_VERSION_URL, to the
 * update service. The settings and version tests read and write files in the application base
 * folder and leave them there. The last test extracts the updater and then runs it as a separate
 * process over two scratch folders.
 */
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Text;
using launcher.helpers;
using launcher.service;
using launcher.settings;

public class ServiceTests
{
    /// <summary>
    /// A new GUID makes each folder unique, so tests never see each other's files; the folders are
    /// not deleted afterwards.
    /// </summary>
    static string TempFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "launcher-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>Serves one request on 127.0.0.1 with the given status and body; returns its URL.</summary>
    static string ServeOnce(int status, byte[] body)
    {
        // Binding port 0 lets the system choose a free port, and the probe is stopped so that
        // HttpListener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // Answers exactly one request, whatever its path, and then stops the listener, so the
        // returned URL can be fetched only once.
        Task.Run(() =>
        {
            var context = listener.GetContext();
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            listener.Stop();
        });
        return $"http://127.0.0.1:{port}/file";
    }

    [Fact]
    public void SettingsSaveAndLoadBack_NullFileGivesDefaults()
    {
        var service = new LauncherSettingsService();
        service.Save(new LauncherSettings { DisableGraphics = true });
        Assert.True(service.Load().DisableGraphics);

        // The file now holds the JSON literal null, and Load is expected to give default settings,
        // with DisableGraphics false, rather than null or an exception.
        File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "launcher-settings.json"), "null");
        Assert.False(service.Load().DisableGraphics);
    }

    [Fact]
    public void DashboardVersionReadsBackTrimmed_NoneGivesNull()
    {
        var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dashboard.version");
        var service = new LauncherVersionService();
        // Deleting first makes sure the missing-file case is the one tested, even if an earlier
        // run left the file behind.
        File.Delete(path);
        Assert.Null(service.GetDashboardVersion());

        // The saved text has a leading space and a trailing newline, and the read-back value is
        // expected without them.
        service.SaveDashboardVersion(" 2.3.4\n");
        Assert.Equal("2.3.4", service.GetDashboardVersion());
        File.Delete(path);
    }

    [Fact]
    public async Task DownloadLandsWithProgress_ErrorStatusThrows()
    {
        // Seed 1 makes the 200,000 bytes the same on every run; the Downloads folder is not
        // created here, so DownloadFile must create it.
        var body = new byte[200_000];
        new Random(1).NextBytes(body);
        var destination = Path.Combine(TempFolder(), "Downloads", "1.0.0.zip");
        var progress = new List<int>();

        await new LauncherDownloadService().DownloadFile(ServeOnce(200, body), destination, progress.Add);

        Assert.Equal(body, File.ReadAllBytes(destination));
        // Only the last progress value is checked, and it must be 100 once the whole body has
        // arrived.
        Assert.Equal(100, progress.Last());

        // A 404 answer must raise HttpRequestException; this call passes no progress callback.
        await Assert.ThrowsAsync<HttpRequestException>(() =>
            new LauncherDownloadService().DownloadFile(ServeOnce(404, new byte[0]), destination));
    }

    [Fact]
    public void ExtractZipReplacesFolder_MissingEntryThrows()
    {
        var folder = TempFolder();
        var source = Path.Combine(folder, "source");
        Directory.CreateDirectory(source);
        File.WriteAllText(Path.Combine(source, "iracing-dashboard.exe"), "new");
        var zip = Path.Combine(folder, "dashboard.zip");
        ZipFile.CreateFromDirectory(source, zip);
        var destination = Path.Combine(folder, "Dashboard");
        Directory.CreateDirectory(destination);
        // The stale old.txt lets the test show that ExtractZip clears the folder, so only the
        // zip's single entry is left.
        File.WriteAllText(Path.Combine(destination, "old.txt"), "old");

        var service = new LauncherInstallationService();
        service.ExtractZip(zip, destination);

        Assert.Equal(new[] { "iracing-dashboard.exe" }, Directory.GetFiles(destination).Select(Path.GetFileName));
        // Asking for an entry the zip does not contain must raise FileNotFoundException.
        Assert.Throws<FileNotFoundException>(() =>
            service.ExtractFileFromZip(zip, "missing.exe", Path.Combine(folder, "missing.exe")));
    }

    [Fact]
    public async Task GetVersionInfoReadsTheReleaseServer()
    {
        var json = "{\"launcher\":{\"version\":\"1.1.0\",\"downloadUrl\":\"http://127.0.0.1/launcher.zip\"}," +
                   "\"dashboard\":{\"version\":\"2.0.0\",\"downloadUrl\":\"http://127.0.0.1/dashboard.zip\"}}";
        Environment.SetEnvironmentVariable("LAUNCHER_VERSION_URL", ServeOnce(200, Encoding.UTF8.GetBytes(json)));

        var version = await new LauncherUpdateService().GetVersionInfo();

        Assert.Equal("1.1.0", version.Launcher.Version);
        Assert.Equal("http://127.0.0.1/launcher.zip", version.Launcher.DownloadUrl);
        Assert.Equal("2.0.0", version.Dashboard.Version);
        Assert.Equal("http://127.0.0.1/dashboard.zip", version.Dashboard.DownloadUrl);
    }

    [Fact]
    public void ExtractedUpdaterCopiesTheNewLauncherOver()
    {
        var folders = new FoldersReference();
        new LauncherSelfUpdateService().ExtractUpdater(folders);
        Assert.True(File.Exists(folders.UpdaterExePath));

        var launcherFolder = TempFolder();
        var newLauncherFolder = TempFolder();
        File.WriteAllText(Path.Combine(launcherFolder, "launcher.dll"), "old");
        File.WriteAllText(Path.Combine(newLauncherFolder, "launcher.dll"), "new");
        Directory.CreateDirectory(Path.Combine(newLauncherFolder, "assets"));
        File.WriteAllText(Path.Combine(newLauncherFolder, "assets", "app-icon.ico"), "icon");
        // This process has already exited when its id is handed over, so the updater's wait
        // returns at once, or GetProcessById throws the ArgumentException that the updater
        // catches.
        var ended = Process.Start(new ProcessStartInfo("dotnet", "--version") { UseShellExecute = false, RedirectStandardOutput = true });
        ended.WaitForExit();

        // The folders are quoted so that paths with spaces reach the updater as single arguments;
        // the updater copies every file and subfolder of the new folder over the old one.
        Process.Start(new ProcessStartInfo(folders.UpdaterExePath,
            $"{ended.Id} \"{launcherFolder}\" \"{newLauncherFolder}\"") { UseShellExecute = false, RedirectStandardError = true })
            .WaitForExit();

        Assert.Equal("new", File.ReadAllText(Path.Combine(launcherFolder, "launcher.dll")));
        // The icon proves that the assets subfolder was created in the launcher folder as well as
        // copied.
        Assert.Equal("icon", File.ReadAllText(Path.Combine(launcherFolder, "assets", "app-icon.ico")));
    }
}
