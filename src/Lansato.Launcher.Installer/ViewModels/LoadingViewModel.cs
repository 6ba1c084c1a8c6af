/*
 * Loading state whose Title and Description are always null.
 */
using ReactiveUI;

namespace Lansato.Launcher.Installer.ViewModels
{
    public class LoadingViewModel : ReactiveObject, IStateViewModel
    {
        public string Title
        {
            get { return null; }
        }

        public string Description
        {
            get { return null; }
        }
    }
}
