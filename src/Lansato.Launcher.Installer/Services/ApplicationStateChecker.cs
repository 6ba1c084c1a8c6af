/*
 * Turns messages on the ReactiveUI message bus into application state events. Once Start runs,
 * each non-null ExceptionEvent becomes an error state that carries the something-went-wrong view
 * model. Each non-null InternetConnectionStateEvent becomes either an error state with the
 * no-internet view model or an Ok state. Both view models come in through the constructor and are
 * reused for every event.
 */
using System;
using System.Linq;
using Lansato.Launcher.Installer.Events;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Installer.ViewModels;
using ReactiveUI;
using System.Reactive.Linq;
using Unity;
// ReSharper disable InconsistentNaming

namespace Lansato.Launcher.Installer.Services
{
    public class ApplicationStateChecker : IApplicationStateChecker
    {
        #region Private Fields

        private readonly NoInternetViewModel _noInternetViewModel;
        private readonly SomethingGoWrongViewModel _somethingGoWrongViewModel;

        #endregion


        #region Constructors

        public ApplicationStateChecker(NoInternetViewModel noInternetViewModel, SomethingGoWrongViewModel somethingGoWrongViewModel)
        {
            _somethingGoWrongViewModel = somethingGoWrongViewModel ?? throw new ArgumentNullException(nameof(somethingGoWrongViewModel));
            _noInternetViewModel = noInternetViewModel ?? throw new ArgumentNullException(nameof(noInternetViewModel));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// ListenIncludeLatest also delivers the latest message already on the bus, so an exception
        /// or connection change sent before Start still produces a state. The subscriptions are not
        /// kept, so nothing here unsubscribes them.
        /// </summary>
        public void Start()
        {
            // Check exceptions
            MessageBus.Current.ListenIncludeLatest<ExceptionEvent>()
                .Where(v => v != null)
                .Select(v => ApplicationStateEvent.Error(_somethingGoWrongViewModel))
                .Subscribe(e => MessageBus.Current.SendMessage(e));

            // Check internet
            MessageBus.Current.ListenIncludeLatest<InternetConnectionStateEvent>()
                .Where(v => v != null)
                .Subscribe(e =>
                {
                    // Only IsLost selects the error state; every other connection event is
                    // reported as Ok.
                    if (e.IsLost)
                        MessageBus.Current.SendMessage(ApplicationStateEvent.Error(_noInternetViewModel));
                    else
                        MessageBus.Current.SendMessage(ApplicationStateEvent.Ok());
                });
        }

        #endregion
    }
}
