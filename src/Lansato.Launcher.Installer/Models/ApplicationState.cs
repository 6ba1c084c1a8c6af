/*
 * Pairs an installation state with a free-text description.
 */
namespace Lansato.Launcher.Installer.Models
{
    public class ApplicationState
    {
        public InstallationState State { get; set; }
        public string Description { get; set; }
    }
}
