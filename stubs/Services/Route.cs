// Stand-in support: sends every request for a service host that the stand-in serves to the stand-in
// instead, keeping the original host as the first path segment
// (https://api.example.tv/a?b becomes http://127.0.0.1:PORT/api.example.tv/a?b).
using System;
using System.Net;

namespace Services
{
    public static class ServiceRoute
    {
        static string _baseUrl;

        class Creator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                return WebRequest.Create(_baseUrl + uri.Host + uri.PathAndQuery);
            }
        }

        /// <summary>Routes the service hosts to the stand-in at baseUrl (http://127.0.0.1:PORT/).</summary>
        public static void Register(string baseUrl)
        {
            bool first = _baseUrl == null;
            _baseUrl = baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/";
            if (!first)
                return;
            foreach (var host in ServiceServer.Hosts)
            {
                WebRequest.RegisterPrefix("http://" + host + "/", new Creator());
                WebRequest.RegisterPrefix("https://" + host + "/", new Creator());
            }
        }
    }
}
