using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows;
using Newtonsoft.Json;
using WPFLocalizeExtension.Providers;

namespace Lansato.Launcher.Shared.Localization
{
    /// <summary>
    /// Texts from an assembly's Properties.Resources strings "En" and "Ru", each a JSON object of key to text.
    /// </summary>
    public class ResourceLocalizationProvider : ILocalizationProvider
    {
        private const string English = "en";

        private readonly Dictionary<string, Dictionary<string, string>> _tables = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Reads the resources of the given assembly, by default the entry assembly.
        /// </summary>
        public void LoadFromApplicationResources(Assembly assembly = null)
        {
            assembly = assembly ?? Assembly.GetEntryAssembly();
            var resources = new ResourceManager(assembly.GetName().Name + ".Properties.Resources", assembly);
            _tables[English] = Parse(resources.GetString("En"));
            _tables["ru"] = Parse(resources.GetString("Ru"));
        }

        /// <summary>
        /// The text for the culture's language, else the English one, else null.
        /// </summary>
        public object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture) =>
            Find(culture?.TwoLetterISOLanguageName, key) ?? Find(English, key);

        private string Find(string language, string key) =>
            language != null && _tables.TryGetValue(language, out var table) && table.TryGetValue(key, out var text) ? text : null;

        private static Dictionary<string, string> Parse(string json) =>
            json == null ? new Dictionary<string, string>() : JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
    }
}
