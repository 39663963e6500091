/*
 * Loads and saves launcher settings as JSON in a file beside the executable; a missing file gives
 * default settings.
 */
using launcher.settings;
using Newtonsoft.Json;
using System;
using System.IO;

public class LauncherSettingsService
{
    private readonly string _settingsPath;
    public LauncherSettingsService()
    {
        // Built from the application base directory, so the path does not depend on the current
        // working directory.
        _settingsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "launcher-settings.json");
    }
    public LauncherSettings Load()
    {
        if (!File.Exists(_settingsPath))
        {
            return new LauncherSettings();
        }
        string json = File.ReadAllText(_settingsPath);
        // Json.NET returns null for a literal null, and the fallback keeps Load from returning
        // null.
        return JsonConvert.DeserializeObject<LauncherSettings>(json) ?? new LauncherSettings();
    }

    public void Save(LauncherSettings settings)
    {
        string json = JsonConvert.SerializeObject(settings);
        
        File.WriteAllText(_settingsPath, json);

    }
}
