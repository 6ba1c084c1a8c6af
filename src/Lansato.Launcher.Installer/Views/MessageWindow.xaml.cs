/*
 * A message window presented through IWindowPresenter; the view-model constructor runs the default
 * one first, so the XAML is loaded before DataContext is set.
 */
using System.Windows;
using Lansato.Launcher.Installer.Framework.Interfaces;
using Lansato.Launcher.Installer.ViewModels;

namespace Lansato.Launcher.Installer.Views
{
	/// <summary>
	/// Interaction logic for MessageWindow.xaml
	/// </summary>
	public partial class MessageWindow : IWindowPresenter
	{
		public MessageWindow()
		{
			InitializeComponent();
		}

		public MessageWindow(MessageWindowViewModel viewModel)
			: this()
		{
			DataContext = viewModel;
		}
	}
}
