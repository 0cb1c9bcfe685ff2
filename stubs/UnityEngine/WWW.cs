// Stand-in for the Unity engine (not rebuilt): WWW and WWWForm; a real HTTP request through HttpClient, and a request for any host but this machine goes to the game server (GAME_SERVER_URL, else the stand-in in stubs/GameServer).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        /// <summary>
        /// Fixed headers and no fields, unlike Unity's WWWForm, which builds a body from added
        /// fields.
        /// </summary>
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        volatile bool done;
        string body, failure;

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, Route(url));
            if (postData != null) request.Content = new ByteArrayContent(postData);
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            Task.Run(() => Send(request));
        }

        public bool isDone { get { return done; } }
        public string text { get { return done && body != null ? body : ""; } }
        public string error { get { return done ? failure : null; } }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        static Uri Route(string url)
        {
            Uri uri = new Uri(url);
            if (uri.IsLoopback) return uri;
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            return new Uri(new Uri(string.IsNullOrEmpty(server) ? GameServer.Url : server), uri.PathAndQuery);
        }
    }
}
