using System.Windows;

namespace Lansato.Launcher.UI.Extensions
{
    public static class WindowExtensions
    {
        /// <summary>
        /// Drags the window while the left mouse button is held; call it from a button-down handler.
        /// </summary>
        public static void StartNativeDrag(this Window window)
        {
            window.DragMove();
        }
    }
}
