/*
 * Window abstraction exposing a dispatcher, a close event, a dialog result and Close, passed to
 * IDialogService configure callbacks.
 */
using System;
using System.Windows.Threading;

namespace Lansato.Launcher.Installer.Framework.Interfaces
{
    public interface IWindowPresenter
    {
        Dispatcher Dispatcher { get; }
        event EventHandler Closed;
        bool? DialogResult { get; set; }

        void Close();
    }
}
