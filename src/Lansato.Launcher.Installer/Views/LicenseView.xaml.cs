using System;
using System.Windows.Controls;
using Lansato.Launcher.Installer.Helpers;
using Lansato.Launcher.Installer.ViewModels;

namespace Lansato.Launcher.Installer.Views
{
	public partial class LicenseView
	{
		private readonly WebBrowserHostUIHandler _wbHandler;
		public LicenseView()
		{
			InitializeComponent();
			// A fresh view model per view, so each cached view keeps its own Url.
			ViewModel = new LicenseViewModel();
			//Custom Handler to prevent script/alert in webbrowser control
			_wbHandler = new WebBrowserHostUIHandler(wb)
			{
				IsWebBrowserContextMenuEnabled = false,
				ScriptErrorsSuppressed = true
			};
			// Navigates when first shown (the Url is set after construction), and again if shown before it loaded.
			Loaded += (s, e) =>
			{
				if (!ViewModel.IsLoadCompleted)
					wb.Navigate(ViewModel.Url);
			};
			// ReactiveUI commands are cold: the command runs only once subscribed.
			wb.LoadCompleted += (s, e) => ViewModel.LoadCompletedCommand.Execute().Subscribe();
		}

		public LicenseViewModel ViewModel
		{
			get => (LicenseViewModel)DataContext;
			set => DataContext = value;
		}
	}
}
