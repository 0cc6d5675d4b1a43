/*
 * Runs a test HTTP endpoint. The constructor picks a free loopback port, starts an HttpListener
 * and launches a background loop that logs each request's path and headers, then answers from
 * Reply. Tests swap Reply before sending and read Requests after. Dispose closes the listener,
 * which ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace MideNex.Tests.Shared
{
    /// <summary>
    /// A local HTTP listener on a free port: answers each request through Reply and keeps what it received.
    /// </summary>
    public sealed class TinyServer : IDisposable
    {
        /// <summary>
        /// Filled from the loop's thread under a lock on this list, so readers should take the same
        /// lock.
        /// </summary>
        public readonly List<(string Path, WebHeaderCollection Headers)> Requests = new List<(string, WebHeaderCollection)>();
        public Func<HttpListenerRequest, (int Status, string Body)> Reply = r => (200, "{}");
        public readonly string Url;
        private readonly HttpListener _listener = new HttpListener();

        public TinyServer()
        {
            // Binding port 0 lets the OS choose a free port; the probe is stopped so the listener
            // can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            Task.Run(Loop);
        }

        private async Task Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose closes the listener, this call throws, and returning here ends the
                // loop.
                try { context = await _listener.GetContextAsync(); } catch { return; }
                lock (Requests) Requests.Add((context.Request.Url.PathAndQuery, (WebHeaderCollection)context.Request.Headers));
                var (status, body) = Reply(context.Request);
                context.Response.StatusCode = status;
                var bytes = Encoding.UTF8.GetBytes(body ?? "");
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
