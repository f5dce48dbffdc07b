// Stand-in for UnityEngine.WWW and WWWForm: a real HTTP GET or form POST through HttpClient; WWW_HOST_MAP redirects hosts.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, int i)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, i.ToString()));
        }
    }

    // Yielding it waits until the request is done.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly Task request;
        byte[] bytes = new byte[0];
        string failure;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            request = Send(MapHost(url), form);
        }

        // Frames run faster than the wall clock, so each check gives the request a moment to finish.
        public override bool keepWaiting { get { return !request.Wait(20); } }

        // Null on success.
        public string error { get { Finish(); return failure; } }

        public string text { get { Finish(); return Encoding.UTF8.GetString(bytes); } }

        /// <summary>
        /// Returns an empty new Texture2D and ignores the downloaded bytes, unlike Unity, which
        /// decodes the data into the texture.
        /// </summary>
        public Texture2D texture { get { Finish(); return new Texture2D(); } }

        /// <summary>
        /// Does nothing in this stub, while Unity's Dispose aborts an unfinished download and frees
        /// its data.
        /// </summary>
        public void Dispose()
        {
        }

        void Finish()
        {
            request.Wait();
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage response = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false))
                {
                    bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        // WWW_HOST_MAP: comma-separated "host=host[:port]" pairs, e.g. "203.0.113.10=127.0.0.1:8765".
        static string MapHost(string url)
        {
            Uri uri = new Uri(url);
            foreach (string entry in Environment.GetEnvironmentVariable("WWW_HOST_MAP").Split(','))
            {
                int eq = entry.IndexOf('=');
                if (entry.Substring(0, eq) != uri.Host) continue;
                string target = entry.Substring(eq + 1);
                UriBuilder builder = new UriBuilder(uri);
                int colon = target.LastIndexOf(':');
                if (colon >= 0)
                {
                    builder.Host = target.Substring(0, colon);
                    builder.Port = int.Parse(target.Substring(colon + 1));
                }
                else
                {
                    builder.Host = target;
                }
                return builder.Uri.ToString();
            }
            return url;
        }
    }
}
