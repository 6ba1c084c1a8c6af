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
		}

		public LicenseViewModel ViewModel
		{
			get => (LicenseViewModel)DataContext;
			set => DataContext = value;
		}
	}
}
