/*
 * Shows modal windows owned by the application's main window. Both methods wrap the title and
 * message in a new view model and let the caller adjust the window through the optional configure
 * callback. They then block in ShowDialog and report whether the window closed with a true result.
 */
using System;
using System.Windows;
using Lansato.Launcher.Installer.Framework.Interfaces;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Installer.ViewModels;
using Lansato.Launcher.Installer.Views;

namespace Lansato.Launcher.Installer.Services
{
    public class DialogService : IDialogService
    {
        public bool ShowDialog(string title, string message, Action<IWindowPresenter> configure = default)
        {
            var window = new DialogWindow(
                            new DialogViewModel
                            {
                                Title = title,
                                Message = message
                            })
            {
                Owner = Application.Current.MainWindow
            };

            // The callback runs before ShowDialog, so any presenter settings it makes are in place
            // when the window opens; a null callback is skipped.
            configure?.Invoke(window);
            // ShowDialog returns null when no DialogResult was set, and that counts as false here.
            return window.ShowDialog() ?? false;
        }

        public bool ShowMessage(string title, string message,
      Action<IWindowPresenter> configure = default)
        {
            var window = new MessageWindow(
                            new MessageWindowViewModel
                            {
                                Title = title,
                                Message = message
                            })
            {
                Owner = Application.Current.MainWindow
            };

            configure?.Invoke(window);
            return window.ShowDialog() ?? false;
        }
    }
}
