// Stand-in for the UCSS HTTP plugin: a real HTTP GET through the machine's proxy setting
// (http_proxy), answered through the callbacks on the frame loop with the request's transaction id;
// an error carries the HTTP status ("500 Internal Server Error"), and a request that outlasts its
// timeout reports a timeout.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace Ucss
{
    public delegate void EventHandlerHTTPString(string text, string transactionId);

    public delegate void EventHandlerServiceError(string error, string transactionId);

    public delegate void EventHandlerServiceTimeOut(string transactionId);

    public static class UCSS
    {
        private static HTTPImpl http;

        public static HTTPImpl HTTP
        {
            get { return http ?? (http = new HTTPImpl()); }
        }
    }

    public class HTTPImpl
    {
        private class Transaction
        {
            public Task<string> request;
            public EventHandlerHTTPString onString;
            public EventHandlerServiceError onError;
            public EventHandlerServiceTimeOut onTimeOut;
            public float deadline;
        }

        private static readonly HttpClient client = new HttpClient();
        private readonly Dictionary<string, Transaction> transactions = new Dictionary<string, Transaction>();
        private int lastId;

        public string GetString(string url, EventHandlerHTTPString stringCallback, EventHandlerServiceError onError, EventHandlerServiceTimeOut onTimeOut, int timeOut)
        {
            string id = "ucss" + ++lastId;
            Engine.networkStarted();
            transactions[id] = new Transaction
            {
                request = Task.Run(() => fetch(url)),
                onString = stringCallback,
                onError = onError,
                onTimeOut = onTimeOut,
                deadline = Engine.unscaledTime + timeOut
            };
            if (transactions.Count == 1)
                Engine.schedule(0, poll);
            return id;
        }

        private static async Task<string> fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    if (!response.IsSuccessStatusCode)
                        throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                    return await response.Content.ReadAsStringAsync();
                }
            }
            finally
            {
                Engine.networkEnded();
            }
        }

        public void RemoveTransaction(string transactionId)
        {
            transactions.Remove(transactionId);
        }

        // Each frame while requests are pending: answers the finished ones and the timed-out ones.
        private void poll()
        {
            foreach (KeyValuePair<string, Transaction> entry in new List<KeyValuePair<string, Transaction>>(transactions))
            {
                Transaction t = entry.Value;
                if (t.request.IsCompleted)
                {
                    transactions.Remove(entry.Key);
                    if (t.request.IsCompletedSuccessfully)
                        Engine.guard(() => t.onString(t.request.Result, entry.Key));
                    else
                        Engine.guard(() => t.onError(t.request.Exception.GetBaseException().Message, entry.Key));
                }
                else if (Engine.unscaledTime >= t.deadline)
                {
                    transactions.Remove(entry.Key);
                    Engine.guard(() => t.onTimeOut(entry.Key));
                }
            }
            if (transactions.Count > 0)
                Engine.schedule(0, poll);
        }
    }
}
