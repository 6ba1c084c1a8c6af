/*
 * Exposes the installation configuration as an observable stream and through two async calls,
 * GetAsync and RefreshAsync, each returning one config.
 */
using System;
using System.Threading.Tasks;
using Lansato.Launcher.Installer.Models;

namespace Lansato.Launcher.Installer.Services.Interfaces
{
    public interface IInstallationConfigProvider
    {
        IObservable<IInstallationConfig> Configuration { get; }

        Task<IInstallationConfig> RefreshAsync();


        Task<IInstallationConfig> GetAsync();
    }
}
