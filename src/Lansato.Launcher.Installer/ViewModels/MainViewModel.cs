/*
 * Runs the installer's main window: the State value decides which child view model is shown, and
 * it also drives the loading flag and the info-part flag, which is re-sent on the message bus.
 * Events on the ReactiveUI message bus move the window along. Installation start switches to
 * Progress, completion may launch the application and then requests shutdown, and cancellation
 * requests shutdown. ApplicationStateEvent either fails or restores the window. LoadAsync fetches
 * the installation config, builds the setup view model and fills in the game key, cover, logo and
 * description. The cover image is then sampled to pick the two themes. Before the window enters
 * Failed, the state and description are saved so that a restore can return to them.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Lansato.Launcher.Installer.Events;
using Lansato.Launcher.Installer.Helpers;
using Lansato.Launcher.Installer.Models;
using Lansato.Launcher.Installer.Services;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Shared.Localization.Interfaces;
using Lansato.Launcher.UI.Behaviors;
using Lansato.Launcher.UI.Services;
using ReactiveUI;

namespace Lansato.Launcher.Installer.ViewModels
{
    public class MainViewModel : ReactiveObject
    {
        private readonly ISetupViewModelFactory _setupViewModelFactory;
        private readonly IInstallationConfigProvider _installationConfigProvider;

        private InstallationState _state;
        private IStateViewModel _currentViewModel;
        private Theme _icon4GameTheme;
        private Theme _infoTheme;
        private readonly ObservableAsPropertyHelper<bool> _isGame;
        private readonly ObservableAsPropertyHelper<bool> _showInInfoPart;
        private string _coverUrl;
        private string _logoUrl;
        private string _description;
        private string _gameKey;
        /// <summary>
        /// True until LoadAsync first runs to its end. It selects GetAsync for the first load and
        /// RefreshAsync for every later one.
        /// </summary>
        private bool _firstTimeLoaded;
        private IErrorViewModel _errorViewModel;
        private ISetupViewModel _setupViewModel;
        /// <summary>
        /// Snapshot to return to after a failure. It starts as Loading, so a restore that comes
        /// before any failure runs a full LoadAsync.
        /// </summary>
        private ApplicationState _previousState;
        private string _defaultCoverUrl;
        private readonly ObservableAsPropertyHelper<bool> _isLoading;

        public InstallationState State
        {
            get => _state;
            set => this.RaiseAndSetIfChanged(ref _state, value);
        }

        public IStateViewModel CurrentViewModel
        {
            get => _currentViewModel;
            set => this.RaiseAndSetIfChanged(ref _currentViewModel, value);
        }

        public Theme Icon4GameTheme
        {
            get => _icon4GameTheme;
            set => this.RaiseAndSetIfChanged(ref _icon4GameTheme, value);
        }

        public Theme InfoTheme
        {
            get => _infoTheme;
            set => this.RaiseAndSetIfChanged(ref _infoTheme, value);
        }

        public bool IsGame => _isGame.Value;
        public bool ShowInInfoPart => _showInInfoPart.Value;

        public string CoverUrl
        {
            get => _coverUrl;
            set => this.RaiseAndSetIfChanged(ref _coverUrl, value);
        }

        public string LogoUrl
        {
            get => _logoUrl;
            set => this.RaiseAndSetIfChanged(ref _logoUrl, value);
        }

        public string Description
        {
            get => _description;
            // The value is stored after TypographyHelper.FormatGameText, so the getter returns the
            // formatted text and the change check compares formatted values.
            set => this.RaiseAndSetIfChanged(ref _description, TypographyHelper.FormatGameText(value));
        }

        public string GameKey
        {
            get => _gameKey;
            set => this.RaiseAndSetIfChanged(ref _gameKey, value);
        }

        public string DefaultCoverUrl
        {
            get => _defaultCoverUrl;
            private set => this.RaiseAndSetIfChanged(ref _defaultCoverUrl, value);
        }

        public bool IsLoading => _isLoading.Value;

        public ReactiveCommand<InstallationCompletedEvent, Unit> LaunchApplicationCommand { get; }
        public ReactiveCommand<Unit, Unit> LoadCommand { get; }
        public ReactiveCommand<IErrorViewModel, Unit> SetFailedStateCommand { get; }
        public ReactiveCommand<Unit, Unit> RestoreFailedStateCommand { get; }
        public ReactiveCommand<SenderEventArgsCommandParameter, Unit> OnClosingCommand { get; }

        public MainViewModel(
            InstallerConfiguration installerConfiguration,
            ProgressViewModel progressViewModel,
            LoadingViewModel loadingViewModel,
            ISetupViewModelFactory setupViewModelFactory,
            ILaunchApplicationService launchApplicationService,
            IInstallationConfigProvider installationConfigProvider,
            ILocalizationService localizationService,
            IDialogService dialogService)
        {
            _firstTimeLoaded = true;
            _previousState = new ApplicationState {State = InstallationState.Loading};
            localizationService.UpdateLanguageByRegion(installerConfiguration.Region, installerConfiguration.CultureName);
            _setupViewModelFactory = setupViewModelFactory;
            _installationConfigProvider =
                installationConfigProvider ?? throw new ArgumentNullException(nameof(installationConfigProvider));

            // Switching to Progress also swaps progressViewModel in through the State subscription
            // further down.
            MessageBus.Current
                .Listen<InstallationStartedEvent>()
                .ObserveOnDispatcher()
                .SubscribeOnDispatcher()
                .Subscribe(e => State = InstallationState.Progress);

            LoadCommand = ReactiveCommand.CreateFromTask(() => LoadAsync());
            // Only steps in during Progress, and only for CancelEventArgs: if the user does not
            // confirm the dialog, the close is cancelled. In any other state the window closes as
            // usual.
            OnClosingCommand = ReactiveCommand.Create<SenderEventArgsCommandParameter>(v =>
            {
                if (State != InstallationState.Progress)
                    return;

                if (!(v.Args is CancelEventArgs e))
                    return;

                if (!dialogService.ShowDialog(Localize.It("Dialog.Closing.Title"),
                    Localize.It("Dialog.Closing.Message")))
                    e.Cancel = true;
            });

            SetFailedStateCommand = ReactiveCommand.Create<IErrorViewModel>(v =>
            {
                // The snapshot is kept only when the window is not already Failed. Without this, a
                // second error would overwrite the saved state with Failed itself and a restore
                // would stay on the error view.
                var state = ExtractState();
                if (state.State != InstallationState.Failed)
                    _previousState = state;
                // Set before State so that the State subscription shows this error view and not
                // the previous one.
                _errorViewModel = v;
                State = InstallationState.Failed;
            });
            RestoreFailedStateCommand = ReactiveCommand.CreateFromTask(() => RestoreStateAsync(_previousState));

            // Exceptions from loading the config or from Launch are caught, so the ShutdownEvent
            // is still sent whether or not launching worked.
            LaunchApplicationCommand = ReactiveCommand.CreateFromTask<InstallationCompletedEvent>(async v =>
            {
                try
                {
                    if (v.LaunchAfterInstall)
                    {
                        var config = await _installationConfigProvider.GetAsync();
                        launchApplicationService.Launch(v.LauncherRegistrationData, v.GameInstallationFolder,
                            config);
                    }
                }
                catch (Exception)
                {
                }

                MessageBus.Current.SendMessage(new ShutdownEvent());
            });

            // InvokeCommand runs the command only while it can execute, so a completion event that
            // arrives during a running launch is not run a second time.
            MessageBus.Current
                .Listen<InstallationCompletedEvent>()
                .ObserveOnDispatcher()
                .SubscribeOnDispatcher()
                .InvokeCommand(this, x => x.LaunchApplicationCommand);

            MessageBus.Current
                .Listen<InstallationCanceledEvent>()
                .ObserveOnDispatcher()
                .SubscribeOnDispatcher()
                .Subscribe(v => { MessageBus.Current.SendMessage(new ShutdownEvent()); });

            // Recomputed on every GameKey change, including the null value before the first load.
            _isGame = this
                .WhenAnyValue(v => v.GameKey)
                .Select(v => ConfigurationHelper.IsGameKeyOfGame(v))
                .ToProperty(this, v => v.IsGame);

            // True only in Progress. The line below re-sends each change on the bus as a
            // ShowInInfoPartChangedEvent.
            _showInInfoPart = this
                .WhenAnyValue(v => v.State)
                .Select(v => v == InstallationState.Progress)
                .ObserveOnDispatcher()
                .SubscribeOnDispatcher()
                .ToProperty(this, v => v.ShowInInfoPart);

            MessageBus.Current.RegisterMessageSource(
                this.WhenAnyValue(v => v.ShowInInfoPart)
                    .Select(v => new ShowInInfoPartChangedEvent(v)));

            // True only in Loading.
            _isLoading = this
                .WhenAnyValue(v => v.State)
                .Select(v => v == InstallationState.Loading)
                .ObserveOnDispatcher()
                .SubscribeOnDispatcher()
                .ToProperty(this, v => v.IsLoading);

            // Setup and Failed read fields that LoadAsync and SetFailedStateCommand fill, so those
            // fields must be set before State changes to those values. States not listed leave
            // CurrentViewModel as it is.
            this.WhenAnyValue(v => v.State)
                .ObserveOnDispatcher()
                .SubscribeOnDispatcher()
                .Subscribe(v =>
                {
                    if (v == InstallationState.Setup)
                    {
                        CurrentViewModel = _setupViewModel;
                        return;
                    }

                    if (v == InstallationState.Progress)
                    {
                        CurrentViewModel = progressViewModel;
                        return;
                    }

                    if (v == InstallationState.Loading)
                    {
                        CurrentViewModel = loadingViewModel;
                        return;
                    }

                    if (v == InstallationState.Failed)
                    {
                        CurrentViewModel = _errorViewModel;
                    }
                });

            // If no CoverUrl has arrived one second after construction, the bundled image becomes
            // DefaultCoverUrl. If CoverUrl is already set by then, no default is assigned.
            Observable
                .Return("pack://application:,,,/Lansato.Launcher.Installer;component/Resources/main.png")
                .Delay(TimeSpan.FromSeconds(1))
                .Where(v => CoverUrl == null)
                .ObserveOnDispatcher()
                .Subscribe(v => DefaultCoverUrl = v);

            // CoverUrl wins over DefaultCoverUrl. For example, after the one-second default the
            // bundled image loads, and a later CoverUrl from LoadAsync loads a new bitmap and
            // recomputes both themes.
            this.WhenAnyValue(v => v.CoverUrl, v => v.DefaultCoverUrl)
                .Select(v => v.Item1 ?? v.Item2)
                .Where(v => v != null)
                .ObserveOnDispatcher()
                .Subscribe(
                    url =>
                    {
                        var cover = new BitmapImage();
                        cover.BeginInit();
                        // The theme can only be read once the pixels have arrived: a download
                        // computes it in DownloadCompleted, while a resource or local file is
                        // already loaded after EndInit and raises no such event.
                        cover.DownloadCompleted += (s, e) => SetInfoTheme(cover);
                        cover.UriSource = new Uri(url);
                        cover.EndInit();
                        if (!cover.IsDownloading)
                            SetInfoTheme(cover);
                        GC.KeepAlive(cover);
                    });

            // default state
            State = InstallationState.Loading;

            // ListenIncludeLatest replays the most recent event, so a broken state reported before
            // this view model existed still moves it to Failed. The null check drops the empty
            // initial value when nothing has been sent yet.
            MessageBus.Current.ListenIncludeLatest<ApplicationStateEvent>()
                .Where(v => v != null)
                .Where(v => v.IsBroken)
                .Select(v => v.ErrorViewModel)
                .ObserveOnDispatcher()
                .SubscribeOnDispatcher()
                .InvokeCommand(this, v => v.SetFailedStateCommand);

            // Any non-broken event restores the snapshot, even when the window is not Failed. At
            // startup that snapshot is Loading, so a replayed healthy event leads to
            // RestoreStateAsync(Loading) and then LoadAsync.
            MessageBus.Current.ListenIncludeLatest<ApplicationStateEvent>()
                .Where(v => v != null)
                .Where(v => !v.IsBroken)
                .Select(_ => Unit.Default)
                .ObserveOnDispatcher()
                .SubscribeOnDispatcher()
                .InvokeCommand(this, v => v.RestoreFailedStateCommand);
        }

        /// <summary>
        /// Progress is not resumed. A snapshot taken during Progress returns to Setup, while a
        /// Loading snapshot reruns LoadAsync, which then uses RefreshAsync if an earlier load
        /// finished.
        /// </summary>
        private async Task RestoreStateAsync(ApplicationState state)
        {
            if (state.State == InstallationState.Progress)
                State = InstallationState.Setup;
            else
                State = state.State;

            Description = state.Description;

            if (State == InstallationState.Loading)
                await LoadAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Captures only State and Description. Other fields such as the cover and game key are not
        /// part of the snapshot.
        /// </summary>
        private ApplicationState ExtractState()
            => new ApplicationState
            {
                State = State,
                Description = Description
            };

        private async Task LoadAsync()
        {
            var config = _firstTimeLoaded
                ? await _installationConfigProvider.GetAsync()
                : await _installationConfigProvider.RefreshAsync();

            // Built before State becomes Setup so that the State subscription shows this instance.
            _setupViewModel = await _setupViewModelFactory.Create();
            GameKey = config.GameKey;
            CoverUrl = config.GameCoverUrl;
            LogoUrl = config.GameLogoUrl;

            // While Failed, the description and the switch to Setup are skipped so the error view
            // stays in place. The setup view model, key, cover and logo are still updated for a
            // later restore.
            if (State != InstallationState.Failed)
            {
                Description = config.GameDescription;
                State = InstallationState.Setup;
            }

            // Cleared only after the whole load succeeds. If GetAsync or Create throws, the next
            // attempt uses GetAsync again.
            _firstTimeLoaded = false;
        }

        private void SetInfoTheme(BitmapImage cover)
        {
            // Sample rows 0-100 for the icon area and the lower half of the image for the info
            // area; a 300 px tall cover gives infoStart = 150, so rows 150-300.
            var adapter = new BitmapAdapter(cover);
            // 0-100 px вверху, высотой 100 px, для icon4game
            var infoStart = (int)Math.Max(0, adapter.Height * 0.5);
            var iconPoints = adapter.Rect(0, 100);
            var iconAverage = iconPoints.Average(v => v.Color.GetLuminance());
            // bottom 50%
            var infoPoints = adapter.Rect(infoStart, adapter.Height);
            var infoAverage = infoPoints.Average(v => v.Color.GetLuminance());
            // An average below the cut-off gives Light and anything else gives Dark. For example,
            // an info-area average of 120 is under 160 and gives Light, while 200 gives Dark. The
            // icon area uses 240 as its cut-off.
            Icon4GameTheme = iconAverage < 240 ? Theme.Light : Theme.Dark;
            InfoTheme = infoAverage < 160 ? Theme.Light : Theme.Dark;
        }
    }
}
