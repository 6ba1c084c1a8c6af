/*
 * Builds the container through the installer's modules and checks that each installer interface
 * resolves to its concrete class, and that IInstallerService is registered so that two resolves
 * give the same object.
 */
using Lansato.Launcher.Installer.Services;
using Lansato.Launcher.Installer.Services.Interfaces;
using Xunit;

namespace Lansato.Launcher.Tests.Installer
{
    public class CompositionTests
    {
        [Fact]
        public void ModulesRegisterWhatTheInstallerServicesNeed()
        {
            var container = InstallerContainer.Build();

            Assert.IsType<InstallerService>(container.Resolve<IInstallerService>());
            Assert.IsType<InstallationConfigProvider>(container.Resolve<IInstallationConfigProvider>());
            Assert.IsType<TrackingMapper>(container.Resolve<ITrackingMapper>());
            Assert.IsType<ApplicationStateChecker>(container.Resolve<IApplicationStateChecker>());
            Assert.IsType<InternetConnectionReactiveChecker>(container.Resolve<IInternetConnectionReactiveChecker>());
            Assert.IsType<LaunchApplicationService>(container.Resolve<ILaunchApplicationService>());
            // Same instance on two resolves means a singleton-style registration, not a new
            // service per resolve.
            Assert.Same(container.Resolve<IInstallerService>(), container.Resolve<IInstallerService>());
        }
    }
}
