/*
 * Exercises LauncherInSystemRegistrator against the real current-user registry. Each test instance
 * uses a unique "test-" key with a GUID. Dispose deletes the three subtrees the tests touch under
 * that key: Uninstall, the Lansato software key and the URL-scheme class. This way runs neither
 * collide nor leave entries behind.
 */
using System;
using Lansato.Launcher.Shared.Services;
using Lansato.Launcher.Shared.Services.Interfaces;
using Microsoft.Win32;
using Xunit;

namespace Lansato.Launcher.Tests.Shared
{
    public sealed class LauncherInSystemRegistratorTests : IDisposable
    {
        private readonly string _key = "test-" + Guid.NewGuid();
        private readonly LauncherInSystemRegistrator _registrator = new LauncherInSystemRegistrator();

        public void Dispose()
        {
            // The false argument makes DeleteSubKeyTree skip an absent key instead of throwing,
            // since not every test creates all three.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + _key, false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Lansato\" + _key, false);
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\" + _key, false);
        }

        [Fact]
        public void RegisterWritesWhatGetLauncherSoftwareInfoReadsBack()
        {
            // Before Register the key is absent, yet the info is expected to come back as an
            // object with no last games directory.
            Assert.Null(_registrator.GetLauncherSoftwareInfo(_key).LastGamesInstallDirectory);

            _registrator.Register(new LauncherRegistrationData
            {
                Key = _key, Name = "Launcher", UrlSchemeName = _key, RunnerPath = "/opt/launcher/Runner.exe",
                InstallationDate = new DateTime(2024, 1, 2), SizeBytes = 5 * 1024 + 1, LastGamesInstallPath = "/opt/games",
            }, false);

            Assert.Equal("/opt/games", _registrator.GetLauncherSoftwareInfo(_key).LastGamesInstallDirectory);
            using var uninstall = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + _key);
            // The install date is expected as year, month and day digits with no separators.
            Assert.Equal("20240102", uninstall.GetValue("InstallDate"));
            // SizeBytes is 5*1024+1 = 5121 bytes, and EstimatedSize is expected as 5, that is,
            // whole kilobytes.
            Assert.Equal(5, uninstall.GetValue("EstimatedSize"));
            using var command = Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + _key + @"\shell\open\command");
            // The open command quotes the runner path and the %1 argument separately.
            Assert.Equal("\"/opt/launcher/Runner.exe\" \"%1\"", command.GetValue(""));
        }

        [Fact]
        public void SetLauncherIdIfNotExistKeepsAStoredId()
        {
            _registrator.SetLauncherIdIfNotExist(_key, "first");
            // The second call must not overwrite the id stored by the first.
            _registrator.SetLauncherIdIfNotExist(_key, "second");

            using var key = Registry.CurrentUser.OpenSubKey(@"Software\Lansato\" + _key);
            Assert.Equal("first", key.GetValue("LauncherId"));
        }
    }
}
