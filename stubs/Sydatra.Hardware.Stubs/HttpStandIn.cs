/*
 * Base of the HTTP host stand-ins: an HttpListener on 127.0.0.1 and a free port that hands each
 * request, one at a time, to Handle and writes the answer it returns.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Sydatra.Hardware.Stubs
{
    public abstract class HttpStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;

        protected HttpStandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public int Port { get; }

        /// <summary>Answers a request with a status code and a body.</summary>
        protected abstract (int Status, string Body) Handle(HttpListenerRequest request, string body);

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                (int Status, string Body) answer;
                lock (this)
                    answer = Handle(context.Request, body);
                var bytes = Encoding.UTF8.GetBytes(answer.Body);
                // One request a connection: Mono's HttpListener may leave a kept-alive connection unanswered.
                context.Response.KeepAlive = false;
                context.Response.StatusCode = answer.Status;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }
}
