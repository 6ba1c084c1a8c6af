using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Lansato.Launcher.UI.Controls.Overlay
{
    public static class OverlayHost
    {
        /// <summary>
        /// Shows the element in a borderless window over the main window, under a close button; the task ends
        /// when that window is closed.
        /// </summary>
        public static Task Show(FrameworkElement content)
        {
            var owner = Application.Current.MainWindow;
            var close = new Button { Content = "\u2715", Width = 32, HorizontalAlignment = HorizontalAlignment.Right };
            DockPanel.SetDock(close, Dock.Top);
            var panel = new DockPanel { Children = { close, content } };
            var window = new Window
            {
                Owner = owner,
                Content = panel,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Left = owner.Left,
                Top = owner.Top,
                Width = owner.ActualWidth,
                Height = owner.ActualHeight
            };
            var closed = new TaskCompletionSource<object>();
            close.Click += (s, e) => window.Close();
            // The element leaves the window before the window is destroyed, so it can be shown again.
            window.Closing += (s, e) => panel.Children.Clear();
            window.Closed += (s, e) => closed.SetResult(null);
            window.Show();
            return closed.Task;
        }
    }
}
