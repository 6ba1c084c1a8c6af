using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Lansato.Launcher.Shared.Infrastructure.Internet.Interfaces;

namespace Lansato.Launcher.Shared.Infrastructure.Internet
{
    public class InternetConnectionChecker : IInternetConnectionChecker
    {
        private static readonly TimeSpan CheckInterval = TimeSpan.FromSeconds(3);

        public Task<bool> CheckAsync() => Task.FromResult(NetworkInterface.GetIsNetworkAvailable());

        /// <summary>
        /// Checks again every few seconds and runs the action once a network is available.
        /// </summary>
        public async Task DoWhenConnectionExistsAsync(Action action)
        {
            while (!await CheckAsync().ConfigureAwait(false))
                await Task.Delay(CheckInterval).ConfigureAwait(false);
            action();
        }
    }
}
