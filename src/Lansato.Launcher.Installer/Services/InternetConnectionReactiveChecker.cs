/*
 * Wraps a plain connection check and turns changes in its result into InternetConnectionStateEvent
 * messages, whose flag is true when the connection is lost. Each CheckConnectionAsync compares the
 * new result with the remembered state: a drop sends the lost message and starts a background wait
 * that sends the restored message once the connection returns. A later successful check can also
 * send it, whichever comes first.
 */
using System;
using System.Threading.Tasks;
using Lansato.Launcher.Installer.Events;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Infrastructure.Internet.Interfaces;
using ReactiveUI;

namespace Lansato.Launcher.Installer.Services
{
    public sealed class InternetConnectionReactiveChecker : IInternetConnectionReactiveChecker
    {
        private readonly IInternetConnectionChecker _internetConnectionChecker;

        private enum InternetConnectionState
        {
            Exists,
            Lost
        }

        /// <summary>
        /// Starts as Exists, the enum default, so the first failed check reports a loss and the
        /// first success reports nothing.
        /// </summary>
        private InternetConnectionState _lastConnectionState;

        public InternetConnectionReactiveChecker(IInternetConnectionChecker internetConnectionChecker)
        {
            _internetConnectionChecker = internetConnectionChecker ?? throw new ArgumentNullException(nameof(internetConnectionChecker));
        }

        public async Task<bool> CheckConnectionAsync()
        {
            var isConnected = await _internetConnectionChecker.CheckAsync();

            // Only transitions send messages; repeated equal results are silent.
            if (_lastConnectionState == InternetConnectionState.Lost && isConnected)
            {
                SendConnectionExistsEvent();
            }
            else if (_lastConnectionState == InternetConnectionState.Exists && !isConnected)
            {
                SendConnectionLostEvent();
                // Not awaited, so this method returns false right away while the wait goes on.
                _internetConnectionChecker.DoWhenConnectionExistsAsync(SendConnectionExistsEvent).ConfigureAwait(false);
            }

            return isConnected;
        }

        private void SendConnectionExistsEvent()
        {
            // Both the wait and a later check may see the connection return; only the first tells.
            if (_lastConnectionState == InternetConnectionState.Exists)
            {
                return;
            }

            _lastConnectionState = InternetConnectionState.Exists;
            MessageBus.Current.SendMessage(new InternetConnectionStateEvent(false));
        }

        private void SendConnectionLostEvent()
        {
            _lastConnectionState = InternetConnectionState.Lost;
            MessageBus.Current.SendMessage(new InternetConnectionStateEvent(true));
        }
    }
}
