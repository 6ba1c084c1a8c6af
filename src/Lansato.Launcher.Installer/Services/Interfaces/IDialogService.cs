/*
 * Shows a message or a dialog with a title and text, returns a bool, and lets callers adjust the
 * window through an optional IWindowPresenter callback.
 */
using System;
using Lansato.Launcher.Installer.Framework.Interfaces;

namespace Lansato.Launcher.Installer.Services.Interfaces
{
    public interface IDialogService
    {
        bool ShowMessage(string title, string message, Action<IWindowPresenter> configure = null);
        bool ShowDialog(string title, string message, Action<IWindowPresenter> configure = null);
    }
}
