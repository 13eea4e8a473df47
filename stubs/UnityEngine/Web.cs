// Stand-in for Unity's WWW and UnityWebRequest as the scripts in src/ call them: a real HTTP GET
// that a coroutine waits on until it is done. Written from the scripts' calls; it is not Unity's code.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    class Response
    {
        public string text = "";
        public string error;
        public bool httpError;

        /// <summary>
        /// Requests give up after 10 seconds in this stub; UnityWebRequest's timeout defaults to
        /// none.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public static async Task<Response> Get(string url)
        {
            try
            {
                using HttpResponseMessage answer = await client.GetAsync(url);
                Response r = new Response { text = await answer.Content.ReadAsStringAsync() };
                if (!answer.IsSuccessStatusCode)
                {
                    r.error = "HTTP " + (int)answer.StatusCode;
                    r.httpError = true;
                }
                return r;
            }
            catch (Exception e)
            {
                return new Response { error = e.Message };
            }
        }
    }

    public class WWW : CustomYieldInstruction
    {
        readonly Task<Response> request;
        public WWW(string url) { request = Response.Get(url); }
        public override bool keepWaiting => !request.IsCompleted;
        public string error => request.Result.error;
        public string text => request.Result.text;
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        string url;
        Task<Response> request;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            request = Response.Get(url);
            return new UnityWebRequestAsyncOperation { request = request };
        }

        public bool isHttpError => request.Result.httpError;
        public bool isNetworkError => request.Result.error != null && !request.Result.httpError;
        public DownloadHandler downloadHandler => new DownloadHandler { text = request.Result.text };
    }

    public class UnityWebRequestAsyncOperation : CustomYieldInstruction
    {
        internal Task<Response> request;
        public override bool keepWaiting => !request.IsCompleted;
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
