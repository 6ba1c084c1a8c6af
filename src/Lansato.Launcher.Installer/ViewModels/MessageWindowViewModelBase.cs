/*
 * Holds a message window's title and message text as ReactiveUI properties, which raise change
 * notifications only when a new value differs from the stored one.
 */
using ReactiveUI;

namespace Lansato.Launcher.Installer.ViewModels
{
    public abstract class MessageWindowViewModelBase : ReactiveObject
    {
        private string _message;
        private string _title;

        public string Message
        {
            get => _message;
            set => this.RaiseAndSetIfChanged(ref _message, value);
        }

        public string Title
        {
            get => _title;
            set => this.RaiseAndSetIfChanged(ref _title, value);
        }
    }
}
