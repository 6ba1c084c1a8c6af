/*
 * Json.NET model with one version string. The JsonProperty attribute lets deserialization fill the
 * private setter.
 */
using Newtonsoft.Json;

namespace Lansato.Launcher.Installer.Models
{
    public class LauncherVersionInfo
    {
        [JsonProperty("version")]
        public string Version { get; private set; }
    }
}
