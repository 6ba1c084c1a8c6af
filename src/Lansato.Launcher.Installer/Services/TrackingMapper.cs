/*
 * Turns installer messages into tracking events on the MessageBus. The constructor does all the
 * wiring: it sets the tracking id, subscribes to started, completed and error messages and
 * republishes each as a TrackingEvent stamped with the time provider's UTC time. On the lifetime
 * manager's TimeToDie it sends a closed event and flushes the tracking service. Start only sends
 * the launched event.
 */
using System;
using Lansato.Launcher.Installer.Events;
using Lansato.Launcher.Installer.Services;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Shared.Tracking.Interfaces;
using Lansato.Launcher.Shared.Tracking.Models;
using Lansato.Launcher.Shared.Tracking.Models.Application;
using Lansato.Launcher.Shared.Tracking.Models.Installation;
using ReactiveUI;

namespace Lansato.Launcher.Installer.Services
{
    public sealed class TrackingMapper : ITrackingMapper
    {
        public TrackingMapper(ITrackingService trackingService, ILifetimeManager lifetimeManager, InstallerConfiguration configuration, ITimeProvider timeProvider)
        {
            // The closed event and the launched event carry no timestamp, unlike the installation
            // events below.
            lifetimeManager.TimeToDie += (_, __) =>
            {
                MessageBus.Current.SendMessage(new TrackingEvent(new InstallerClosedUserEvent()));
                trackingService.Flush();
            };

            trackingService.TrackingId = configuration.TrackingId;
            
            MessageBus.Current.Listen<InstallationStartedEvent>()
                .Subscribe(_ =>
                {
                    MessageBus.Current.SendMessage(new TrackingEvent(new InstallationStartedUserEvent
                    {
                        When = timeProvider.UtcNow
                    }));
                });

            MessageBus.Current.Listen<InstallationCompletedEvent>()
                .Subscribe(_ =>
                {
                    MessageBus.Current.SendMessage(new TrackingEvent(new InstallationFinishedUserEvent
                    {
                        When = timeProvider.UtcNow
                    }));
                });
            
            // Error key and extra info are copied from the InstallErrorEvent that
            // InstallerService.SetError posts.
            MessageBus.Current.Listen<InstallErrorEvent>()
                .Subscribe(v =>
                {
                    MessageBus.Current.SendMessage(new TrackingEvent(new InstallationErrorUserEvent
                    {
                        When = timeProvider.UtcNow,
                        Error = v.Error,
                        ExtraInfo = v.ExtraInfo,
                    }));
                });
        }

        public void Start()
        {
            MessageBus.Current.SendMessage(new TrackingEvent(new InstallerLaunchedUserEvent()));
        }
    }
}
