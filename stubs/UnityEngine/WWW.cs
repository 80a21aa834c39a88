// Stand-in for the Unity engine: WWW and WWWForm, doing real HTTP (a form-urlencoded POST).
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public class WWW : IEngineAwaitable
    {
        static HttpClient client;
        /// <summary>
        /// Requests here give up after ten seconds, and the exception's message becomes error;
        /// Unity's WWW sets no timeout of its own.
        /// </summary>
        static HttpClient Client { get { return client ?? (client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) }); } }

        Task task;
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }

        public WWW(string url, WWWForm form) { this.url = url; task = Fetch(new FormUrlEncodedContent(form.fields)); }

        public bool isDone { get { return task.IsCompleted; } }
        bool IEngineAwaitable.keepWaiting { get { return !isDone; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

        // Requests on their way: while any is, the host's frames take their real time (EngineHost.Frame).
        internal static int pending;

        async Task Fetch(HttpContent form)
        {
            System.Threading.Interlocked.Increment(ref pending);
            try
            {
                using (HttpResponseMessage r = await Client.PostAsync(url, form))
                {
                    bytes = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (System.Exception e) { error = e.Message; }
            finally { System.Threading.Interlocked.Decrement(ref pending); }
        }
    }
}
