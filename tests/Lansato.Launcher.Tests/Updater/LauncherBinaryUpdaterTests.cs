/*
 * Tests LauncherBinaryUpdater against a local TestSite and a stalling server, with a
 * LauncherStructureProvider rooted in a fresh temp folder. The constructor subscribes recorders
 * for progress values and completion events. Update starts an update into the binary folder, waits
 * up to 20 seconds and expects exactly one completion. Dispose stops the site and deletes the
 * whole temp tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Lansato.Launcher.Shared.Services;
using Lansato.Launcher.Tests.Hosting;
using Lansato.Launcher.Updater.Core.Services;
using Lansato.Launcher.Updater.Core.Services.Interfaces;
using Xunit;

namespace Lansato.Launcher.Tests.Updater
{
    public sealed class LauncherBinaryUpdaterTests : IDisposable
    {
        private readonly TestSite _site = new TestSite();
        /// <summary>
        /// Each test instance gets its own base directory, so binary and temp-update folders never
        /// overlap across tests.
        /// </summary>
        private readonly LauncherStructureProvider _structure = new LauncherStructureProvider { BaseDirectory = TestSite.NewTempFolder() };
        private readonly LauncherBinaryUpdater _updater;
        private readonly List<double> _progress = new List<double>();
        private readonly List<UpdateCompletedEventArgs> _completed = new List<UpdateCompletedEventArgs>();

        public LauncherBinaryUpdaterTests()
        {
            _updater = new LauncherBinaryUpdater(_structure, new NullLoggerFactory());
            _updater.UpdateProgressReceived += (_, e) => _progress.Add(e.ProgressInfo.Progress);
            _updater.UpdateCompleted += (_, e) => _completed.Add(e);
        }

        private UpdateCompletedEventArgs Update(string sourceUrl)
        {
            // The 20-second wait bounds a hung update, and Assert.Single then requires exactly one
            // UpdateCompleted raise.
            Assert.True(_updater.UpdateAsync(_structure.GetBinaryFolderPath(), sourceUrl).Wait(TimeSpan.FromSeconds(20)));
            return Assert.Single(_completed);
        }

        [Fact]
        public void UpdatePutsTheArchivedBinariesIntoTheBinaryFolder()
        {
            var runner = Path.Combine(_structure.GetBinaryFolderPath(), _structure.GetRunnerFromUpdateExeFileName());
            Directory.CreateDirectory(_structure.GetBinaryFolderPath());
            File.WriteAllText(runner, "old");

            var result = Update(_site.Url + "launcher/ru/1.0.0/");

            Assert.Null(result.Error);
            Assert.False(result.IsCancelled);
            Assert.Contains(100.0, _progress);
            // "MZ" begins a Windows executable, so the "old" text must have been replaced by the
            // archived runner.
            Assert.StartsWith("MZ", File.ReadAllText(runner));
            // The downloaded archive is expected to stay in the temp update folder.
            Assert.True(File.Exists(Path.Combine(_structure.GetLauncherTempUpdateFolderPath(), "binaries.zip")));
        }

        [Fact]
        public void MissingArchiveCompletesWithAnError()
        {
            var result = Update(_site.Url + "launcher/ru/9.9.9");

            // The absent version gives a 404 reported as an error rather than a cancellation, and
            // the binary folder is never created.
            Assert.Contains("404", result.Error.Error);
            Assert.False(result.IsCancelled);
            Assert.False(Directory.Exists(_structure.GetBinaryFolderPath()));
        }

        [Fact]
        public void CancelledDownloadCompletesAsCancelled()
        {
            // The server sends 1 KB of a 1 MB archive and then nothing, so only the cancel can end the download.
            using var server = new StallingServer("HTTP/1.1 200 OK\r\nContent-Length: 1048576\r\n\r\n" + new string('x', 1024));
            // This handler runs after the recording one from the constructor and requests a cancel
            // on every progress report.
            _updater.UpdateProgressReceived += (_, e) => _updater.CancelUpdate();

            var result = Update(server.Url);

            Assert.True(result.IsCancelled);
            Assert.Null(result.Error);
            // A cancelled update is expected to leave no binary folder behind.
            Assert.False(Directory.Exists(_structure.GetBinaryFolderPath()));
        }

        [Fact]
        public void ExtractRunnerCopiesTheRunnerOverAnyOldOne()
        {
            var source = Path.Combine(_structure.BaseDirectory, "new.exe");
            // The parent folders a and b do not exist yet, so ExtractRunner is expected to create
            // them.
            var runner = Path.Combine(_structure.BaseDirectory, "a", "b", "Runner.exe");
            File.WriteAllText(source, "one");
            _updater.ExtractRunner(source, runner);
            File.WriteAllText(source, "two");
            // The second call finds the earlier runner in place and must replace it, giving "two".
            _updater.ExtractRunner(source, runner);

            Assert.Equal("two", File.ReadAllText(runner));
        }

        public void Dispose()
        {
            _site.Dispose();
            // A recursive delete removes everything the updater wrote under the base directory.
            Directory.Delete(_structure.BaseDirectory, true);
        }
    }
}
