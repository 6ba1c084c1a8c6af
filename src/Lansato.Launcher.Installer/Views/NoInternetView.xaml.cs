using System.Windows.Controls;

namespace Lansato.Launcher.Installer.Views
{
    /// <summary>
    /// Логика взаимодействия для NoInternetView.xaml
    /// </summary>
    public partial class NoInternetView : UserControl
    {
        /// <summary>
        /// Code-behind for the no-internet screen; all content and bindings live in the XAML.
        /// </summary>
        public NoInternetView()
        {
            InitializeComponent();
        }
    }
}
