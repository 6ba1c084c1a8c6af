/*
 * UpdateAsync and CancelUpdate share two volatile fields, a cancel flag and the WebClient of the
 * running download, so a cancel from another thread can abort the download. Progress comes from
 * the WebClient during the download, then once at 100 before unpacking. ExtractRunner is
 * independent and only copies one file.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading.Tasks;
using Lansato.Launcher.Shared.Logging.Interfaces;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Updater.Core.Services.Interfaces;

namespace Lansato.Launcher.Updater.Core.Services
{
    /// <summary>
    /// Downloads the binaries archive of one launcher version into the temp update folder, unpacks it
    /// there and copies its files into the binaries folder. Each run ends with one UpdateCompleted.
    /// </summary>
    public class LauncherBinaryUpdater
    {
        private const string ArchiveFileName = "binaries.zip";

        private readonly ILauncherStructureProvider _launcherStructureProvider;
        private readonly NLog.ILogger _logger;
        private volatile bool _isCancelled;
        private volatile WebClient _webClient;

        public event EventHandler<UpdateProgressInfoEventArgs> UpdateProgressReceived;

        public event EventHandler<UpdateCompletedEventArgs> UpdateCompleted;

        public LauncherBinaryUpdater(ILauncherStructureProvider launcherStructureProvider, ILoggerFactory loggerFactory)
        {
            _launcherStructureProvider = launcherStructureProvider;
            _logger = loggerFactory.GetCurrentClassLogger<LauncherBinaryUpdater>();
        }

        /// <summary>
        /// Never throws: failures and cancellation are reported through UpdateCompleted.
        /// </summary>
        public async Task UpdateAsync(string binaryFolder, string sourceUrl)
        {
            // Reset per run, so a cancel made before UpdateAsync starts is dropped.
            _isCancelled = false;
            UpdateCompletedEventArgs result;
            try
            {
                var updateFolder = _launcherStructureProvider.GetLauncherTempUpdateFolderPath();
                var archivePath = Path.Combine(updateFolder, ArchiveFileName);
                var unpackFolder = Path.Combine(updateFolder, "binaries");
                Directory.CreateDirectory(updateFolder);
                // Example: "…/v2/" and "…/v2\" both give "…/v2/binaries.zip".
                var archiveUrl = sourceUrl.TrimEnd('/', '\\') + "/" + ArchiveFileName;
                _logger.Info("Downloading " + archiveUrl);
                using (var webClient = new WebClient())
                {
                    // Example: 5 MB of 20 MB gives 25; with no length from the server
                    // TotalBytesToReceive is -1 and 0 is reported.
                    webClient.DownloadProgressChanged += (_, e) => ReportProgress(e.TotalBytesToReceive > 0 ? 100.0 * e.BytesReceived / e.TotalBytesToReceive : 0);
                    // Until this point a cancel only sets the flag, which the check after the
                    // download catches.
                    _webClient = webClient;
                    // With ConfigureAwait(false) the rest, UpdateCompleted included, may run off
                    // the caller's context, so UI handlers must marshal.
                    await webClient.DownloadFileTaskAsync(new Uri(archiveUrl), archivePath).ConfigureAwait(false);
                }

                // A cancel that comes after the download still leaves the binaries folder untouched.
                if (_isCancelled)
                {
                    // Goes to the cancel catch, like a download aborted by CancelAsync.
                    throw new OperationCanceledException();
                }

                ReportProgress(100);
                if (Directory.Exists(unpackFolder))
                {
                    // Needed because ExtractToDirectory throws when a file it would write already
                    // exists.
                    Directory.Delete(unpackFolder, true);
                }

                ZipFile.ExtractToDirectory(archivePath, unpackFolder);
                foreach (var file in Directory.GetFiles(unpackFolder, "*", SearchOption.AllDirectories))
                {
                    // The +1 skips the separator: U\sub\a.dll under unpack folder U becomes
                    // binaryFolder\sub\a.dll.
                    var target = Path.Combine(binaryFolder, file.Substring(unpackFolder.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    // Files already in binaryFolder but not in the archive stay.
                    File.Copy(file, target, true);
                }

                result = new UpdateCompletedEventArgs(null, false);
            }
            catch (Exception) when (_isCancelled)
            {
                // Any failure while the flag is set lands here as a cancel; a cancel after the
                // check, with no failure, still ends as success.
                _logger.Info("Update cancelled.");
                result = new UpdateCompletedEventArgs(null, true);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Update failed.");
                result = new UpdateCompletedEventArgs(new UpdateError(ex.ToString()), false);
            }
            finally
            {
                _webClient = null;
            }

            // Raised after the try, so exceptions from handlers are not caught here.
            UpdateCompleted?.Invoke(this, result);
        }

        public void CancelUpdate()
        {
            _isCancelled = true;
            _webClient?.CancelAsync();
        }

        public void ExtractRunner(string runnerFromUpdatePath, string runnerPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(runnerPath));
            File.Copy(runnerFromUpdatePath, runnerPath, true);
        }

        private void ReportProgress(double progress)
        {
            UpdateProgressReceived?.Invoke(this, new UpdateProgressInfoEventArgs(new UpdateProgressInfo(progress)));
        }
    }
}
