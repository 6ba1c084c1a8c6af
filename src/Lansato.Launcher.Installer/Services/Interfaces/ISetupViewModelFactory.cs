/*
 * Creates the setup view model asynchronously, so callers await it before use.
 */
using System.Threading.Tasks;
using Lansato.Launcher.Installer.ViewModels;

namespace Lansato.Launcher.Installer.Services.Interfaces
{
    public interface ISetupViewModelFactory
    {
        Task<ISetupViewModel> Create();
    }
}
