/*
 * Contract for writing the launcher's per-user system registration and for reading back or adding
 * launcher values. The classes below carry the data going in and coming out.
 */
using System;

namespace Lansato.Launcher.Shared.Services.Interfaces
{
    public interface ILauncherInSystemRegistrator
    {
        void Register(LauncherRegistrationData data, bool createShortcut);
        void SetLauncherIdIfNotExist(string launcherKey, string launcherId);
        LauncherSoftwareInfo GetLauncherSoftwareInfo(string launcherKey);
    }

    public class LauncherRegistrationData
    {
        public string InstallationPath { get; set; }
        /// <summary>
        /// Only the day is stored, as yyyyMMdd text.
        /// </summary>
        public DateTime InstallationDate { get; set; }
        public string UninstallCommand { get; set; }
        public string IconPath { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public string IconTarget { get; set; }
        public string RunnerPath { get; set; }
        public string UrlSchemeName { get; set; }
        public string LastGamesInstallPath { get; set; }
        public string LauncherRegion { get; set; }
        public string CodeSignRegion { get; set; }
        public string Version { get; set; }
        /// <summary>
        /// Written in kilobytes as EstimatedSize, e.g. 5242880 bytes gives 5120.
        /// </summary>
        public long SizeBytes { get; set; }
    }

    /// <summary>
    /// Holds the folder read back from the launcher's key; it is null when nothing is stored.
    /// </summary>
    public class LauncherSoftwareInfo
    {
        public string LastGamesInstallDirectory { get; set; }
    }
}
