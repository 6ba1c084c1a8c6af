namespace Lansato.Launcher.Shared.Tracking.Models
{
    /// <summary>
    /// Wraps one user event for the tracking service, which queues what is sent on the message bus.
    /// </summary>
    public class TrackingEvent
    {
        public object UserEvent { get; }

        public TrackingEvent(object userEvent)
        {
            UserEvent = userEvent;
        }
    }
}
