/*
 * Contract for a component started by one parameterless Start call.
 */
namespace Lansato.Launcher.Installer.Services
{
    public interface ITrackingMapper
    {
        void Start();
    }
}
