/*
 * Deserialization target for the versions list; InstallerService installs only its first entry.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lansato.Launcher.Installer.Models
{
    public class LauncherAvailableVersionsInfo
    {
        [JsonProperty("versions")]
        public List<LauncherVersionInfo> Versions { get; set; }
    }
}
