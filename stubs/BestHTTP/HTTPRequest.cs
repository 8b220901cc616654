// Stand-in for Best HTTP (Pro): HTTPRequest, handed on to HttpClient; the callback comes on a later frame (Error with no network).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public class HTTPRequest
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        private readonly HTTPMethods _method;
        private readonly OnRequestFinishedDelegate _callback;
        private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            _method = methodType;
            _callback = callback;
            Timeout = TimeSpan.FromSeconds(60);
        }

        public Uri Uri { get; set; }

        public byte[] RawData { get; set; }

        public TimeSpan Timeout { get; set; }

        public HTTPRequestStates State { get; private set; }

        public void AddHeader(string name, string value)
        {
            _headers.Add(new KeyValuePair<string, string>(name, value));
        }

        // Returns at once; the callback runs on the frame loop. A finished request may be sent again.
        public void Send()
        {
            State = HTTPRequestStates.Processing;
            // With NotReachable this stub fails at once with Error, while Best HTTP does not check
            // Application.internetReachability and attempts the request.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Finish(HTTPRequestStates.Error, null);
                return;
            }
            var message = new HttpRequestMessage(new HttpMethod(_method.ToString().ToUpperInvariant()), Uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            foreach (KeyValuePair<string, string> header in _headers)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            Task.Run(() => Run(message, Timeout));
        }

        private async Task Run(HttpRequestMessage message, TimeSpan timeout)
        {
            HTTPRequestStates state;
            HTTPResponse response = null;
            using (var timer = new CancellationTokenSource(timeout))
            {
                try
                {
                    using (HttpResponseMessage reply = await _client.SendAsync(message, timer.Token))
                    {
                        response = new HTTPResponse((int)reply.StatusCode, await reply.Content.ReadAsByteArrayAsync(timer.Token));
                        state = HTTPRequestStates.Finished;
                    }
                }
                catch (OperationCanceledException)
                {
                    state = HTTPRequestStates.TimedOut;
                }
                catch (Exception)
                {
                    state = HTTPRequestStates.Error;
                }
            }
            Finish(state, response);
        }

        private void Finish(HTTPRequestStates state, HTTPResponse response)
        {
            Host.Post(() =>
            {
                State = state;
                _callback(this, response);
            });
        }
    }
}
