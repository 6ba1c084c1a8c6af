/*
 * Turns each double hyphen into an em dash and each double space into one non-breaking space; null
 * returns null.
 */
namespace Lansato.Launcher.Installer.Helpers
{
    public static class TypographyHelper
    {
        public static string FormatGameText(string title)
        {
            return title?.Replace("--", "—")?.Replace("  ", "\u00A0");
        }
    }
}
