using System;
using System.Windows;

namespace Lansato.Launcher.UI.Extensions
{
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Runs the action on the application's dispatcher, inline when already on it.
        /// </summary>
        public static void Gui(this object source, Action action)
        {
            source.Gui<object>(() =>
            {
                action();
                return null;
            });
        }

        public static T Gui<T>(this object source, Func<T> func)
        {
            var dispatcher = Application.Current.Dispatcher;
            return dispatcher.CheckAccess() ? func() : dispatcher.Invoke(func);
        }
    }
}
