// Stand-in for the launcher hosting, games-list, licence and tracking servers: runs HostingServer.
using System;
using System.IO;
using System.Threading;

namespace Hosting
{
    public static class Program
    {
        /// <summary>
        /// Arguments: the port, then optionally the site folder (default: site beside the exe).
        /// </summary>
        public static void Main(string[] args)
        {
            var port = int.Parse(args[0]);
            var siteFolder = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
            var server = new HostingServer(siteFolder, port);
            server.Start();
            Console.WriteLine($"Serving {siteFolder} on http://127.0.0.1:{port}/ (Enter or ctrl-c stops).");
            // Without a console to read (started in the background) it runs until killed.
            if (Console.ReadLine() == null)
            {
                Thread.Sleep(Timeout.Infinite);
            }

            server.Stop();
        }
    }
}
