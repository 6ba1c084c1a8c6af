/*
 * Contract for a checker started by one Start call that returns nothing.
 */
namespace Lansato.Launcher.Installer.Services.Interfaces
{
    public interface IApplicationStateChecker
    {
        void Start();
    }
}
