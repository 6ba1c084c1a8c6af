/*
 * Empty marker event with no data, so subscribers react to its type alone.
 */
namespace Lansato.Launcher.Installer.Events
{
    public class InstallationCanceledEvent
    {
    }
}
