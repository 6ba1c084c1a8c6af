/*
 * Runs the real installer service against launcher files served by a TestSite, or against a
 * StallingServer that never finishes a download, with the process's current folder moved to a temp
 * folder. Every installer event on the MessageBus is recorded from construction on; tests wait for
 * the event they expect and then check the others, the files written and the registry. Dispose
 * undoes everything: listeners, current folder, temp folder, site and the registry keys of each
 * completed install.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lansato.Launcher.Installer.Events;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Infrastructure.Internet.Interfaces;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Tests.Hosting;
using Microsoft.Win32;
using Prism.Unity;
using ReactiveUI;
using Xunit;

namespace Lansato.Launcher.Tests.Installer
{
    /// <summary>
    /// Installs into the launcher's folder under "Lansato" in a temp current folder (Program Files is "" under Mono).
    /// </summary>
    public sealed class InstallerServiceTests : IDisposable
    {
        /// <summary>
        /// One version, 1.0.0, for the versions list the service downloads.
        /// </summary>
        private const string Versions = "{\"versions\":[{\"version\":\"1.0.0\"}]}";
        /// <summary>
        /// A size of 4 is expected to come out as 4096 bytes registered and an EstimatedSize of 4,
        /// so it is read as kilobytes.
        /// </summary>
        private const string VersionInfo = "{\"version\":\"1.0.0\",\"size\":4}";
        /// <summary>
        /// Saved because the constructor changes the process-wide current folder, which Dispose
        /// must restore.
        /// </summary>
        private readonly string _directory = Environment.CurrentDirectory;
        private readonly string _folder = TestSite.NewTempFolder();
        private readonly TestSite _site = new TestSite();
        private readonly List<object> _events = new List<object>();
        /// <summary>
        /// Subscribed in the constructor, so no event of a test is missed, and disposed first in
        /// Dispose.
        /// </summary>
        private readonly List<IDisposable> _listeners;
        /// <summary>
        /// Kept from NewService so a test can resolve other services of the same container.
        /// </summary>
        private UnityContainerExtension _container;

        public InstallerServiceTests()
        {
            Environment.CurrentDirectory = _folder;
            _listeners = new List<IDisposable> { Listen<InstallationStartedEvent>(), Listen<ProgressEvent>(), Listen<InstallErrorEvent>(),
                Listen<InstallationCompletedEvent>(), Listen<InstallationCanceledEvent>() };
        }

        public void Dispose()
        {
            _listeners.ForEach(l => l.Dispose());
            Environment.CurrentDirectory = _directory;
            Directory.Delete(_folder, true);
            _site.Dispose();
            // Only a completed installation has registered the launcher.
            foreach (var data in Events<InstallationCompletedEvent>().Select(e => e.LauncherRegistrationData))
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + data.Key, false);
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Lansato\" + data.Key, false);
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\" + data.UrlSchemeName, false);
            }
        }

        /// <summary>
        /// Events may arrive on other threads, so the list is only touched under its lock.
        /// </summary>
        private IDisposable Listen<T>() => MessageBus.Current.Listen<T>().Subscribe(e =>
        {
            lock (_events)
            {
                _events.Add(e);
            }
        });

        private List<T> Events<T>()
        {
            lock (_events)
            {
                return _events.OfType<T>().ToList();
            }
        }

        private T WaitFor<T>()
        {
            // Polls for up to 20 seconds and returns the first event of that type.
            Assert.True(SpinWait.SpinUntil(() => Events<T>().Any(), TimeSpan.FromSeconds(20)), typeof(T).Name + " not sent");
            return Events<T>()[0];
        }

        private IInstallerService NewService(string hostingRoot)
        {
            // The hosting root argument sends the service to the test's server instead of the
            // embedded address.
            _container = InstallerContainer.Build("launcherHostingRoot", hostingRoot);
            // Already connected, so the service never waits for a connection.
            _container.RegisterInstance<IInternetConnectionChecker>(new TestConnection { IsConnected = true });
            return _container.Resolve<IInstallerService>();
        }

        private static async Task Bounded(Task task)
        {
            // Fails if 20 seconds pass first; awaiting the finished task then rethrows any
            // exception from it.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(20))));
            await task;
        }

        [Fact]
        public async Task InstallExtractsTheRunnerRegistersTheLauncherAndCompletes()
        {
            var gameFolder = Path.Combine(_folder, "Games", "Tanks Online");
            await Bounded(NewService(_site.Url + "launcher/{region}").StartAsync(false, gameFolder));

            var completed = WaitFor<InstallationCompletedEvent>();
            var data = completed.LauncherRegistrationData;
            Assert.Single(Events<InstallationStartedEvent>());
            // At least one progress event without a value is expected.
            Assert.Contains(Events<ProgressEvent>(), e => e.Progress == null);
            Assert.Empty(Events<InstallErrorEvent>());
            Assert.Equal(("1.0.0", 4096L, gameFolder, true), (data.Version, data.SizeBytes, completed.GameInstallationFolder, completed.LaunchAfterInstall));
            // The launcher is installed in a folder directly under "Lansato" in the temp current
            // folder.
            Assert.Equal(Path.Combine(_folder, "Lansato"), Path.GetDirectoryName(Path.GetFullPath(data.InstallationPath)));
            // "MZ" is the header of a Windows executable, so the runner was really extracted.
            Assert.StartsWith("MZ", File.ReadAllText(Path.Combine(data.InstallationPath, "Runner.exe")));
            // The last games folder recorded is the parent of the game folder passed in.
            Assert.Equal(Path.Combine(_folder, "Games"), _container.Resolve<ILauncherInSystemRegistrator>().GetLauncherSoftwareInfo(data.Key).LastGamesInstallDirectory);
            using var uninstall = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + data.Key);
            Assert.Equal(("1.0.0", 4), (uninstall.GetValue("DisplayVersion"), uninstall.GetValue("EstimatedSize")));
        }

        /// <summary>
        /// Rows: no versions file fails at fetching version info; an empty versions list fails as a
        /// bad format; valid files with no archive fail during the download.
        /// </summary>
        [Theory]
        [InlineData(null, "Install.Error.GetVersionInfo")]
        [InlineData("{\"versions\":[]}", "Install.Error.BadVersionFormat")]
        [InlineData(Versions, "Install.Error.Progress")]
        public async Task AFailedStepSendsItsErrorAndNoCompletion(string versions, string error)
        {
            // The test's hosting root holds the given versions file and the version info, but no archive.
            if (versions != null)
            {
                Directory.CreateDirectory(Path.Combine(_site.Folder, "test", "1.0.0"));
                File.WriteAllText(Path.Combine(_site.Folder, "test", "versions_live.json"), versions);
                File.WriteAllText(Path.Combine(_site.Folder, "test", "1.0.0", "version_info.json"), VersionInfo);
            }

            // "test" holds no "{region}", so the files are looked up directly under that folder.
            await Bounded(NewService(_site.Url + "test").StartAsync(false, null));

            Assert.Equal(error, WaitFor<InstallErrorEvent>().Error);
            Assert.Empty(Events<InstallationCompletedEvent>());
        }

        [Fact]
        public async Task StopDuringTheDownloadEndsInCancellation()
        {
            // The archive sends 1 KB of 1 MB and then nothing, so only the stop can end the download.
            using var server = new StallingServer("HTTP/1.1 200 OK\r\nContent-Length: 1048576\r\n\r\n" + new string('x', 1024),
                new Dictionary<string, string> { ["/versions_live.json"] = Versions, ["/1.0.0/version_info.json"] = VersionInfo });
            var service = NewService(server.Url);
            // Take(1) stops the installation on its first progress event, once, while the download
            // is hanging.
            using var stop = MessageBus.Current.Listen<ProgressEvent>().Take(1).Subscribe(_ => service.Stop());

            await Bounded(service.StartAsync(false, null));

            WaitFor<InstallationCanceledEvent>();
            Assert.Empty(Events<InstallationCompletedEvent>());
            Assert.Empty(Events<InstallErrorEvent>());
            // A cancelled installation leaves no extracted runner anywhere in the temp folder.
            Assert.Empty(Directory.GetFiles(_folder, "Runner.exe", SearchOption.AllDirectories));
        }
    }
}
