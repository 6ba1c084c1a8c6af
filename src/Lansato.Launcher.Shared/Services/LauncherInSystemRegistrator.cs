/*
 * Writes and reads launcher data under HKEY_CURRENT_USER through Microsoft.Win32.Registry.
 * Register fills three keys, each named from the data, and optionally writes a desktop .url file.
 * The other two methods work on the same launcher key that Register writes. CreateSubKey opens an
 * existing key or creates a new one, so repeated calls update values in place.
 */
using System;
using System.IO;
using Lansato.Launcher.Shared.Services.Interfaces;
using Microsoft.Win32;

namespace Lansato.Launcher.Shared.Services
{
    /// <summary>
    /// Registers the launcher for the current user: the uninstall entry, the launcher's own key under
    /// Software\Lansato, the URL protocol and, if asked, a desktop shortcut. Null values are not written.
    /// </summary>
    public class LauncherInSystemRegistrator : ILauncherInSystemRegistrator
    {
        /// <summary>
        /// The trailing backslash lets a key name appended directly form the subkey path.
        /// </summary>
        private const string UninstallKeyPath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string LauncherKeyPath = @"Software\Lansato\";
        private const string LastGamesInstallPathValue = "LastGamesInstallPath";
        private const string LauncherIdValue = "LauncherId";

        public void Register(LauncherRegistrationData data, bool createShortcut)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(UninstallKeyPath + data.Key))
            {
                // A value that is null is skipped, so an older value written by an earlier call
                // stays in place.
                SetValues(key, ("DisplayName", data.Name), ("DisplayVersion", data.Version),
                    ("InstallLocation", data.InstallationPath), ("InstallDate", data.InstallationDate.ToString("yyyyMMdd")),
                    ("UninstallString", data.UninstallCommand), ("DisplayIcon", data.IconPath),
                    ("EstimatedSize", (int)(data.SizeBytes / 1024)));
            }

            using (var key = Registry.CurrentUser.CreateSubKey(LauncherKeyPath + data.Key))
            {
                SetValues(key, ("RunnerPath", data.RunnerPath), ("Region", data.LauncherRegion),
                    ("CodeSignRegion", data.CodeSignRegion), (LastGamesInstallPathValue, data.LastGamesInstallPath));
            }

            // A key under Software\Classes with an empty "URL Protocol" value registers the scheme
            // for the current user; the command below handles opened links.
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + data.UrlSchemeName))
            using (var command = key.CreateSubKey(@"shell\open\command"))
            {
                key.SetValue("", "URL:" + data.UrlSchemeName);
                key.SetValue("URL Protocol", "");
                // The runner path is quoted for paths with spaces, and the whole URL reaches the
                // runner as one argument through "%1".
                command.SetValue("", $"\"{data.RunnerPath}\" \"%1\"");
            }

            if (createShortcut)
            {
                var desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                File.WriteAllText(Path.Combine(desktop, data.Name + ".url"),
                    $"[InternetShortcut]\r\nURL={new Uri(data.IconTarget).AbsoluteUri}\r\nIconFile={data.IconPath}\r\nIconIndex=0\r\n");
            }
        }

        public void SetLauncherIdIfNotExist(string launcherKey, string launcherId)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(LauncherKeyPath + launcherKey))
            {
                // An existing non-empty id is kept, so the first id written stays stable. A
                // missing, empty or non-string value is replaced.
                if (string.IsNullOrEmpty(key.GetValue(LauncherIdValue) as string))
                    key.SetValue(LauncherIdValue, launcherId);
            }
        }

        /// <summary>
        /// An info with a null folder when the launcher's key is absent.
        /// </summary>
        public LauncherSoftwareInfo GetLauncherSoftwareInfo(string launcherKey)
        {
            // OpenSubKey opens the key read-only and returns null when the key is absent, which
            // the ?. turns into a null folder.
            using (var key = Registry.CurrentUser.OpenSubKey(LauncherKeyPath + launcherKey))
                return new LauncherSoftwareInfo { LastGamesInstallDirectory = key?.GetValue(LastGamesInstallPathValue) as string };
        }

        /// <summary>
        /// Each tuple pairs a value name with its data. SetValue picks the registry type from the
        /// runtime type, so a string becomes REG_SZ and an int becomes a DWORD.
        /// </summary>
        private static void SetValues(RegistryKey key, params (string Name, object Value)[] values)
        {
            foreach (var (name, value) in values)
            {
                if (value != null)
                    key.SetValue(name, value);
            }
        }
    }
}
