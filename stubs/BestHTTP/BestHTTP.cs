// Stand-in for the BestHTTP plugin (namespace BestHTTP): requests sent with HttpClient on a background task, callbacks delivered on the main thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace BestHTTP
{
    public enum HTTPMethods { Get, Head, Post, Put, Delete }

    public enum HTTPRequestStates { Initial, Processing, Finished, Error, TimedOut }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private readonly Dictionary<string, string> m_Fields = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }
        /// <summary>Set when the request failed without an HTTP answer (State Error or TimedOut).</summary>
        public Exception Exception { get; private set; }
        /// <summary>Body sent as is (a POST without fields).</summary>
        public byte[] RawData { get; set; }
        public TimeSpan Timeout { get; set; }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
            Timeout = TimeSpan.FromSeconds(60);
        }

        /// <summary>Adds a form field; the body is then sent url-encoded.</summary>
        public void AddField(string name, string value) { m_Fields[name] = value; }

        public void SetHeader(string name, string value) { m_Headers[name] = value; }

        /// <summary>Starts the request; the callback runs on the main thread (through Engine.Post) when it ends.</summary>
        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            Task.Run(async () =>
            {
                try
                {
                    using (var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri))
                    using (var cts = new System.Threading.CancellationTokenSource(Timeout))
                    {
                        if (m_Fields.Count > 0)
                        {
                            message.Content = new FormUrlEncodedContent(m_Fields);
                        }
                        else if (RawData != null)
                        {
                            message.Content = new ByteArrayContent(RawData);
                        }
                        foreach (var header in m_Headers)
                        {
                            if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                            {
                                message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                            }
                        }
                        using (HttpResponseMessage answer = await Client.SendAsync(message, cts.Token))
                        {
                            Response = new HTTPResponse(answer, await answer.Content.ReadAsByteArrayAsync(cts.Token));
                            State = HTTPRequestStates.Finished;
                        }
                    }
                }
                catch (OperationCanceledException e)
                {
                    Exception = e;
                    State = HTTPRequestStates.TimedOut;
                }
                catch (Exception e)
                {
                    Exception = e;
                    State = HTTPRequestStates.Error;
                }
                UnityEngine.Engine.Post(() => Callback?.Invoke(this, Response));
            });
            return this;
        }
    }

    public class HTTPResponse
    {
        private readonly Dictionary<string, List<string>> m_Headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; private set; }
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }
        public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }

        internal HTTPResponse(HttpResponseMessage answer, byte[] data)
        {
            StatusCode = (int)answer.StatusCode;
            Message = answer.ReasonPhrase;
            Data = data;
            foreach (var header in answer.Headers)
            {
                m_Headers[header.Key] = new List<string>(header.Value);
            }
            foreach (var header in answer.Content.Headers)
            {
                m_Headers[header.Key] = new List<string>(header.Value);
            }
        }

        /// <summary>The first value of a response header (e.g. "Last-Modified"), or null.</summary>
        public string GetFirstHeaderValue(string name)
        {
            return m_Headers.TryGetValue(name, out List<string> values) && values.Count > 0 ? values[0] : null;
        }
    }
}
