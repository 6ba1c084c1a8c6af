/*
 * Concrete message window view model; its title and message come from the base class.
 */
using ReactiveUI;

namespace Lansato.Launcher.Installer.ViewModels
{
    public class MessageWindowViewModel : MessageWindowViewModelBase
    {
    }
}
