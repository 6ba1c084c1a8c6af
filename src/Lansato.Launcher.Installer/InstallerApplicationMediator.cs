/*
 * Runs the installer's startup sequence once the shell exists. In silent mode it makes the shell
 * the main window. It generates a launcher id and hands it to the registrator, then starts
 * tracking, application-state checks and a connection check. In silent mode it also starts
 * installing without user input.
 */
using System;
using System.Windows;
using Lansato.Launcher.Installer.Services;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Installer
{
	public class InstallerApplicationMediator : IInstallerApplicationMediator
	{
		private readonly IInternetConnectionReactiveChecker _internetConnectionChecker;
		private readonly IApplicationStateChecker _applicationStateChecker;
		private readonly ITrackingMapper _trackingMapper;
		private readonly InstallerConfiguration _installerConfiguration;
		private readonly IInstallerService _installerService;
		private readonly ILauncherInSystemRegistrator _launcherInSystemRegistrator;
		private readonly ILauncherIdGenerator _launcherIdGenerator;

		public InstallerApplicationMediator(
			IInternetConnectionReactiveChecker internetConnectionChecker, 
			IApplicationStateChecker applicationStateChecker,
			ILauncherInSystemRegistrator launcherInSystemRegistrator,
			ILauncherIdGenerator launcherIdGenerator,
			ITrackingMapper trackingMapper,
			InstallerConfiguration installerConfiguration,
			IInstallerService installerService)
		{
			_trackingMapper = trackingMapper ?? throw new ArgumentNullException(nameof(trackingMapper));
			_installerConfiguration = installerConfiguration ?? throw new ArgumentNullException(nameof(installerConfiguration));
			_installerService = installerService;
			_applicationStateChecker = applicationStateChecker ?? throw new ArgumentNullException(nameof(applicationStateChecker));
			_internetConnectionChecker = internetConnectionChecker ?? throw new ArgumentNullException(nameof(internetConnectionChecker));
			_launcherInSystemRegistrator = launcherInSystemRegistrator ?? throw new ArgumentNullException(nameof(launcherInSystemRegistrator));
			_launcherIdGenerator = launcherIdGenerator ?? throw new ArgumentNullException(nameof(launcherIdGenerator));
		}

		public void ApplicationStarted(Window mainShell)
		{
			// In silent mode OnInitialized does not show the shell, so it is assigned as main
			// window here without being shown.
			if (_installerConfiguration.IsSilentMode)
			{
				Application.Current.MainWindow = mainShell;
			}
			// A new id is generated on every start; whether it replaces a stored one is left to
			// SetLauncherIdIfNotExist.
			var launcherId = _launcherIdGenerator.GenegateNewId();
			_launcherInSystemRegistrator.SetLauncherIdIfNotExist("4game2.0", launcherId);

			_trackingMapper.Start();
			_applicationStateChecker.Start();
			// The returned task is not awaited, so startup goes on while the check runs; the
			// install start below is likewise not awaited.
			_internetConnectionChecker.CheckConnectionAsync();

			if (_installerConfiguration.IsSilentMode)
			{
				_installerService.StartAsync(true, null);
			}
		}
	}
}
