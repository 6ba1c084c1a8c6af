/*
 * Event carrying a single read-only connectivity flag, IsLost, set at construction.
 */
namespace Lansato.Launcher.Installer.Events
{
    public class InternetConnectionStateEvent
    {
        public bool IsLost { get; }

        public InternetConnectionStateEvent(bool isLost)
        {
            IsLost = isLost;
        }
    }
}
