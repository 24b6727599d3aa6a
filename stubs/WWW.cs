// Stand-in for the game engine's WWW: a real HTTP GET, but only to this machine. WWW_HOST
// (host:port, e.g. localhost:8080) replaces the url's host and port; unset, nothing is fetched.
using System;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        public string error, text;

        public WWW(string url)
        {
            string local = Environment.GetEnvironmentVariable("WWW_HOST");
            Uri at = string.IsNullOrEmpty(local) ? null : new Uri("http://" + local);
            if (at == null || !at.IsLoopback)
            {
                error = "WWW_HOST does not name this machine: nothing fetched";
                return;
            }
            try
            {
                using HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
                HttpResponseMessage response = http.GetAsync(new UriBuilder(url) { Host = at.Host, Port = at.Port }.Uri).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = "HTTP " + (int)response.StatusCode;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
