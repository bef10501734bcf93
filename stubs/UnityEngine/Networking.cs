// Stand-in for Unity's web requests: the request is really made with HttpClient and completes on a later frame.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking {
    public class DownloadHandler {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable {
        static readonly HttpClient s_client = new();
        readonly string m_url;

        UnityWebRequest(string url) { m_url = url; }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url);

        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public UnityWebRequestAsyncOperation SendWebRequest() {
            var op = new UnityWebRequestAsyncOperation();
            Task.Run(async () => {
                try {
                    using var response = await s_client.GetAsync(m_url);
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                } catch (Exception e) {
                    isNetworkError = true;
                    error = e.Message;
                }
                Host.Post(op.Finish);
            });
            return op;
        }

        /// <summary>
        /// Unity's Dispose frees the native request resources, but in this stub it does nothing.
        /// </summary>
        public void Dispose() { }
    }
}
