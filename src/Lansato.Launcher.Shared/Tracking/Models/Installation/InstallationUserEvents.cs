/*
 * Installation events for tracking: wrapped in a TrackingEvent, each is sent under its class name,
 * with these properties as the event data.
 */
using System;

namespace Lansato.Launcher.Shared.Tracking.Models.Installation
{
    public class InstallationStartedUserEvent
    {
        public DateTime When { get; set; }
    }

    public class InstallationFinishedUserEvent
    {
        public DateTime When { get; set; }
    }

    public class InstallationErrorUserEvent
    {
        public DateTime When { get; set; }
        public string Error { get; set; }
        public string ExtraInfo { get; set; }
    }
}
