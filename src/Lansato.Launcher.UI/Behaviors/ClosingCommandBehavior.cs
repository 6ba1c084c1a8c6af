/*
 * Hooking happens when the attached value changes on a Window; each Closing then reads the current
 * command, so replacing it needs no rehooking.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Lansato.Launcher.UI.Behaviors
{
    /// <summary>
    /// On a window's Closing, runs the attached command with the window and the CancelEventArgs, so the command
    /// can cancel the close.
    /// </summary>
    public static class ClosingCommandBehavior
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(ClosingCommandBehavior), new PropertyMetadata(null, OnCommandChanged));

        public static ICommand GetCommand(DependencyObject obj) => (ICommand)obj.GetValue(CommandProperty);

        public static void SetCommand(DependencyObject obj, ICommand value) => obj.SetValue(CommandProperty, value);

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Window window)
            {
                // Unhooking first keeps a single handler when the value changes again; a null
                // command still leaves the handler, which then does nothing.
                window.Closing -= OnClosing;
                window.Closing += OnClosing;
            }
        }

        private static void OnClosing(object sender, CancelEventArgs e)
        {
            var command = GetCommand((Window)sender);
            var parameter = new SenderEventArgsCommandParameter(sender, e);
            // A command that is null or refuses CanExecute leaves the close to proceed unless
            // another handler cancels it.
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
