using System;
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
			// Setting DialogResult also closes a window opened with ShowDialog; a window shown
			// modelessly has no result to set, refuses it, and is closed by Close.
			try
			{
				DialogResult = true;
			}
			catch (InvalidOperationException) { }
			Close();
		}
	}
}
