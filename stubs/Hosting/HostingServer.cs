// Stand-in for the launcher hosting, games-list, licence and tracking servers: serves a folder over HTTP
// on 127.0.0.1 and records each tracking POST.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Hosting
{
    /// <summary>
    /// GET gives the file at the path under the site folder (404 if missing), any GET under /license/
    /// gives license.html; each POST body is appended as a line to tracking.log in the site folder.
    /// </summary>
    public class HostingServer
    {
        private readonly string _siteFolder;
        private readonly HttpListener _listener = new HttpListener();
        private readonly object _logLock = new object();

        public HostingServer(string siteFolder, int port)
        {
            _siteFolder = siteFolder;
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(ListenAsync);
        }

        public void Stop()
        {
            _listener.Close();
        }

        private async Task ListenAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }

                Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                if (request.HttpMethod == "POST")
                {
                    using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
                    var body = reader.ReadToEnd();
                    lock (_logLock)
                    {
                        File.AppendAllText(Path.Combine(_siteFolder, "tracking.log"), body + Environment.NewLine);
                    }

                    Console.WriteLine("POST " + request.Url.AbsolutePath + " " + body);
                    return;
                }

                var path = request.Url.AbsolutePath.StartsWith("/license/") ? "license.html" : Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
                var file = Path.Combine(_siteFolder, path);
                Console.WriteLine("GET " + request.Url.AbsolutePath);
                if (!File.Exists(file))
                {
                    response.StatusCode = 404;
                    return;
                }

                var bytes = File.ReadAllBytes(file);
                response.ContentType = Path.GetExtension(file) switch
                {
                    ".html" => "text/html; charset=utf-8",
                    ".json" => "application/json",
                    ".png" => "image/png",
                    _ => "application/octet-stream"
                };
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }
    }
}
