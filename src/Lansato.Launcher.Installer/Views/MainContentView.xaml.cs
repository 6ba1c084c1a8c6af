/*
 * A content view that, when Unity injects its MainViewModel, makes it the DataContext and starts
 * the model's LoadCommand by subscribing to it.
 */
using System;
using System.Windows.Controls;
using Lansato.Launcher.Installer.ViewModels;
using Unity;

namespace Lansato.Launcher.Installer.Views
{
	public partial class MainContentView
	{
		public MainContentView()
		{
			InitializeComponent();
		}

		[Dependency]
		public MainViewModel ViewModel
		{
			get
			{
				return DataContext as MainViewModel;
			}
			set
			{
				DataContext = value;
				value.LoadCommand.Execute().Subscribe();
			}
		}
	}
}
