/*
 * Json.NET model for a release. Both version and size must be present and non-null in the JSON, or
 * deserialization throws.
 */
using Newtonsoft.Json;

namespace Lansato.Launcher.Installer.Models
{
    public class LauncherVersionReleaseInfo
    {
        [JsonProperty("version", Required = Required.Always)]
        public string Version { get; private set; }

        [JsonProperty("size", Required = Required.Always)]
        public long? SizeKilobytes { get; set; }
    }
}
