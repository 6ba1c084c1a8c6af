/*
 * Message window view model that adds nothing to MessageWindowViewModelBase.
 */
namespace Lansato.Launcher.Installer.ViewModels
{
    public class DialogViewModel : MessageWindowViewModelBase
    {
    }
}
