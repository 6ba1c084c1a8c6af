/*
 * Parses the embedded resource once, in the constructor, into a dictionary that Get then answers
 * from.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Lansato.Launcher.Shared.Utils
{
    /// <summary>
    /// Reads "key=value" lines from a manifest resource of T's assembly; "#" lines and blank lines are skipped.
    /// </summary>
    public class EmbeddedConfigProvider<T>
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public EmbeddedConfigProvider(string resourceName)
        {
            // A missing resource throws at construction, naming the resource and the assembly.
            var stream = typeof(T).Assembly.GetManifestResourceStream(resourceName)
                ?? throw new InvalidOperationException($"No embedded resource '{resourceName}' in {typeof(T).Assembly.GetName().Name}");
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Trimming first lets an indented "#" line count as a comment; blank lines
                    // fall out because they have no "=".
                    line = line.Trim();
                    var separator = line.IndexOf('=');
                    if (line.StartsWith("#") || separator < 0)
                        continue;
                    // Splits at the first "=", so "url=a=b" gives value "a=b"; a repeated key
                    // keeps its last value.
                    _values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
        }

        /// <summary>
        /// Null for an absent key.
        /// </summary>
        public string Get(string key) => _values.TryGetValue(key, out var value) ? value : null;
    }
}
