/*
 * Builds tracking settings from the embedded configuration.conf and the installer configuration.
 * Url is the trackingUrl value with {region} replaced by the region, and ServiceId is the game key
 * when ConfigurationHelper accepts it as a game's, otherwise forgame-<region>, e.g. forgame-eu.
 */
using Lansato.Launcher.Installer.Helpers;
using Lansato.Launcher.Installer.Services.Interfaces;
using Lansato.Launcher.Shared.Tracking.Interfaces;
using Lansato.Launcher.Shared.Utils;
using System;

namespace Lansato.Launcher.Installer.Services
{
    public class TrackingConfiguration : EmbeddedConfigProvider<TrackingConfiguration>, ITrackingConfiguration
    {

        public string Url { get; set; }

        public string ServiceId { get; set; }

        public TrackingConfiguration(InstallerConfiguration configuration) : base("configuration.conf")
        {
            Url = Get("trackingUrl").Replace("{region}", configuration.Region);
            ServiceId = ConfigurationHelper.IsGameKeyOfGame(configuration.GameKey) ? configuration.GameKey : $"forgame-{configuration.Region}";
        }
    }
}
