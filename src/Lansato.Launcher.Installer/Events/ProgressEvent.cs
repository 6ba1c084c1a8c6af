/*
 * Event carrying a nullable progress value; null is accepted, not rejected.
 */
namespace Lansato.Launcher.Installer.Events
{
    public class ProgressEvent
    {
        public int? Progress { get; }

        public ProgressEvent(int? progress)
        {
            Progress = progress;
        }
    }
}
