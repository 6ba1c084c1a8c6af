/*
 * Contract for checking network availability and for deferring an action until a network is
 * available.
 */
using System;
using System.Threading.Tasks;

namespace Lansato.Launcher.Shared.Infrastructure.Internet.Interfaces
{
    public interface IInternetConnectionChecker
    {
        Task<bool> CheckAsync();
        Task DoWhenConnectionExistsAsync(Action action);
    }
}
