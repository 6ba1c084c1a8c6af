/*
 * Code-behind for a user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace Lansato.Launcher.Installer.Views
{
	public partial class LoadingView : UserControl
	{
		public LoadingView()
		{
			InitializeComponent();
		}
	}
}
