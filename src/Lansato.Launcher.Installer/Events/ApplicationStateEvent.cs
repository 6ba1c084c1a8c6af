/*
 * Event payload for application state, created only through the two factories because the
 * constructor is private. Ok holds no error view model, and IsBroken is true exactly when an error
 * view model is present.
 */
using Lansato.Launcher.Installer.ViewModels;

namespace Lansato.Launcher.Installer.Events
{
    public class ApplicationStateEvent
    {
        public IErrorViewModel ErrorViewModel { get; }

        public bool IsBroken => ErrorViewModel != null;

        private ApplicationStateEvent(IErrorViewModel errorViewModel)
        {
            ErrorViewModel = errorViewModel;
        }

        /// <summary>
        /// Passing null here gives the same state as Ok.
        /// </summary>
        public static ApplicationStateEvent Error(IErrorViewModel viewModel)
        {
            return new ApplicationStateEvent(viewModel);
        }

        public static ApplicationStateEvent Ok()
        {
            return new ApplicationStateEvent(null);
        }
    }
}
