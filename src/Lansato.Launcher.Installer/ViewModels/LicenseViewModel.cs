/*
 * Holds a licence page URL and whether that page has finished loading. Changing Url resets
 * IsLoadCompleted to false, and LoadCompletedCommand sets it back to true.
 */
using Lansato.Launcher.Installer.Helpers;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace Lansato.Launcher.Installer.ViewModels
{
    public class LicenseViewModel : ReactiveObject
    {
        private string _url;
        public string Url
        {
            get { return _url; }
            set { this.RaiseAndSetIfChanged(ref _url, value); }
        }

        private bool _isLoadCompleted;

        public bool IsLoadCompleted
        {
            get { return _isLoadCompleted; }
            set { this.RaiseAndSetIfChanged(ref _isLoadCompleted, value); }
        }


        public ReactiveCommand<Unit, Unit> LoadCompletedCommand { get; }


        public LicenseViewModel()
        {            
            // Fires for the initial Url and for every later change, so each new page has to report
            // completion again.
            this.WhenAnyValue(v => v.Url)
                .Subscribe(_ => this.IsLoadCompleted = false);

            this.LoadCompletedCommand = ReactiveCommand.Create(() =>
            {
                this.IsLoadCompleted = true;
            });          
        }
    }
}
