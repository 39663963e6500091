using System.Windows.Forms;

internal static class ApplicationConfiguration
{
    /// <summary>
    /// Must run before any form is created. SystemAware scales to the primary display's DPI at
    /// startup.
    /// </summary>
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.SetHighDpiMode(HighDpiMode.SystemAware);
    }
}
