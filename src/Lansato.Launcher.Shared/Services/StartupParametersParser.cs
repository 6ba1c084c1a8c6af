/*
 * Both lookups scan every argument, so a value that equals a name also counts as that name.
 */
using System;
using System.Linq;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Shared.Services
{
    /// <summary>
    /// Parameters are "name value" pairs of arguments; names are compared ignoring case.
    /// </summary>
    public class StartupParametersParser : IStartupParametersParser
    {
        public string GetParameterValue(string[] args, string name)
        {
            // Only the first match counts: {"-x","a","-x","b"} gives "a"; a name in last place
            // gives null.
            var index = Array.FindIndex(args, a => IsName(a, name));
            return index >= 0 && index + 1 < args.Length ? args[index + 1] : null;
        }

        public bool ParameterExists(string[] args, string name) => args.Any(a => IsName(a, name));

        private static bool IsName(string arg, string name) => string.Equals(arg, name, StringComparison.OrdinalIgnoreCase);
    }
}
