/*
 * Contract for producing a new launcher identifier string.
 */
namespace Lansato.Launcher.Shared.Services.Interfaces
{
    public interface ILauncherIdGenerator
    {
        string GenegateNewId();
    }
}
