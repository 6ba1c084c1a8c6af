/*
 * Supplies the URL that tracking batches are posted to and their service id.
 */
namespace Lansato.Launcher.Shared.Tracking.Interfaces
{
    public interface ITrackingConfiguration
    {
        string Url { get; }
        string ServiceId { get; }
    }
}
