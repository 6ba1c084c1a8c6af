/*
 * Setup-screen view model with a title from IStateViewModel, settable license and shortcut flags,
 * and a SetupCommand that takes and returns Unit.
 */
using System.Reactive;
using ReactiveUI;

namespace Lansato.Launcher.Installer.ViewModels
{
    public interface ISetupViewModel: IStateViewModel
    {
        bool AcceptLicense { get; set; }
        bool CreateShortcut { get; set; }
        ReactiveCommand<Unit, Unit> SetupCommand { get; }
    }
}
