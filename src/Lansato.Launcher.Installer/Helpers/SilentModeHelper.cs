/*
 * Reports silent mode when any argument equals exactly /s; the match is case-sensitive, and a null
 * array throws.
 */
using System.Linq;

namespace Lansato.Launcher.Installer.Helpers
{
    public static class SilentModeHelper
    {
        public static bool IsStartedInSilentMode(string[] args)
        {
            return args.Contains("/s");
        }
    }
}
