using System;
using System.Diagnostics;
using System.IO;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Shared.Services
{
    public class ExistingLauncherChecker : IExistingLauncherChecker
    {
        /// <summary>
        /// A running process whose main module is the given file, or null.
        /// </summary>
        public Process GetExistingLauncherProcessOrDefault(string launcherExePath)
        {
            foreach (var process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(launcherExePath)))
            {
                try
                {
                    if (string.Equals(process.MainModule?.FileName, launcherExePath, StringComparison.OrdinalIgnoreCase))
                        return process;
                }
                catch (Exception)
                {
                    // A process of another user or one that has just exited cannot be read; it is not ours.
                }
            }
            return null;
        }
    }
}
