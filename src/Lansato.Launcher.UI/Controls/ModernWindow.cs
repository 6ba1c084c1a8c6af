using System.Windows;

namespace Lansato.Launcher.UI.Controls
{
    /// <summary>
    /// Base of the application's windows; its look comes from the application's styles.
    /// </summary>
    public class ModernWindow : Window
    {
    }
}
