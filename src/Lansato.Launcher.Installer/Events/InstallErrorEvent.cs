/*
 * Event carrying an error text, which must not be null, and optional extra information that stays
 * settable after construction.
 */
using System;

namespace Lansato.Launcher.Installer.Events
{
    public class InstallErrorEvent
    {
        public string Error { get; }
        public string ExtraInfo { get; set; }

        public InstallErrorEvent(string error, string info)
        {
            Error = error ?? throw new ArgumentNullException(nameof(error));
            ExtraInfo = info;
        }
    }
}
