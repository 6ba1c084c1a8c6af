/*
 * Divides by 1024³ in decimal arithmetic, so 536870912 bytes gives 0.5.
 */
namespace Lansato.Launcher.Installer.Helpers
{
    public static class SizeConverter
    {
        public static decimal BytesToGb(long bytes)
        {
            return bytes / 1073741824m;
        }
    }
}
