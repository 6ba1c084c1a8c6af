/*
 * Runs GamesConfigProvider over a real GamesConfigDataProvider against a local TestSite that
 * serves two JSON lists, one at Address and one at SinglesAddress. The result merges both lists.
 * Only entries from the singles list are marked IsSingle, and lookups of unknown keys give null.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Lansato.Launcher.Shared.Models.GameConfig;
using Lansato.Launcher.Shared.Services;
using Lansato.Launcher.Shared.Services.Interfaces;
using Lansato.Launcher.Tests.Hosting;
using Xunit;

namespace Lansato.Launcher.Tests.Shared
{
    public class GamesConfigProviderTests
    {
        /// <summary>
        /// Stub address source; both addresses point at files written into the site folder.
        /// </summary>
        private class Addresses : ICdnGamesConfigAddressProvider
        {
            public string Address { get; set; }
            public string SinglesAddress { get; set; }
        }

        [Fact]
        public void BothListsAreDownloadedParsedAndLookedUp()
        {
            using var site = new TestSite();
            File.WriteAllText(Path.Combine(site.Folder, "games.json"), "[{ 'key': 'tanks-eu', 'coverUrl': 'c.png', 'logoUrl': 'l.png' }]");
            File.WriteAllText(Path.Combine(site.Folder, "singles.json"), "[{ 'key': 'solo-ru' }]");
            var addresses = new Addresses { Address = site.Url + "games.json", SinglesAddress = site.Url + "singles.json" };

            // RefreshAndGetAll runs on a worker thread with a 30-second bound, so a stuck download
            // fails the test instead of hanging it.
            var task = Task.Run(new GamesConfigProvider(new GamesConfigDataProvider(addresses), addresses).RefreshAndGetAll);
            Assert.True(task.Wait(TimeSpan.FromSeconds(30)));
            var games = task.Result;

            // One entry from each file gives a count of 2.
            Assert.Equal(2, games.Count);
            Assert.Null(games.GetGameConfig("unknown"));
            Assert.False(games.GetGameConfig("tanks-eu").IsSingle);
            Assert.Equal("c.png", games.GetGameCoverUrl("tanks-eu"));
            Assert.Equal("l.png", games.GetGameLogoUrl("tanks-eu"));
            Assert.True(games.GetGameConfig("solo-ru").IsSingle);
        }
    }
}
