/*
 * A ModernWindow that opens centered on screen and adds three dependency properties for the
 * installer layout: an info-side element, and two flags that default to false. It can resize its
 * own width in three ways: to fit its content, to the info element's rendered width, or to the
 * window's MaxWidth. All three go through AnimateWindowWidth, which sets Width directly.
 */
using System.Windows;
using Lansato.Launcher.UI.Controls;

namespace Lansato.Launcher.Installer.Controls
{
    public class InstallerWindow : ModernWindow
    {
        public FrameworkElement InfoContent
        {
            get => (FrameworkElement)GetValue(InfoContentProperty);
            set => SetValue(InfoContentProperty, value);
        }

        public bool ExpandTitle
        {
            get => (bool)GetValue(ExpandTitleProperty);
            set => SetValue(ExpandTitleProperty, value);
        }

        public bool HideMainContent
        {
            get => (bool)GetValue(HideMainContentProperty);
            set => SetValue(HideMainContentProperty, value);
        }

        public static readonly DependencyProperty InfoContentProperty = DependencyProperty.Register(nameof(InfoContent), typeof(FrameworkElement), typeof(InstallerWindow), new PropertyMetadata(null));
        public static readonly DependencyProperty ExpandTitleProperty = DependencyProperty.Register(nameof(ExpandTitle), typeof(bool), typeof(InstallerWindow), new PropertyMetadata(false));
        public static readonly DependencyProperty HideMainContentProperty = DependencyProperty.Register(nameof(HideMainContent), typeof(bool), typeof(InstallerWindow), new PropertyMetadata(false));

        public InstallerWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        public void UpdateWindowSize()
        {
            AnimateWindowWidth(this);
        }

        public void CollapseWindowToInfoContent()
        {
            // Uses the element's current ActualWidth, so InfoContent must be set and already laid
            // out; a null InfoContent throws here.
            AnimateWindowWidth(this, InfoContent.ActualWidth);
        }

        public void RestoreWindowSize()
        {
            AnimateWindowWidth(this, base.MaxWidth);
        }

        /// <summary>
        /// With no destWidth, turns on width-to-content sizing, reads the fitted ActualWidth, then
        /// turns it off again; with a destWidth, uses that value as is. SizeToContent always ends
        /// as Manual, so content sizing does not override the Width set last.
        /// </summary>
        private void AnimateWindowWidth(Window window, double? destWidth = null)
        {
            double newWidth;
            if (destWidth == null)
            {
                window.SizeToContent = SizeToContent.Width;
                newWidth = window.ActualWidth;
                window.SizeToContent = SizeToContent.Manual;
            }
            else
            {
                newWidth = destWidth.Value;
                window.SizeToContent = SizeToContent.Manual;
            }

            window.Width = newWidth;
        }
    }
}
