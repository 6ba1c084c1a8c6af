/*
 * Tests TrackingService directly with a stub configuration and a null logger. Events reach the
 * service as TrackingEvent messages on the ReactiveUI bus, and Flush posts them. The tests check
 * that queued events go out once as one batch. They also check that a flush to an unreachable or
 * unresponsive server returns within a bound.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lansato.Launcher.Shared.Tracking.Interfaces;
using Lansato.Launcher.Shared.Tracking.Models;
using Lansato.Launcher.Shared.Tracking.Models.Application;
using Lansato.Launcher.Shared.Tracking.Models.Installation;
using Lansato.Launcher.Tests.Hosting;
using Lansato.Launcher.Tracking.Services;
using Newtonsoft.Json.Linq;
using ReactiveUI;
using Xunit;

namespace Lansato.Launcher.Tests.Tracking
{
    public class TrackingServiceTests
    {
        private class Configuration : ITrackingConfiguration
        {
            public string Url { get; set; }
            public string ServiceId { get; set; }
        }

        /// <summary>
        /// The batch is checked for tracking id "t1" and service id "forgame-eu".
        /// </summary>
        private static TrackingService NewService(string url) =>
            new TrackingService(new Configuration { Url = url, ServiceId = "forgame-eu" }, new NullLoggerFactory()) { TrackingId = "t1" };

        [Fact]
        public void FlushPostsTheQueuedEventsAsOneBatchOnce()
        {
            using var site = new TestSite();
            var service = NewService(site.Url + "track");
            MessageBus.Current.SendMessage(new TrackingEvent(new InstallerLaunchedUserEvent()));
            MessageBus.Current.SendMessage(new TrackingEvent(new InstallationErrorUserEvent { Error = "boom" }));

            // The second Flush must post nothing, which the single-line assertion below checks.
            service.Flush();
            service.Flush();

            var batch = JObject.Parse(Assert.Single(File.ReadAllLines(Path.Combine(site.Folder, "tracking.log"))));
            Assert.Equal("forgame-eu", (string)batch["serviceId"]);
            Assert.Equal("t1", (string)batch["trackingId"]);
            Assert.Equal(new[] { "InstallerLaunchedUserEvent", "InstallationErrorUserEvent" }, batch["events"].Select(e => (string)e["type"]));
            // Event fields appear under data, so the error text is read from the second event.
            Assert.Equal("boom", (string)batch["events"][1]["data"]["Error"]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task FlushToAServerThatIsDownOrSilentNeitherThrowsNorHangs(bool silent)
        {
            using var server = new StallingServer("");
            // When silent, the server accepts but stays quiet; otherwise a free port with nothing
            // listening makes the connection fail.
            var service = NewService(silent ? server.Url : $"http://127.0.0.1:{TestSite.FreePort()}/");
            MessageBus.Current.SendMessage(new TrackingEvent(new InstallerClosedUserEvent()));

            var flush = Task.Run(service.Flush);
            // WhenAny returns the flush task only if it ends within 10 seconds; awaiting it then
            // surfaces any exception.
            Assert.Same(flush, await Task.WhenAny(flush, Task.Delay(TimeSpan.FromSeconds(10))));
            await flush;
        }
    }
}
