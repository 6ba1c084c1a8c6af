/*
 * Contract for fetching the current games list, main and singles combined.
 */
using Lansato.Launcher.Shared.Models.GameConfig;

namespace Lansato.Launcher.Shared.Services.Interfaces
{
    public interface IGamesConfigProvider
    {
        Games RefreshAndGetAll();
    }
}
