/*
 * Event carrying one informational message; the constructor rejects null.
 */
using System;

namespace Lansato.Launcher.Installer.Events
{
    public class InstallInfoEvent
    {
        public string Info { get; }

        public InstallInfoEvent(string info)
        {
            Info = info ?? throw new ArgumentNullException(nameof(info));
        }
    }
}
