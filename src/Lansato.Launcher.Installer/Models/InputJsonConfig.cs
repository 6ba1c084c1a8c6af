/*
 * Holds four string settings that Newtonsoft.Json fills from JSON keys that differ from the
 * property names.
 */
using Newtonsoft.Json;

namespace Lansato.Launcher.Installer.Models
{
    public class InputJsonConfig
    {
        /// <summary>
        /// The short key trk fills TrackingId.
        /// </summary>
        [JsonProperty("trk")]
        public string TrackingId { get; set; }
        
        [JsonProperty("gameKey")]
        public string GameKey { get; set; }

        [JsonProperty("culture")]
        public string Culture { get; set; }

        [JsonProperty("startPage")]
        public string StartPage { get; set; }
    }
}
