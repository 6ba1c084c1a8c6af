/*
 * TrackingId is sent with each batch that Flush posts.
 */
namespace Lansato.Launcher.Shared.Tracking.Interfaces
{
    public interface ITrackingService
    {
        string TrackingId { get; set; }
        void Flush();
    }
}
