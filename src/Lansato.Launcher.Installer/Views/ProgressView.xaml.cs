using System.Windows.Controls;

namespace Lansato.Launcher.Installer.Views
{
    /// <summary>
    /// Логика взаимодействия для ProgressView.xaml
    /// </summary>
    public partial class ProgressView : UserControl
    {
        /// <summary>
        /// Code-behind for the progress screen; it only loads the XAML markup.
        /// </summary>
        public ProgressView()
        {
            InitializeComponent();
        }
    }
}
