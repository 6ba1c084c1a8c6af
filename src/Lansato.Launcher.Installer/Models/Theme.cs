/*
 * The two UI themes; Dark is the default value, zero.
 */
namespace Lansato.Launcher.Installer.Models
{
    public enum Theme
    {
        Dark,
        Light
    }
}
