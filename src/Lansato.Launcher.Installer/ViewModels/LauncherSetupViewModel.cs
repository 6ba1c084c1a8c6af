/*
 * Backs the launcher install step. It exposes the licence-acceptance and shortcut choices and
 * enables the setup command only while the licence is accepted. It copies the launcher and
 * components licence links from each non-null installation configuration on the dispatcher.
 * Running setup asks the installer service to install with the chosen shortcut setting.
 */
using Lansato.Launcher.Installer.Models;
using Lansato.Launcher.Installer.Services;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Localization;
using Lansato.Launcher.Shared.Localization.Helpers;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Lansato.Launcher.Installer.ViewModels
{
    public class LauncherSetupViewModel : ReactiveObject, ISetupViewModel, IStateViewModel
    {
        /// <summary>
        /// Localized on every read, and no change notification is ever raised for it.
        /// </summary>
        public string Title => Localize.It("Install.Title");

        private readonly IInstallerService _installerService;
        private bool _acceptLicense;


        private bool _createShortcut;

        public bool AcceptLicense
        {
            get { return _acceptLicense; }
            set { this.RaiseAndSetIfChanged(ref _acceptLicense, value); }
        }

        public bool CreateShortcut
        {
            get { return _createShortcut; }
            set { this.RaiseAndSetIfChanged(ref _createShortcut, value); }
        }

        private string _launcherLicenseUrl;
        public string LauncherLicenseUrl
        {
            get { return _launcherLicenseUrl; }
            set { this.RaiseAndSetIfChanged(ref _launcherLicenseUrl, value); }
        }

        private string _componentsLicenseUrl;
        public string ComponentsLicenseUrl
        {
            get { return _componentsLicenseUrl; }

            set { this.RaiseAndSetIfChanged(ref _componentsLicenseUrl, value); }
        }


        public string Region { get; }

        public ReactiveCommand<Unit, Unit> SetupCommand { get; }

        /// <summary>
        /// Throws ArgumentNullException when the installer configuration or its Region is null.
        /// CreateShortcut starts true, so a shortcut is requested unless the user clears it.
        /// </summary>
        public LauncherSetupViewModel(IInstallerService installerService, InstallerConfiguration installerConfiguration, IInstallationConfigProvider configProvider)
        {
            Region = installerConfiguration?.Region ?? throw new ArgumentNullException("region");

            _installerService = installerService;

            CreateShortcut = true;

            // Unlike the game step, no folder or disk-space check applies here; AcceptLicense
            // alone decides whether the command can run.
            var isSetupEnable = this
                .WhenAnyValue(v => v.AcceptLicense);

            this.SetupCommand = ReactiveCommand.CreateFromTask(this.Setup, canExecute: isSetupEnable);

            // Null configurations are ignored, and the URLs are assigned on the dispatcher so
            // bound controls update on the UI thread.
            configProvider.Configuration
                .Where(v => v != null)
                .ObserveOnDispatcher()
                .SubscribeOnDispatcher()
                .Subscribe(config =>
               {

                   this.LauncherLicenseUrl = config.LauncherLicenseUrl;

                   this.ComponentsLicenseUrl = config.ComponentsLicenseUrl;
               });
        }

       

        private Task Setup()
        {
            // No install folder is passed to the installer service for the launcher, which is
            // always started once installed.
            return _installerService.StartAsync(this.CreateShortcut, null, launchAfterInstall: true );
        }        
    }
}
