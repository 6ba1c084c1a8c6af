using System.Windows;
using Lansato.Launcher.Installer.Framework.Interfaces;
using Lansato.Launcher.Installer.ViewModels;

namespace Lansato.Launcher.Installer.Views
{
	public partial class DialogWindow : IWindowPresenter
	{
		public DialogWindow()
		{
			InitializeComponent();
		}
		public DialogWindow(DialogViewModel viewModel)
			: this()
		{
			DataContext = viewModel;
		}

		private void OkClick(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult also closes a window opened with ShowDialog; Close covers the
			// case where it was shown modelessly.
			DialogResult = true;
			Close();
		}
	}
}
