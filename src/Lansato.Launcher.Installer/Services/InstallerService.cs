/*
 * Drives a launcher installation and reports every step as messages on the ReactiveUI MessageBus
 * rather than through return values. StartAsync stores the caller's choices, points the structure
 * provider at the install folder, offers to wait for a running launcher, checks the connection,
 * builds the registration record, reads the version list and release info from the hosting root,
 * then starts the binary updater without awaiting it. The updater's progress and completion
 * events, subscribed in the constructor, finish the job: InstallCompleted extracts the runner,
 * registers the launcher and announces completion. StartAsync has to run before the updater
 * completes, because those handlers read the fields it sets.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using Lansato.Launcher.Installer.Events;
using Lansato.Launcher.Installer.Framework.Interfaces;
using Lansato.Launcher.Installer.Models;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Extensions;
using Lansato.Launcher.Shared.Infrastructure.Internet;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Shared.Logging.Interfaces;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Shared.Utils;
using Lansato.Launcher.UI.Extensions;
using Lansato.Launcher.Updater.Core.Services;
using Lansato.Launcher.Updater.Core.Services.Interfaces;
using Newtonsoft.Json;
using Polly;
using ReactiveUI;
using LauncherRegistrationData = Lansato.Launcher.Shared.Services.Interfaces.LauncherRegistrationData;

namespace Lansato.Launcher.Installer.Services
{
    public class InstallerService : IInstallerService
    {
        private readonly InstallerConfiguration _configuration;
        private readonly LauncherBinaryUpdater _launcherUpdater;
        private readonly IInternetConnectionReactiveChecker _internetConnectionReactiveChecker;
        private readonly ILauncherStructureProvider _launcherStructureProvider;
        private readonly ILauncherInSystemRegistrator _launcherInSystemRegistrator;
        private readonly IExistingLauncherChecker _existingLauncherChecker;
        private readonly IDialogService _dialogService;
        private readonly NLog.ILogger _logger;
        /// <summary>
        /// These four fields are set by StartAsync and read later by InstallCompleted and
        /// SetInstallationCompleted, so a second StartAsync overwrites what the first stored.
        /// </summary>
        private bool _createShortcut;
        private string _selectedGameFolder;
        private bool _launchAfterInstall;
        private LauncherRegistrationData _launcherRegistrationInfo;

        public InstallerService(InstallerConfiguration configuration,
            LauncherBinaryUpdater launcherUpdater, 
            IInternetConnectionReactiveChecker internetConnectionReactiveChecker,
            ILauncherStructureProvider launcherStructureProvider,
            ILauncherInSystemRegistrator launcherInSystemRegistrator,
            IExistingLauncherChecker existingLauncherChecker,
            IDialogService dialogService,
            ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.GetCurrentClassLogger<InstallerService>();
            _configuration = configuration;
            _launcherUpdater = launcherUpdater;
            _internetConnectionReactiveChecker = internetConnectionReactiveChecker;
            _launcherStructureProvider = launcherStructureProvider;
            _launcherInSystemRegistrator = launcherInSystemRegistrator;
            _existingLauncherChecker = existingLauncherChecker;
            _dialogService = dialogService;
            // With these subscriptions every UpdateAsync started by StartAsync reports progress
            // and its outcome back through the two handlers below.
            _launcherUpdater.UpdateCompleted += InstallCompleted;
            _launcherUpdater.UpdateProgressReceived += InstallProgressReceived;
        }

        /// <summary>
        /// Returns once the download has been started, not when it ends; the outcome arrives later
        /// through InstallCompleted. A refused wait for a running launcher posts
        /// InstallationCanceledEvent, while a failed connection check returns with no installer
        /// message of its own.
        /// </summary>
        public async Task StartAsync(bool createShortcut, string selectedGameFolder, bool launchAfterInstall = true)
        {
            _createShortcut = createShortcut;
            _selectedGameFolder = selectedGameFolder;
            _launchAfterInstall = launchAfterInstall;
            var installPath = GetDefaultInstallPath();
            // Assigned before the path lookups below, which are made through the same provider.
            _launcherStructureProvider.BaseDirectory = installPath;

            var existingProcess = _existingLauncherChecker.GetExistingLauncherProcessOrDefault(_launcherStructureProvider.GetLauncherExeFilePath());
            // With no running launcher the dialog is skipped; with one, the install goes on only
            // when SuggestToCloseLauncher returns true.
            if (existingProcess != null && !SuggestToCloseLauncher(existingProcess))
            {
                SetInstallationCanceled();
                return;
            }

            SetInstallationStarted();
            // InstallationStartedEvent has already gone out at this point; on failure the reactive
            // checker posts the connection-lost message and this method just stops.
            if (!await _internetConnectionReactiveChecker.CheckConnectionAsync().ConfigureAwait(false))
            {
                return;
            }

            // Removes a temp update folder left by an earlier run, including its contents.
            FileSystemHelper.DeleteDirectoryIfExists(_launcherStructureProvider.GetLauncherTempUpdateFolderPath(), recursive: true);

            var launcherKey = "4game2.0"; 

            var displayName = "4game";
            var runnerPath = _launcherStructureProvider.GetRunnerExeFilePath();
            // The uninstall command runs the runner with uninstall and, only if that succeeds
            // (&&), deletes the whole install folder; the runner path is escaped because it sits
            // inside the outer quoted cmd /c argument.
            var command = "\"C:\\Windows\\System32\\cmd.exe\" /c " +
                          $" \"  \"{runnerPath.EscapeCmdInQuotesPart()}\" uninstall && rd /s/q \"{installPath}\" \" ";
            // LastGamesInstallPath keeps the parent of the chosen game folder, e.g.
            // D:\Games\MyGame gives D:\Games, and a blank selection leaves it null. Version and
            // SizeBytes are filled in only after the lookups below.
            _launcherRegistrationInfo = new LauncherRegistrationData
            {
                InstallationPath = installPath,
                InstallationDate = DateTime.Now,
                UninstallCommand = command,
                IconPath = runnerPath,
                Name = displayName,
                Key = launcherKey,
                IconTarget = runnerPath,
                RunnerPath = runnerPath,
                UrlSchemeName = "forgame",
                LastGamesInstallPath = !string.IsNullOrWhiteSpace(selectedGameFolder) ? Path.GetDirectoryName(selectedGameFolder) : null,
                LauncherRegion = _configuration.Region,
                CodeSignRegion = _configuration.Region
            };
            var binaryFolder = _launcherStructureProvider.GetBinaryFolderPath();
            try
            {
                // Both helpers post their own specific error before throwing, so a failure there
                // ends up in the catch below, which posts a second, generic Install.Error.
                var versionInfo = await GetVersionToInstallAsync(_configuration.LauncherHostingRoot);
                var versionReleaseInfo = await GetVersionReleaseInfo(_configuration.LauncherHostingRoot, versionInfo.Version);
                _launcherRegistrationInfo.Version = versionInfo.Version;
                // SizeKilobytes is nullable: a missing size gives null and ?? turns it into 0;
                // 2048 KB becomes 2097152 bytes.
                _launcherRegistrationInfo.SizeBytes = versionReleaseInfo.SizeKilobytes * 1024 ?? 0;
                var launcherVersionUrl = GetVersionUrl(versionInfo);
                // Not awaited, so Install.Start is posted while the download runs; the result is
                // not observed here and completion is handled by InstallCompleted through
                // UpdateCompleted.
                _launcherUpdater.UpdateAsync(binaryFolder, launcherVersionUrl);  
                SetInfo(Localize.It("Install.Start"));
            }
            catch (Exception ex)
            {
                SetError("Install.Error", ex.ToString());
                _logger.Fatal(ex, "Error while installing launcher.");
            }
        }

        /// <summary>
        /// Shows the already-started dialog through Gui and waits in a task for the running
        /// launcher to exit; when it exits first the dialog closes itself with DialogResult true,
        /// so true means the launcher has gone. A manual close returns whatever the dialog service
        /// reports for it.
        /// </summary>
        private bool SuggestToCloseLauncher(Process existingProcess)
        {
            return this.Gui(() =>
            {
                // Created unstarted so the wait begins only inside the view callback, after the
                // Closed handler and continuation are attached.
                var processWaiter = new Task(() => existingProcess.WaitForExit());
                var dialogResult = _dialogService.ShowMessage(
                    Localize.It("Dialog.AlreadyStarted.Title"),
                    Localize.It("Dialog.AlreadyStarted.Message"),
                    view =>
                    {
                        // A dialog the user has already answered is left alone when the launcher
                        // exits later.
                        var isClosed = false;
                        view.Closed += (s, e) => isClosed = true;
                        processWaiter.ContinueWith(t =>
                        {
                            // The continuation may run off the UI thread, so the view is touched
                            // only through its Dispatcher.
                            view.Dispatcher.Invoke(() =>
                            {
                                if (isClosed)
                                    return;
                                // IsCompleted is true once the wait task ends, faulted or not, so
                                // any end of the wait closes the dialog as accepted.
                                view.DialogResult = t.IsCompleted;
                                view.Close();
                            });
                        });

                        processWaiter.Start();
                    });

                return dialogResult;
            });
        }

        /// <summary>
        /// Posts the cancel message, then asks the updater to cancel; InstallCompleted handles an
        /// IsCancelled completion by posting Install.Canceled and InstallationCanceledEvent.
        /// </summary>
        public void Stop()
        {
            SetInfo(Localize.It("Install.Cancel"));
            _launcherUpdater.CancelUpdate();
        }

        private string GetVersionUrl(LauncherVersionInfo versionInfo)
        {
            // Path.Combine adds no separator when the root already ends with '/', so a root ending
            // in /launcher/ with version 1.2.3 gives /launcher/1.2.3.
            return Path.Combine(_configuration.LauncherHostingRoot, versionInfo.Version);
        }

        /// <summary>
        /// Reads versions_&lt;environment&gt;.json from the hosting root (environment prod gives
        /// versions_prod.json) and returns the first listed version.
        /// </summary>
        private async Task<LauncherVersionInfo> GetVersionToInstallAsync(string launcherHostingRoot)
        {
            var environment = _configuration.DefaultEnvironment;

            using var webClient = new HeaderedWebClient();
            var versionsConfigPath = Path.Combine(launcherHostingRoot, "versions_" + environment + ".json");
            _logger.Trace("Get versions from " + versionsConfigPath);
            string configurationString;
            try
            {
                // Retries any exception up to 5 more times, 100 ms apart, so at most 6 attempts;
                // only the last failure reaches the catch, and only a WebException gets the
                // GetVersionInfo message.
                var policy = Policy
                    .Handle<Exception>()
                    .WaitAndRetryAsync(5, i => TimeSpan.FromMilliseconds(100));

                configurationString = await policy.ExecuteAsync(() => webClient.DownloadStringTaskAsync(versionsConfigPath));
            }
            catch (WebException ex)
            {
                SetError("Install.Error.GetVersionInfo", ex.ToString());
                throw new Exception("Error while getting version info!", ex);
            }

            try
            {
                var versionInfo = JsonConvert.DeserializeObject<LauncherAvailableVersionsInfo>(configurationString);
                // A null result or null list throws, and First throws on an empty list; each lands
                // in the catch as a bad-format error.
                return versionInfo.Versions.First();
            }
            catch (Exception ex)
            {
                SetError("Install.Error.BadVersionFormat", ex.ToString());
                throw new Exception("Bad versions config format!", ex);
            }
        }

        private async Task<LauncherVersionReleaseInfo> GetVersionReleaseInfo(string launcherHostingRoot, string version)
        {
            // A null version becomes an empty segment, which Path.Combine skips, giving
            // <root>/version_info.json.
            var versionReleaseInfoConfigPath = Path.Combine(launcherHostingRoot, version ?? "", "version_info.json");

            using var webClient = new HeaderedWebClient();
            _logger.Trace("Get version release info from " + versionReleaseInfoConfigPath);
            string configurationString;
            try
            {
                // Same retry rule as the version list: up to 6 attempts, 100 ms apart.
                var policy = Policy
                    .Handle<Exception>()
                    .WaitAndRetryAsync(5, i => TimeSpan.FromMilliseconds(100));

                configurationString = await policy.ExecuteAsync(()=> webClient.DownloadStringTaskAsync(versionReleaseInfoConfigPath));
            }
            catch (WebException ex)
            {
                SetError("Install.Error.GetVersionInfo", ex.ToString());
                throw new Exception("Error while getting version release info!", ex);
            }

            try
            {
                return JsonConvert.DeserializeObject<LauncherVersionReleaseInfo>(configurationString);
            }
            catch (Exception ex)
            {
                SetError("Install.Error.BadVersionFormat", ex.ToString());
                throw new Exception("Bad version release info config format!", ex);
            }
        }

        private void InstallProgressReceived(object sender, UpdateProgressInfoEventArgs e)
        {
            // At 100 or more the bar switches to indeterminate (null progress) with the
            // Install.Progress text until completion; below that the value is truncated to int,
            // e.g. 42.7 shows 42.
            if (e.ProgressInfo.Progress >= 100)
            {
                SetIndeterminateProgress();
                SetInfo(Localize.It("Install.Progress"));
                return;
            }

            SetProgress((int)e.ProgressInfo.Progress);
        }

        /// <summary>
        /// An updater error wins over cancellation; extraction must succeed before registration,
        /// and registration before InstallationCompletedEvent. Each failure posts its own error key
        /// and stops the chain.
        /// </summary>
        private void InstallCompleted(object sender, UpdateCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                SetError("Install.Error.Progress", e.Error.Error);
                return;
            }

            // Posted even for a cancelled run, and then replaced by Install.Canceled.
            SetInfo(Localize.It("Install.Start"));

            if (e.IsCancelled)
            {
                SetInfo(Localize.It("Install.Canceled"));
                SetInstallationCanceled();
                return;
            }

            try
            {
                var runnerFromUpdateFullPath = Path.Combine(_launcherStructureProvider.GetBinaryFolderPath(), _launcherStructureProvider.GetRunnerFromUpdateExeFileName());
                // Puts the runner from the downloaded binary folder at the runner exe path that
                // the registration record uses for RunnerPath and IconPath.
                _launcherUpdater.ExtractRunner(runnerFromUpdateFullPath, _launcherStructureProvider.GetRunnerExeFilePath());
            }
            catch (Exception exception)
            {
                SetError("Install.Error.Extracting", exception.ToString());
                return;
            }

            try
            {
                _launcherInSystemRegistrator.Register(_launcherRegistrationInfo, _createShortcut);
            }
            catch (Exception exception)
            {
                SetError("Install.Error.Registration", exception.ToString());
                return;
            }

            SetInfo(Localize.It("Install.Success"));
            SetInstallationCompleted();
        }

        private string GetDefaultInstallPath()
        {
            // A root of C:\Program Files gives C:\Program Files\Lansato\4game2.0.
            return Path.Combine(_configuration.DefaultInstallRootDirectory, "Lansato", "4game2.0");
        }

        /// <summary>
        /// These wrappers are how the service reports to the UI and to TrackingMapper, which
        /// listens for the started, completed and error events.
        /// </summary>
        private void SetInstallationStarted()
        {
            MessageBus.Current.SendMessage(new InstallationStartedEvent());
        }

        private void SetInstallationCanceled()
        {
            MessageBus.Current.SendMessage(new InstallationCanceledEvent());
        }

        private void SetInstallationCompleted()
        {
            // Carries the stored registration record, game folder and launch choice to whoever
            // handles completion.
            MessageBus.Current.SendMessage(new InstallationCompletedEvent(_launcherRegistrationInfo, _selectedGameFolder, _launchAfterInstall));
        }

        private void SetIndeterminateProgress()
        {
            // A null progress is the indeterminate signal.
            MessageBus.Current.SendMessage(new ProgressEvent(null));
        }

        private void SetProgress(int? progress)
        {
            MessageBus.Current.SendMessage(new ProgressEvent(progress));
        }

        private void SetInfo(string info)
        {
            MessageBus.Current.SendMessage(new InstallInfoEvent(info));
        }

        private void SetError(string error, string info)
        {
            // error is a localization key such as Install.Error.Progress and info the details;
            // TrackingMapper forwards both.
            MessageBus.Current.SendMessage(new InstallErrorEvent(error, info));
        }
    }
}
