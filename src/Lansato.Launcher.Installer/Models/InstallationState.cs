/*
 * The four installer states; Loading is the default value, zero.
 */
namespace Lansato.Launcher.Installer.Models
{
    public enum InstallationState
    {
        Loading,
        Setup,
        Progress,
        Failed
    }
}
