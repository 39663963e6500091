/*
 * User options saved and loaded by the launcher's settings service.
 */
namespace launcher.settings;

public class LauncherSettings
{
    public bool DisableGraphics { get; set; }
}
