/*
 * Immutable payloads for the updater's two events: progress carries a download percentage, and
 * completion carries an error or a cancel flag.
 */
using System;

namespace Lansato.Launcher.Updater.Core.Services.Interfaces
{
    public class UpdateProgressInfo
    {
        /// <summary>
        /// Percent of the archive downloaded, 0 to 100.
        /// </summary>
        public double Progress { get; }

        /// <summary>
        /// LauncherBinaryUpdater passes 0 while the total size is unknown, and 100 once the
        /// download ends.
        /// </summary>
        public UpdateProgressInfo(double progress)
        {
            Progress = progress;
        }
    }

    public class UpdateProgressInfoEventArgs : EventArgs
    {
        public UpdateProgressInfo ProgressInfo { get; }

        public UpdateProgressInfoEventArgs(UpdateProgressInfo progressInfo)
        {
            ProgressInfo = progressInfo;
        }
    }

    public class UpdateError
    {
        public string Error { get; }

        public UpdateError(string error)
        {
            Error = error;
        }
    }

    public class UpdateCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Null when the update did not fail.
        /// </summary>
        public UpdateError Error { get; }

        public bool IsCancelled { get; }

        /// <summary>
        /// The updater sets at most one outcome: an error with IsCancelled false, a cancel with a
        /// null error, or neither for success.
        /// </summary>
        public UpdateCompletedEventArgs(UpdateError error, bool isCancelled)
        {
            Error = error;
            IsCancelled = isCancelled;
        }
    }
}
