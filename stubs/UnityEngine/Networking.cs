// Stand-in for Unity's web requests (UnityEngine.Networking): real HTTP through HttpClient, done
// when the reply has come. Not the engine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class WWWForm { }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;

        public override bool isDone { get { return task.IsCompleted; } }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Func<Task<HttpResponseMessage>> send;

        public string error { get; private set; }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(Func<Task<HttpResponseMessage>> send) { this.send = send; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(() => client.GetAsync(uri)); }

        /// <summary>
        /// The form is ignored: the body is always an empty URL-encoded form, whereas Unity's Post
        /// sends the fields added to the WWWForm.
        /// </summary>
        public static UnityWebRequest Post(string uri, WWWForm form) { return new UnityWebRequest(() => client.PostAsync(uri, new FormUrlEncodedContent(new Dictionary<string, string>()))); }

        // HttpClient holds nothing per request here.
        public void Dispose() { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation { task = Receive() };
        }

        async Task Receive()
        {
            try
            {
                HttpResponseMessage reply = await send();
                downloadHandler.text = await reply.Content.ReadAsStringAsync();
                if (!reply.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)reply.StatusCode + " " + reply.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}
