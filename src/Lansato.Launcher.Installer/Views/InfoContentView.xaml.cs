/*
 * A user control whose DataContext is the MainViewModel that Unity injects into ViewModel when the
 * container resolves the view.
 */
using System.Windows.Controls;
using Lansato.Launcher.Installer.ViewModels;
using Unity;

namespace Lansato.Launcher.Installer.Views
{
	public partial class InfoContentView : UserControl
	{
		public InfoContentView()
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
			}
		}
	}
}
