// Stand-in for UnityEngine.WWW: a real HTTP GET (through $http_proxy when set) that coroutines can wait on, written from what src/ calls.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// This lacks Unity's isDone, progress and responseHeaders, so coroutines can only wait on
    /// keepWaiting, which turns false once the background fetch ends.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        readonly Task task;

        public WWW(string url)
        {
            this.url = url;
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            task = Task.Run(() => Fetch(proxy));
        }

        public string url { get; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }

        public override bool keepWaiting
        {
            get { return !task.IsCompleted; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        async Task Fetch(string proxy)
        {
            var handler = new HttpClientHandler();
            if (!string.IsNullOrEmpty(proxy))
            {
                handler.Proxy = new WebProxy(proxy);
                handler.UseProxy = true;
            }
            else
            {
                handler.UseProxy = false;
            }
            try
            {
                using (var client = new HttpClient(handler))
                {
                    client.Timeout = TimeSpan.FromSeconds(30);
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
