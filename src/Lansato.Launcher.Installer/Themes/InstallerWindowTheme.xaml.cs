/*
 * Click and mouse handlers for the custom window chrome defined in this resource dictionary's
 * XAML. Each handler finds its window as the TemplatedParent of the element that raised the event.
 * The handlers therefore work only on elements placed directly in a Window's control template;
 * anywhere else the cast throws.
 */
using System.Windows;
using System.Windows.Input;
using Lansato.Launcher.UI.Extensions;

namespace Lansato.Launcher.Installer.Themes
{
    public partial class InstallerWindowTheme: ResourceDictionary
    {
        public InstallerWindowTheme()
        {
            InitializeComponent();
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            var window = (Window)((FrameworkElement)sender).TemplatedParent;
            window.Close();
        }

        private void MaximizeRestoreClick(object sender, RoutedEventArgs e)
        {
            var window = (Window)((FrameworkElement)sender).TemplatedParent;
            // Any state other than Normal, including Minimized, goes back to Normal.
            if (window.WindowState == WindowState.Normal)
            {
                window.WindowState = WindowState.Maximized;
            }
            else
            {
                window.WindowState = WindowState.Normal;
            }
        }

        private void MinimizeClick(object sender, RoutedEventArgs e)
        {
            var window = (Window)((FrameworkElement)sender).TemplatedParent;
            window.WindowState = WindowState.Minimized;
        }

        private void WindowLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled makes handlers further along the route skip it.
            e.Handled = true;
            var window = (Window)((FrameworkElement)sender).TemplatedParent;
            window.StartNativeDrag();
        }
    }
}
