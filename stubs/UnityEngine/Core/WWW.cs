// Stand-in for Unity's WWW and WWWForm (UnityEngine): real HTTP over HttpClient (file:// reads the file); a coroutine can yield it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Each WWW starts its request on a thread-pool task when it is constructed; the task sets body
    /// and failure, then finally raises the volatile done flag. Until done is set, error gives null
    /// and text gives "". A file URI reads the file instead of sending a request. A POST defaults
    /// to a form content type, which a Content-* header replaces. Failure text comes from the
    /// status code, or from Describe for exceptions.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        const double BlockSeconds = 10;

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task task;
        volatile bool done;
        byte[] body = new byte[0];
        string failure;
        double blocked;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            task = Task.Run(() => Fetch(url, postData, headers));
        }

        public string url { get; private set; }

        /// <summary>
        /// Internal in this stub, unlike Unity's WWW, whose isDone is public.
        /// </summary>
        internal bool isDone { get { return done; } }

        // null on success, else like Unity's: "404 Not Found", "Couldn't resolve host 'x'", ...
        public string error { get { return done ? failure : null; } }

        public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }

        public void Dispose()
        {
            cancel.Cancel();
        }

        async Task Fetch(string url, byte[] postData, Hashtable headers)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    body = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (DictionaryEntry h in headers)
                    {
                        string name = h.Key.ToString(), value = h.Value == null ? "" : h.Value.ToString();
                        if (request.Content != null && name.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove(name);
                            request.Content.Headers.TryAddWithoutValidation(name, value);
                        }
                        else request.Headers.TryAddWithoutValidation(name, value);
                    }
                using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
                {
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + new HttpResponseMessage(response.StatusCode).ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = Describe(e, url);
            }
            finally
            {
                done = true;
            }
        }

        static string Describe(Exception e, string url)
        {
            SocketException socket = null;
            for (Exception x = e; x != null && socket == null; x = x.InnerException) socket = x as SocketException;
            if (socket != null && (socket.SocketErrorCode == SocketError.HostNotFound || socket.SocketErrorCode == SocketError.TryAgain || socket.SocketErrorCode == SocketError.NoData))
                return "Couldn't resolve host '" + new Uri(url).Host + "'";
            if (socket != null) return "Cannot connect to destination host";
            if (e is TaskCanceledException || e is OperationCanceledException) return "Request timeout";
            if (e is FileNotFoundException || e is DirectoryNotFoundException) return "Cannot read file";
            return e.Message;
        }

        // The frame loop waits here a little (real time, up to 10 s per request) so that simulated
        // time does not race ahead of the network.
        internal void WaitBriefly()
        {
            if (done || blocked >= BlockSeconds) return;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            try { task.Wait(TimeSpan.FromSeconds(BlockSeconds - blocked)); }
            catch (AggregateException) { }
            blocked += watch.Elapsed.TotalSeconds;
        }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(WebUtility.UrlEncode(fieldName) + "=" + WebUtility.UrlEncode(value ?? ""));
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        // The fields as application/x-www-form-urlencoded bytes.
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }
}
