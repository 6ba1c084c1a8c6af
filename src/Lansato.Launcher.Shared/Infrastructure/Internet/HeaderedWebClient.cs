using System;
using System.Net;
using System.Text;

namespace Lansato.Launcher.Shared.Infrastructure.Internet
{
    /// <summary>
    /// A WebClient that sends a User-Agent with each request and reads text as UTF-8.
    /// </summary>
    public class HeaderedWebClient : WebClient
    {
        private const string UserAgent = "Lansato.Launcher";

        public HeaderedWebClient()
        {
            Encoding = Encoding.UTF8;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            if (request is HttpWebRequest httpRequest)
                httpRequest.UserAgent = UserAgent;
            return request;
        }
    }
}
