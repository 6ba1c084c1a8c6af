using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Hosting;
using Lansato.Launcher.Shared.Logging.Interfaces;

namespace Lansato.Launcher.Tests.Hosting
{
    /// <summary>
    /// A temp copy of the hosting stand-in's built site folder, served on a free 127.0.0.1 port.
    /// </summary>
    public sealed class TestSite : IDisposable
    {
        private readonly HostingServer _server;

        public string Folder { get; } = NewTempFolder();

        public string Url { get; }

        public TestSite()
        {
            var site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
            foreach (var file in Directory.GetFiles(site, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(Folder, file.Substring(site.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            var port = FreePort();
            Url = $"http://127.0.0.1:{port}/";
            _server = new HostingServer(Folder, port);
            _server.Start();
        }

        public static string NewTempFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "lansato-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            _server.Stop();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// Accepts one connection on a free 127.0.0.1 port, writes the reply, then holds it open in silence.
    /// </summary>
    public sealed class StallingServer : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private TcpClient _client;

        public string Url { get; }

        public StallingServer(string reply)
        {
            _listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)_listener.LocalEndpoint).Port}/";
            _listener.AcceptTcpClientAsync().ContinueWith(t =>
            {
                _client = t.Result;
                var bytes = Encoding.ASCII.GetBytes(reply);
                _client.GetStream().Write(bytes, 0, bytes.Length);
            });
        }

        public void Dispose()
        {
            _listener.Stop();
            _client?.Close();
        }
    }

    public class NullLoggerFactory : ILoggerFactory
    {
        public NLog.ILogger GetCurrentClassLogger<T>() => NLog.LogManager.CreateNullLogger();
    }
}
