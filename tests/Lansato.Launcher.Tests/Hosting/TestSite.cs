/*
 * Copies the built "site" folder next to the test binaries into a fresh temp folder and serves it
 * with HostingServer on a free loopback port, so tests can point URLs at it and edit its files.
 * StallingServer is a raw TCP server that answers each connection once and then keeps it open, for
 * tests that need a download to hang. NullLoggerFactory hands out loggers that drop everything.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Hosting;
using Lansato.Launcher.Shared.Logging.Interfaces;

namespace Lansato.Launcher.Tests.Hosting
{
    /// <summary>
    /// A temp copy of the hosting stand-in's built site folder, served on a free 127.0.0.1 port.
    /// </summary>
    public sealed class TestSite : IDisposable
    {
        /// <summary>
        /// Started at the end of the constructor and stopped in Dispose before the folder is
        /// deleted.
        /// </summary>
        private readonly HostingServer _server;

        /// <summary>
        /// The initializer runs before the constructor body, so the folder already exists when the
        /// site is copied into it.
        /// </summary>
        public string Folder { get; } = NewTempFolder();

        public string Url { get; }

        public TestSite()
        {
            var site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
            foreach (var file in Directory.GetFiles(site, "*", SearchOption.AllDirectories))
            {
                // Strips the source root and its separator to keep the relative path, e.g.
                // ".../site/launcher/ru/1.0.0/binaries.zip" becomes
                // "launcher/ru/1.0.0/binaries.zip" under Folder.
                var target = Path.Combine(Folder, file.Substring(site.Length + 1));
                // File.Copy does not create missing folders, so each file's folder is created
                // first; creating one that exists does nothing.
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

        /// <summary>
        /// Binding to port 0 makes the OS choose an unused port; it is read and released so
        /// HostingServer can bind it.
        /// </summary>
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
            // Recursive delete, done after the server stops serving files from it.
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// Accepts connections on a free 127.0.0.1 port; answers a request for a path in files with that text,
    /// any other with the reply, then holds the connection open in silence.
    /// </summary>
    public sealed class StallingServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port; Url reads it back once the listener has started.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Every accepted client is kept so Dispose can close it; until then connections stay open
        /// and the peer keeps waiting for data.
        /// </summary>
        private readonly ConcurrentBag<TcpClient> _clients = new ConcurrentBag<TcpClient>();

        public string Url { get; }

        public StallingServer(string reply, IDictionary<string, string> files = null)
        {
            _listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)_listener.LocalEndpoint).Port}/";
            // The accept loop runs until Dispose stops the listener, which makes the pending
            // accept throw and ends the task.
            Task.Run(async () =>
            {
                while (true)
                {
                    var client = await _listener.AcceptTcpClientAsync();
                    _clients.Add(client);
                    // Only the request line is read and its second word taken, e.g. "GET
                    // /versions_live.json HTTP/1.1" gives "/versions_live.json"; a connection
                    // closed before any line gives "".
                    var path = new StreamReader(client.GetStream()).ReadLine()?.Split(' ')[1] ?? "";
                    // The text is sent as ASCII, so its character count equals the byte count used
                    // for Content-Length.
                    var bytes = Encoding.ASCII.GetBytes(files != null && files.TryGetValue(path, out var file)
                        ? $"HTTP/1.1 200 OK\r\nContent-Length: {file.Length}\r\nConnection: close\r\n\r\n{file}"
                        : reply);
                    // Nothing closes the stream after writing, so a reply promising more bytes
                    // than it sends leaves the reader waiting.
                    client.GetStream().Write(bytes, 0, bytes.Length);
                }
            });
        }

        public void Dispose()
        {
            _listener.Stop();
            foreach (var client in _clients)
            {
                client.Close();
            }
        }
    }

    public class NullLoggerFactory : ILoggerFactory
    {
        public NLog.ILogger GetCurrentClassLogger<T>() => NLog.LogManager.CreateNullLogger();
    }
}
