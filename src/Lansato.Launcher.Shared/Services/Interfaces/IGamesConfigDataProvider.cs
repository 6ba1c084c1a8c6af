/*
 * Declares a source that hands back game configuration data as one string.
 */
namespace Lansato.Launcher.Shared.Services.Interfaces
{
    public interface IGamesConfigDataProvider
    {

        string GetData();

    }
}
