/*
 * Contract for one async connectivity check that returns a bool.
 */
using System.Threading.Tasks;

namespace Lansato.Launcher.Installer.Services.Interfaces
{
    public interface IInternetConnectionReactiveChecker
    {        
        Task<bool> CheckConnectionAsync();        
    }
}
