/*
 * Error view model whose only content is a localized something-went-wrong title.
 */
using Lansato.Launcher.Shared.Localization.Helpers;

namespace Lansato.Launcher.Installer.ViewModels
{
    public class SomethingGoWrongViewModel: ReactiveUI.ReactiveObject,IErrorViewModel
    {
        public string Title => Localize.It("Error.SomethingGoWrong");
    }
}
