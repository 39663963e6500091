/*
 * This is the application entry point, and it allows only one instance to run. A named global
 * mutex detects an instance that is already running. In that case, the new process restores and
 * brings forward the other process's main window, then exits. Otherwise it starts Form1.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace launcher;

static class Program
{
    /// <summary>
    /// The mutex is kept in a static field so it stays referenced for as long as the application
    /// runs.
    /// </summary>
    static Mutex mutex;

    [DllImport("user32.dll")]
    static extern IntPtr FindWindow(
        string lpClassName,
        string lpWindowName
    );

    [DllImport("user32.dll")]
    static extern bool ShowWindow(
        IntPtr hWnd,
        int nCmdShow
    );

    [DllImport("user32.dll")]
    static extern bool SetForegroundWindow(
        IntPtr hWnd
    );

    /// <summary>
    /// 9 is the restore command passed to ShowWindow.
    /// </summary>
    const int SW_RESTORE = 9;

    [STAThread]
    static void Main()
    {
        mutex = new Mutex(
            true,
            @"Global\iRacingDashboardLauncher",
            out bool createdNew
        );

        if (!createdNew)
        {
            // уже запущен
            BringExistingInstanceToFront();
            return;
        }

        ApplicationConfiguration.Initialize();

        Application.Run(new Form1());
    }

    static void BringExistingInstanceToFront()
    {
        var current = Process.GetCurrentProcess();

        var existing = Process
            .GetProcessesByName(current.ProcessName)
            .FirstOrDefault(p => p.Id != current.Id);

        if (existing == null)
            return;

        var handle = existing.MainWindowHandle;

        // A process with no main window handle is left as it is.
        if (handle == IntPtr.Zero)
            return;

        ShowWindow(handle, SW_RESTORE);
        SetForegroundWindow(handle);
    }
}
