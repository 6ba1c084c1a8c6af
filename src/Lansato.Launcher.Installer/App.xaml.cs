/*
 * Starts the WPF installer as a Prism application. It sets up localization and the global
 * exception handlers, then either shows a splash screen on its own STA thread or, in silent mode,
 * runs without visible windows. Prism's base startup builds the module catalog and the shell.
 * CreateShell signals the splash thread through the _loaded event under _loadedLock, and the
 * splash then fades out and activates the main window. After startup the mediator is told the app
 * has started, a ShutdownEvent on the message bus ends the app, and unhandled exceptions are
 * logged as fatal and rebroadcast as ExceptionEvent messages.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Threading;
using CommonServiceLocator;
using Lansato.Launcher.Installer.Events;
using Lansato.Launcher.Installer.Helpers;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Installer.Views;
using Lansato.Launcher.Shared;
using Lansato.Launcher.Shared.Localization;
using Lansato.Launcher.Shared.Localization.Services;
using Lansato.Launcher.Shared.Logging;
using Lansato.Launcher.Shared.Logging.Interfaces;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Tracking;
using Lansato.Launcher.UI.Extensions;
using Lansato.Launcher.Updater.Core;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using ReactiveUI;
using WPFLocalizeExtension.Engine;


namespace Lansato.Launcher.Installer
{
	public partial class App
	{
		/// <summary>
		/// Set from the command-line arguments in OnStartup; when true there is no splash, no
		/// browser registry settings and no shown main window.
		/// </summary>
		private bool _isSilentMode;
		/// <summary>
		/// Starts with an empty handler so it is never null; the splash thread adds its close
		/// handler under _loadedLock.
		/// </summary>
		private event EventHandler _loaded = (s, e) => { };
		/// <summary>
		/// Guards _loaded and _isShellCreated, which the main and splash threads both use.
		/// </summary>
		private readonly object _loadedLock = new object();
		private bool _isShellCreated;
		
		protected override void OnStartup(StartupEventArgs e)
		{
			// Set before base.OnStartup so the default provider is in place when Prism creates the
			// shell and its localized XAML.
			var localizationProvider = new ResourceLocalizationProvider();
			localizationProvider.LoadFromApplicationResources();
			LocalizeDictionary.SetDefaultProvider(null, localizationProvider);

			AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;
			TaskScheduler.UnobservedTaskException += TaskSchedulerUnobservedTaskException;
			_isSilentMode = SilentModeHelper.IsStartedInSilentMode(e.Args);

			if (!_isSilentMode)
			{
				SetBrowserFeatureControl();
				ShutdownMode = ShutdownMode.OnExplicitShutdown;
				// The splash gets its own STA thread and dispatcher so it stays responsive while
				// the main thread builds modules and the shell; as a foreground thread it keeps
				// the process alive until its dispatcher is shut down.
				var thread = new Thread(ThreadStartingSplashScreen);
				thread.SetApartmentState(ApartmentState.STA);
				thread.IsBackground = false;
				thread.Start();
				ShutdownMode = ShutdownMode.OnMainWindowClose;
			}
			else
			{
				// In silent mode no window close ends the app; it runs until Shutdown is called,
				// for example by a ShutdownEvent.
				ShutdownMode = ShutdownMode.OnExplicitShutdown;
			}

			// ReactiveUI.WPF, not served here, would make the dispatcher ReactiveUI's main-thread
			// scheduler; without it commands raise CanExecuteChanged on pool threads, which WPF
			// buttons cannot handle.
			RxApp.MainThreadScheduler = new DispatcherScheduler(Dispatcher);

			base.OnStartup(e);

			Container.Resolve<IInstallerApplicationMediator>().ApplicationStarted(MainWindow);

			// Any ShutdownEvent sent on the message bus shuts the application down.
			MessageBus.Current.Listen<ShutdownEvent>()
					  .SubscribeOnDispatcher()
					  .Subscribe(_ => Shutdown());

		}
		
		protected override void RegisterTypes(IContainerRegistry containerRegistry)
		{

		}

		protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
		{
			moduleCatalog.AddModule<LauncherSharedModule>();
			moduleCatalog.AddModule<LauncherLoggingModule>();
			moduleCatalog.AddModule<LauncherTrackingModule>();
			moduleCatalog.AddModule<LauncherLocalizationModule>();
			moduleCatalog.AddModule<LauncherUpdaterCoreModule>();
			moduleCatalog.AddModule<InstallerModule>();
		}

		protected override Window CreateShell()
		{
			var shell = Container.Resolve<MainShell>();
			// Tells the splash thread to close once the shell exists; a splash thread that has not
			// subscribed yet sees _isShellCreated and closes the splash itself.
			lock (_loadedLock)
			{
				_isShellCreated = true;
				_loaded?.Invoke(this, EventArgs.Empty);
			}
			return shell;
		}

		/// <summary>
		/// Reads _isShellCreated and subscribes the close handler in one locked step, so either the
		/// shell is already seen as created or its later signal reaches the handler.
		/// </summary>
		private void ThreadStartingSplashScreen(object state)
		{
			var splashWindow = new SplashWindow();
			splashWindow.Closing += ClosingHandler;
			bool isShellCreated;
			lock (_loadedLock)
			{
				isShellCreated = _isShellCreated;
				_loaded += (s, e) =>
				{
					splashWindow.Dispatcher.Invoke(() => splashWindow.Close());
				};
			}
			splashWindow.Show();
			if (isShellCreated)
				splashWindow.Close();
			// Pumps the splash thread's messages until ClosingHandler shuts this dispatcher down,
			// which ends the thread.
			Dispatcher.Run();
		}

		/// <summary>
		/// The first close is cancelled and replaced by a half-second fade to zero opacity. The
		/// handler removes itself first, so the Close after the animation goes through. The main
		/// window is then activated through the Gui extension, and the splash dispatcher is shut
		/// down.
		/// </summary>
		private void ClosingHandler(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var splashWindow = sender as Window;
			if (splashWindow == null)
				return;
			splashWindow.Closing -= ClosingHandler;
			e.Cancel = true;
			var animation = new System.Windows.Media.Animation.DoubleAnimation(0,
				TimeSpan.FromSeconds(0.5));

			animation.Completed += (s, _) =>
			{
				this.Gui(() => Application.Current.MainWindow.Activate());
				splashWindow.Close();
				splashWindow.Dispatcher.InvokeShutdown();
			};
			splashWindow.BeginAnimation(UIElement.OpacityProperty, animation);

		}

		protected override void OnInitialized()
		{
			if(!_isSilentMode)
				MainWindow?.Show();
			// Every dispatcher exception is marked handled, so the app keeps running after logging
			// it.
			Dispatcher.UnhandledException += HandleDispatcherUnhandledException;
		}

		protected override void OnExit(ExitEventArgs e)
		{
			// Calls Die on the lifetime manager, if one resolves, before the base exit handling.
			ServiceLocator.Current.GetInstance<ILifetimeManager>()?.Die();
			base.OnExit(e);
		}

		private void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			LogUnhandledException("AppDomain", (Exception)e.ExceptionObject);
		}
		
		private void HandleDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			e.Handled = true;
			LogUnhandledException("Dispatcher", e.Exception);
		}

		private void TaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
		{
			// Only marks the exception observed; it is neither logged nor broadcast.
			e.SetObserved();
		}

		private void LogUnhandledException(string type, Exception ex)
		{
			LogException(ex, type + ". Unhandled exception in application");
		}

		/// <summary>
		/// Each step has its own catch, so a failure in logging or on the message bus never escapes
		/// an exception handler or stops the other step.
		/// </summary>
		private void LogException(Exception exception, string message)
		{
			try
			{
				ServiceLocator.Current.GetInstance<ILoggerFactory>().GetCurrentClassLogger<App>().Fatal(exception, message);
			}
			catch (Exception) { }

			try
			{
				MessageBus.Current.SendMessage(new ExceptionEvent(exception));
			}
			catch { }
		}

		private static void SetBrowserFeatureControlKey(string feature, string appName, uint value)
		{
			// Creates the key under the current user's Internet Explorer FeatureControl branch if
			// it is missing, and writes a DWORD value named after the executable.
			using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(
				String.Concat(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\", feature),
				Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree))
			{
				key.SetValue(appName, value, Microsoft.Win32.RegistryValueKind.DWord);
			}
		}

		private static void SetBrowserFeatureControl()
		{
			// Settings are keyed by the executable's file name, so they apply only to this
			// program; nothing is written when the process is devenv.exe or XDesProc.exe.
			var fileName = System.IO.Path.GetFileName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);

			if (string.Compare(fileName, "devenv.exe", StringComparison.OrdinalIgnoreCase) == 0 ||
				string.Compare(fileName, "XDesProc.exe", StringComparison.OrdinalIgnoreCase) == 0)
				return;

			// Registry failures are ignored, and startup continues without these settings.
			try
			{
				SetBrowserFeatureControlKey("FEATURE_BROWSER_EMULATION", fileName, 10000);
				SetBrowserFeatureControlKey("FEATURE_WEBOC_POPUPMANAGEMENT", fileName, 0);
			}
			catch (Exception) { }

		}
	}
}
