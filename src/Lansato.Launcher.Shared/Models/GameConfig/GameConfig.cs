using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lansato.Launcher.Shared.Models.GameConfig
{
    /// <summary>
    /// One game of the games list, which is a JSON array of these objects.
    /// </summary>
    public class GameConfig
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Size in bytes, as text.
        /// </summary>
        [JsonProperty("size")]
        public string Size { get; set; }

        [JsonProperty("languages")]
        public List<GameLanguage> Languages { get; set; }

        [JsonProperty("coverUrl")]
        public string CoverUrl { get; set; }

        [JsonProperty("logoUrl")]
        public string LogoUrl { get; set; }

        /// <summary>
        /// Set for the games of the singles list, not read from JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsSingle { get; set; }
    }

    public class GameLanguage
    {
        [JsonProperty("culture")]
        public string Culture { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
