/*
 * Field-less events; a tracked batch records their class name and an empty object.
 */
namespace Lansato.Launcher.Shared.Tracking.Models.Application
{
    public class InstallerLaunchedUserEvent
    {
    }

    public class InstallerClosedUserEvent
    {
    }
}
