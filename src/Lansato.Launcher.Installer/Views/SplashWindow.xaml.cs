using System.Windows;

namespace Lansato.Launcher.Installer.Views
{
    /// <summary>
    /// Shown on its own thread while the shell is built.
    /// </summary>
    public partial class SplashWindow : Window
    {
        public SplashWindow()
        {
            InitializeComponent();
        }
    }
}
