/*
 * Code-behind for the error view; the constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Lansato.Launcher.Installer.Views
{
    /// <summary>
    /// Логика взаимодействия для SomethingGoWrongView.xaml
    /// </summary>
    public partial class SomethingGoWrongView : UserControl
    {
        public SomethingGoWrongView()
        {
            InitializeComponent();
        }
    }
}
