/*
 * Maps the version endpoint's JSON into a launcher entry and a dashboard entry, each with a
 * version string and a download URL.
 */
using System.Text.Json.Serialization;

namespace launcher.model
{
    public class LauncherVersionResponse
    {
        /// <summary>
        /// Defaults to an empty entry, so an absent key never leaves it null.
        /// </summary>
        [JsonPropertyName("launcher")]
        public ComponentVersion Launcher { get; set; } = new();

        [JsonPropertyName("dashboard")]
        public ComponentVersion Dashboard { get; set; } = new();
    }

    public class ComponentVersion
    {
        [JsonPropertyName("version")]
        public string Version { get; set; } = string.Empty;

        [JsonPropertyName("downloadUrl")]
        public string DownloadUrl { get; set; } = string.Empty;
    }
}
