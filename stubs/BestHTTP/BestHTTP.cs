// Stand-in for the BestHTTP plugin (namespace BestHTTP): requests sent with HttpClient on a background task, callbacks delivered on the main thread.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace BestHTTP
{
    public enum HTTPMethods { Get }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
        }

        /// <summary>Starts the request (60 s timeout); the callback runs on the main thread (through Engine.Post) when it
        /// ends, with a null response when there was no HTTP answer.</summary>
        public HTTPRequest Send()
        {
            Task.Run(async () =>
            {
                HTTPResponse response = null;
                try
                {
                    using (HttpResponseMessage answer = await Client.GetAsync(Uri))
                    {
                        response = new HTTPResponse(answer, await answer.Content.ReadAsByteArrayAsync());
                    }
                }
                catch (Exception)
                {
                }
                UnityEngine.Engine.Post(() => Callback?.Invoke(this, response));
            });
            return this;
        }
    }

    public class HTTPResponse
    {
        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; private set; }
        public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }

        internal HTTPResponse(HttpResponseMessage answer, byte[] data)
        {
            StatusCode = (int)answer.StatusCode;
            Message = answer.ReasonPhrase;
            Data = data;
        }
    }
}
