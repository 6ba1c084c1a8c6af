/*
 * Supplies the addresses of the main games list and the singles list.
 */
namespace Lansato.Launcher.Shared.Services.Interfaces
{
    public interface ICdnGamesConfigAddressProvider
    {
        string Address { get; }
        string SinglesAddress { get; }
    }
}
