using System.Windows.Forms;

internal static class ApplicationConfiguration
{
    /// <summary>
    /// Must run before any form is created. Without a ThreadException handler Mono ends the program
    /// on any exception in a window's message handler, where Windows shows a dialog and goes on.
    /// </summary>
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        if (Type.GetType("Mono.Runtime") != null)
            Application.ThreadException += (_, e) => Console.WriteLine(e.Exception);
    }
}
