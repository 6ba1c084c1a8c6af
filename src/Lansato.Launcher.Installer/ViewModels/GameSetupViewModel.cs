/*
 * Backs the game install step. It derives the drive letter and free space from the chosen folder,
 * and enables the setup command only when the licence is accepted, the path is valid and there is
 * enough space. It fills the licence links, title, size and default folder from the installation
 * configuration. Every derived value comes from ReactiveUI observables wired in the constructor,
 * so SelectedGameFolder is the one input that drives Root, FreeSpace, IsFreeSpaceLow and the
 * folder validation. Running the setup command hands the shortcut choice and the folder to the
 * installer service.
 */
using Lansato.Launcher.Installer.Framework;
using Lansato.Launcher.Installer.Helpers;
using Lansato.Launcher.Installer.Models;
using Lansato.Launcher.Installer.Services;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Shared.Utils;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Lansato.Launcher.Installer.ViewModels
{
    public class GameSetupViewModel : ValidatedReactiveObject, ISetupViewModel, IStateViewModel
    {
        private string _title;

        private bool _acceptLicense;

        private string _selectedGameFolder;

        private readonly IInstallerService _installerService;

        private readonly ILauncherInSystemRegistrator _launcherInSystemRegistrator;

        private readonly ObservableAsPropertyHelper<bool> _isFreeSpaceLow;

        private readonly ObservableAsPropertyHelper<decimal> _freeSpace;

        private readonly ObservableAsPropertyHelper<string> _root;




        public string Title
        {
            get { return _title; }
            set { this.RaiseAndSetIfChanged(ref _title, value); }
        }

        public bool AcceptLicense
        {
            get { return _acceptLicense; }
            set { this.RaiseAndSetIfChanged(ref _acceptLicense, value); }
        }

        public string SelectedGameFolder
        {
            get { return _selectedGameFolder; }
            set { this.RaiseAndSetIfChanged(ref _selectedGameFolder, value); }
        }

        public decimal FreeSpace => _freeSpace.Value;
        public string Root => _root.Value;

        private bool _createShortcut;
        public bool CreateShortcut
        {
            get { return _createShortcut; }
            set { this.RaiseAndSetIfChanged(ref _createShortcut, value); }
        }

        public bool IsFreeSpaceLow => _isFreeSpaceLow.Value;

        private decimal _gameSize;
        public decimal GameSize
        {
            get { return _gameSize; }
            set { this.RaiseAndSetIfChanged(ref _gameSize, value); }
        }

        private string _gameName;
        public string GameName
        {
            get { return _gameName; }
            set { this.RaiseAndSetIfChanged(ref _gameName, value); }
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


        private string _licenseUrl;
        public string LicenseUrl
        {
            get { return _licenseUrl; }

            set { this.RaiseAndSetIfChanged(ref _licenseUrl, value); }
        }

        private string _gameComponentsLicenseUrl;
        public string GameComponentsLicenseUrl
        {
            get { return _gameComponentsLicenseUrl; }

            set { this.RaiseAndSetIfChanged(ref _gameComponentsLicenseUrl, value); }
        }

        public string Region { get; }
        public ReactiveCommand<Unit, Unit> SelectFolderCommand { get; }
        public ReactiveCommand<Unit, Unit> SetupCommand { get; }

        /// <summary>
        /// Throws ArgumentNullException when the installer configuration or its Region is null,
        /// before any other field is assigned. CreateShortcut starts true, so a shortcut is
        /// requested unless the user clears it.
        /// </summary>
        public GameSetupViewModel(IInstallerService installerService, InstallerConfiguration installerConfiguration, IInstallationConfigProvider configProvider, ILauncherInSystemRegistrator launcherInSystemRegistrator)
        {
            Region = installerConfiguration?.Region ?? throw new ArgumentNullException("region");

            _installerService = installerService;

            _launcherInSystemRegistrator = launcherInSystemRegistrator;

            CreateShortcut = true;

            // Reduces the folder to its drive letter: "C:\Games\X" gives the root "C:\" and Root
            // "C". A relative path has an empty root, so indexing it throws; that exception, and
            // any thrown by GetPathRoot, yields null. A null folder also gives null.
            _root = this
                .WhenAnyValue(v => v.SelectedGameFolder)
                .Select(v =>
                {
                    try
                    {
                        var root = System.IO.Path.GetPathRoot(v);
                        return root?[0].ToString();
                    }
                    catch
                    {
                        return null;
                    }
                })
                .ToProperty(this, v => v.Root);

            // Free space at the chosen folder's location, converted from bytes by
            // SizeConverter.BytesToGb, recomputed on every folder change.
            this._freeSpace = this
                .WhenAnyValue(v => v.SelectedGameFolder)
                .Select(v => FileSystemHelper.GetFreeSpace(v))
                .Select(v => SizeConverter.BytesToGb(v))
                .ToProperty(this, v => v.FreeSpace);

            // Re-evaluated only when FreeSpace emits, using GameSize as it stands at that moment;
            // true only when the space is strictly less than the game size.
            this._isFreeSpaceLow = this
                .WhenAnyValue(v => v.FreeSpace)
                .Select(v => v < GameSize)
                .ToProperty(this, v => v.IsFreeSpaceLow);

            // Supplies the on-screen error for the folder. It calls IsValidPath with true, while
            // the command gate below passes false.
            this.AddValidationRule(v => v.SelectedGameFolder, v =>
            {
                if (!FileSystemHelper.IsValidPath(v, true))
                {
                    return Localize.It("GameInstall.Error.FolderNotExist");
                }

                return null;
            });

            var isFreeSpaceEnough = this.WhenAnyValue(v => v.IsFreeSpaceLow).Select(v => !v);

            var isPathValid = this.WhenAnyValue(v => v.SelectedGameFolder, folder => FileSystemHelper.IsValidPath(folder, false));

            // Acceptance only counts once a folder is chosen: a ticked licence with an empty
            // folder still gives false.
            var isAcceptLicense = this.WhenAnyValue(v => v.AcceptLicense, v => v.SelectedGameFolder, (accept, folder) => accept && !string.IsNullOrEmpty(folder));

            // CombineLatest waits for a first value from each source, which WhenAnyValue supplies
            // at once. Setup is enabled only when all three are true; for example, an accepted
            // licence and a valid path with IsFreeSpaceLow true keep it disabled.
            var isSetupEnable = Observable.CombineLatest(new[] { isAcceptLicense, isPathValid, isFreeSpaceEnough })
                .Select(v => v.All(u => u));

            this.SetupCommand = ReactiveCommand.CreateFromTask(this.Setup, isSetupEnable);

            this.SelectFolderCommand = ReactiveCommand.Create(this.SelectFolder);

            // Null configurations are skipped, and each remaining one is applied on the
            // dispatcher, so property changes reach bound controls on the UI thread.
            configProvider.Configuration
                .Where(v => v != null)
                .ObserveOnDispatcher()
                .SubscribeOnDispatcher()
                .Subscribe(config =>
                {                    
                    this.LauncherLicenseUrl = config.LauncherLicenseUrl;
                    this.LicenseUrl = config.GameLicenseUrl;
                    this.ComponentsLicenseUrl = config.ComponentsLicenseUrl;
                    this.GameComponentsLicenseUrl = config.GameComponentsLicenseUrl;

                    this.Title = Localize.It("GameInstall.Title") + " " + TypographyHelper.FormatGameText(config.GameName);
                    this.GameSize = config.GameSize;
                    this.GameName = TypographyHelper.FormatGameText(config.GameName);
                    // Set after GameSize, so any free-space recheck that this folder change
                    // triggers compares against the new size.
                    this.SelectedGameFolder = GetDefaultGameFolder(config.GamePathName);
                });
        }

        /// <summary>
        /// Prefers the launcher's last games install directory joined with gameName; for example
        /// "D:\Games" and "X" give "D:\Games\X". Any exception, or a blank directory, falls back to
        /// FileSystemHelper.GetDefaultGameInstallPath.
        /// </summary>
        private string GetDefaultGameFolder(string gameName)
        {
            try
            {
                var launcherInfo = _launcherInSystemRegistrator.GetLauncherSoftwareInfo("4game2.0");

                if (!string.IsNullOrWhiteSpace(launcherInfo.LastGamesInstallDirectory))
                {
                    return System.IO.Path.Combine(launcherInfo.LastGamesInstallDirectory, gameName);
                }
            }
            catch { }

            return FileSystemHelper.GetDefaultGameInstallPath(gameName);
        }

        /// <summary>
        /// Opens the picker at an existing directory found in the current selection. Only an OK
        /// result replaces SelectedGameFolder, which then refreshes Root, FreeSpace and the
        /// validation. The using block disposes the dialog after it closes.
        /// </summary>
        private void SelectFolder()
        {
            var dialog = new FolderBrowserDialog()
            {
                SelectedPath = FileSystemHelper.FindExistingDirectoryInPath(SelectedGameFolder),
                ShowNewFolderButton = true,
            };

            using (dialog)
            {
                var result = dialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    this.SelectedGameFolder = dialog.SelectedPath;
                }
            }
        }

        private Task Setup()
        {
            // The launcher is always started once installed; the command cannot run until the
            // licence is accepted.
            return _installerService.StartAsync(CreateShortcut, SelectedGameFolder, launchAfterInstall: true);
        }
    }
}
