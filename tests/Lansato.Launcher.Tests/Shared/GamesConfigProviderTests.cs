using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Lansato.Launcher.Shared.Models.GameConfig;
using Lansato.Launcher.Shared.Services;
using Lansato.Launcher.Shared.Services.Interfaces;
using Xunit;

namespace Lansato.Launcher.Tests.Shared
{
    public class GamesConfigProviderTests
    {
        private class Addresses : ICdnGamesConfigAddressProvider
        {
            public string Address { get; set; }
            public string SinglesAddress { get; set; }
        }

        [Fact]
        public async Task BothListsAreDownloadedParsedAndLookedUp()
        {
            var files = new Dictionary<string, string>
            {
                ["/games.json"] = "[{ \"key\": \"lineage-eu\", \"name\": \"Lineage\", \"coverUrl\": \"c.png\", \"logoUrl\": \"l.png\" }]",
                ["/singles.json"] = "[{ \"key\": \"solo-ru\", \"name\": \"Solo\" }]",
            };
            var userAgents = new List<string>();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var root = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add(root);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    userAgents.Add(context.Request.UserAgent);
                    var body = Encoding.UTF8.GetBytes(files[context.Request.Url.AbsolutePath]);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            var addresses = new Addresses { Address = root + "games.json", SinglesAddress = root + "singles.json" };
            var provider = new GamesConfigProvider(new GamesConfigDataProvider(addresses), addresses);

            var task = Task.Run(provider.RefreshAndGetAll);
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(30))));
            var games = await task;

            Assert.Equal(2, games.Count);
            Assert.Null(games.GetGameConfig("unknown"));
            Assert.False(games.GetGameConfig("lineage-eu").IsSingle);
            Assert.Equal("c.png", games.GetGameCoverUrl("lineage-eu"));
            Assert.Equal("l.png", games.GetGameLogoUrl("lineage-eu"));
            Assert.True(games.GetGameConfig("solo-ru").IsSingle);
            Assert.Equal(new[] { "Lansato.Launcher", "Lansato.Launcher" }, userAgents);
        }
    }
}
