/*
 * Drives the installer's tracking mapper end to end. A container is built with tracking id "abc"
 * and pointed at a local TestSite, and the mapper is started. Three installer events then go over
 * the ReactiveUI message bus, and Die on the lifetime manager ends the run. The test expects
 * exactly one posted batch in the site's tracking.log, carrying the ids and the mapped user events
 * in order.
 */
using System.IO;
using System.Linq;
using Lansato.Launcher.Installer.Events;
using Lansato.Launcher.Installer.Services;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Shared.Tracking.Interfaces;
using Lansato.Launcher.Tests.Hosting;
using Newtonsoft.Json.Linq;
using ReactiveUI;
using Xunit;

namespace Lansato.Launcher.Tests.Installer
{
    public class TrackingMapperTests
    {
        [Fact]
        public void InstallerEventsAndTheClosedEventGoOutInTheBatchPostedOnDie()
        {
            using var site = new TestSite();
            // The second argument is what the batch is later expected to carry as trackingId.
            var container = InstallerContainer.Build("/t", "abc");
            ((TrackingConfiguration)container.Resolve<ITrackingConfiguration>()).Url = site.Url + "tracking/ru";

            container.Resolve<ITrackingMapper>().Start();
            MessageBus.Current.SendMessage(new InstallationStartedEvent());
            MessageBus.Current.SendMessage(new InstallationCompletedEvent(new LauncherRegistrationData(), null, false));
            MessageBus.Current.SendMessage(new InstallErrorEvent("Install.Error", "info"));
            // Die comes after the messages, because the single-line assertion below expects one
            // batch posted at the end rather than one post per event.
            container.Resolve<ILifetimeManager>().Die();

            var batch = JObject.Parse(Assert.Single(File.ReadAllLines(Path.Combine(site.Folder, "tracking.log"))));
            Assert.Equal("abc", (string)batch["trackingId"]);
            Assert.Equal("forgame-ru", (string)batch["serviceId"]);
            // Mappers of earlier tests' containers map the bus events too, hence Distinct.
            Assert.Equal(new[] { "InstallerLaunchedUserEvent", "InstallationStartedUserEvent", "InstallationFinishedUserEvent", "InstallationErrorUserEvent", "InstallerClosedUserEvent" },
                batch["events"].Select(e => (string)e["type"]).Distinct());
            // The error event's second constructor argument is expected under data.ExtraInfo of
            // the mapped error event.
            Assert.Equal("info", (string)batch["events"].First(e => (string)e["type"] == "InstallationErrorUserEvent")["data"]["ExtraInfo"]);
        }
    }
}
