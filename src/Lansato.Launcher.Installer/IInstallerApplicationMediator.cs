/*
 * Declares the startup hook that receives the shell window, plus the two region name constants for
 * info and main content.
 */
using System.Windows;

namespace Lansato.Launcher.Installer
{
    public interface IInstallerApplicationMediator
    {
        void ApplicationStarted(Window shell);
    }

    public static class RegionNames
    {
        public const string InfoContent = "infocontent";
        public const string MainContent = "maincontent";
    }
}
