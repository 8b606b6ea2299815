// Part of the server stand-ins: a small HTTP server on a free 127.0.0.1 port that records the paths asked.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    /// <summary>
    /// Finds a free loopback port by binding a TcpListener to port 0, then serves that port on one
    /// background thread. The thread records each request's path under gate before passing it to
    /// Answer. An exception there becomes a 500 reply, and Dispose ends the thread by closing the
    /// listener so that GetContext throws.
    /// </summary>
    public abstract class LoopbackServer : IDisposable
    {
        readonly List<string> requests = new List<string>();
        protected readonly object gate = new object();
        HttpListener listener;

        /// <summary>"http://127.0.0.1:PORT/" once started.</summary>
        public string Url { get; private set; }

        /// <summary>The paths asked so far, in order (e.g. "dataversion", "gamedata/stage.json").</summary>
        public string[] Requests
        {
            get { lock (gate) return requests.ToArray(); }
        }

        public void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Url = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = GetType().Name }.Start();
        }

        public void Dispose()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        // Answers one request for the path (without its leading '/').
        protected abstract void Answer(HttpListenerContext context, string path);

        void Serve()
        {
            HttpListener own = listener;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = own.GetContext();
                }
                catch (Exception)
                {
                    return; // closed by Dispose
                }
                try
                {
                    string path = context.Request.Url.AbsolutePath.TrimStart('/');
                    lock (gate) requests.Add(path);
                    Answer(context, path);
                }
                catch (Exception e)
                {
                    try
                    {
                        Reply(context, 500, e.Message);
                    }
                    catch (Exception)
                    {
                        // the caller has gone
                    }
                }
            }
        }

        protected static void Reply(HttpListenerContext context, int status, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = status == 200 ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }
    }
}
