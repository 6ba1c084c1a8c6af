/*
 * Registers one shared TrackingService for ITrackingService, so every resolver sees the same queue
 * and TrackingId, and bus events are queued once.
 */
using Lansato.Launcher.Shared.Tracking.Interfaces;
using Lansato.Launcher.Tracking.Services;
using Prism.Ioc;
using Prism.Modularity;

namespace Lansato.Launcher.Tracking
{
    public class LauncherTrackingModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<ITrackingService, TrackingService>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
