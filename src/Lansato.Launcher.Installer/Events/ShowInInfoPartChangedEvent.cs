/*
 * Sealed event carrying one read-only Show flag set at construction.
 */
namespace Lansato.Launcher.Installer.Events
{
    public sealed class ShowInInfoPartChangedEvent
    {
        public bool Show { get; }

        public ShowInInfoPartChangedEvent(bool show)
        {
            Show = show;
        }
    }

}
