/*
 * Exposes installation progress to the UI by projecting progress, info and error events from the
 * ReactiveUI message bus into read-only properties. Each property updates on the dispatcher
 * thread, and only when its value changes.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Lansato.Launcher.Shared.Localization.Helpers;
using Lansato.Launcher.Installer.Events;
using ReactiveUI;

namespace Lansato.Launcher.Installer.ViewModels
{
    public class ProgressViewModel : ReactiveObject,IStateViewModel
    {
        #region Private Properties

        private readonly ObservableAsPropertyHelper<int> _progress;
        private readonly ObservableAsPropertyHelper<string> _info;
        private readonly ObservableAsPropertyHelper<string> _error;
        private readonly ObservableAsPropertyHelper<bool> _isIndeterminate;
        private readonly ObservableAsPropertyHelper<bool> _showProgress;

        #endregion


        #region Public Properties

        public int Progress => _progress.Value;
        public string Info => _info.Value;
        public string Error => _error.Value;
        public bool IsIndeterminate => _isIndeterminate.Value;
        public bool ShowProgress => _showProgress.Value;
        public string Title => null;

        #endregion

        #region Constructors

        public ProgressViewModel()
        {
            // An event without a Progress value switches to indeterminate mode. The bar starts
            // indeterminate and stays so until an event carries a value.
            _isIndeterminate = MessageBus.Current
               .Listen<ProgressEvent>()
               .Select(v => !v.Progress.HasValue)
               .DistinctUntilChanged()
               .ObserveOnDispatcher()
               .ToProperty(this, v => v.IsIndeterminate, initialValue: true);

            // Events without a value are skipped. Progress therefore keeps the last reported
            // number while the bar is indeterminate, and stays at the default 0 until the first
            // value arrives.
            _progress = MessageBus.Current
                .Listen<ProgressEvent>()
                .Where(v => v.Progress.HasValue)
                .Select(v => v.Progress.Value)
                .DistinctUntilChanged()
                .ObserveOnDispatcher()
                .ToProperty(this, v => v.Progress);

            _info = MessageBus.Current
             .Listen<InstallInfoEvent>()
             .Select(v => v.Info)
             .DistinctUntilChanged()
             .ObserveOnDispatcher()
             .ToProperty(this, v => v.Info);

            // Error events carry a localization key, which is translated here before display.
            _error = MessageBus.Current
            .Listen<InstallErrorEvent>()
            .Select(v => Localize.It(v.Error))
            .DistinctUntilChanged()
            .ObserveOnDispatcher()
            .ToProperty(this, v => v.Error);

            // No dispatcher step is needed because IsIndeterminate already changes on the
            // dispatcher. ShowProgress is always its inverse.
            _showProgress = this
                .WhenAnyValue(v => v.IsIndeterminate)
                .Select(v => !v)
                .ToProperty(this, v => v.ShowProgress);
        }
        #endregion
    }
}
