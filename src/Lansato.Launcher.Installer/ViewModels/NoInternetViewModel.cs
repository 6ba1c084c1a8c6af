/*
 * Error view model shown when the connection is lost. Its title is localized text, and its command
 * reruns the connection check asynchronously and yields the check's boolean result.
 */
using System.Reactive;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Installer.Services.Interfaces;
using ReactiveUI;
using Unity;
using Lansato.Launcher.Installer.Services;

namespace Lansato.Launcher.Installer.ViewModels
{
    public class NoInternetViewModel : ReactiveObject, IErrorViewModel
    {
        #region Public Properties

        public ReactiveCommand<Unit, bool> CheckCommand { get; }

        public string Title => Localize.It("Error.NoInternet");

        #endregion

        #region Constructors

        public NoInternetViewModel(IInternetConnectionReactiveChecker internetConnectionChecker)
        {
            CheckCommand = ReactiveCommand.CreateFromTask<bool>(internetConnectionChecker.CheckConnectionAsync);
        }

        #endregion
    }
}
