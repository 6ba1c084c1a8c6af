/*
 * Prism module registering LocalizationService as transient. Its chosen culture is stored in
 * static culture settings, not in the instance.
 */
using Lansato.Launcher.Shared.Localization.Interfaces;
using Lansato.Launcher.Shared.Localization.Services;
using Prism.Ioc;
using Prism.Modularity;

namespace Lansato.Launcher.Shared.Localization
{
    public class LauncherLocalizationModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<ILocalizationService, LocalizationService>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
