/*
 * Base of the two SBP bank stand-ins (RsSbpServer, RaifSbpServer): an HttpListener on 127.0.0.1
 * and a free port. Each request's JSON body goes to the bank's Handle, one request at a time, and
 * the HTTP status and JSON it returns go back to the client.
 */
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sydatra.Hardware.Stubs
{
    public abstract class SbpHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>The address to hand to the client, e.g. http://127.0.0.1:40123/.</summary>
        public string BaseAddress { get; }

        protected object Sync { get; } = new object();

        protected SbpHttpServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseAddress = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseAddress);
            _listener.Start();
            Task.Run(ListenAsync);
        }

        /// <summary>Answers one request: path without the leading slash, split at '/'.</summary>
        protected abstract (int Status, object? Body) Handle(string method, string[] path, NameValueCollection headers, JObject body);

        private async Task ListenAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            int status;
            object? body;
            try
            {
                string text;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    text = reader.ReadToEnd();
                var json = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
                var path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                lock (Sync)
                    (status, body) = Handle(context.Request.HttpMethod, path, context.Request.Headers, json);
            }
            catch (Exception e)
            {
                (status, body) = (500, new { code = "ERROR.INTERNAL", message = e.Message });
            }

            // One request a connection: Mono's HttpListener may leave a kept-alive connection unanswered.
            context.Response.KeepAlive = false;
            context.Response.StatusCode = status;
            if (body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        protected static string Now() => DateTimeOffset.Now.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz");

        public void Dispose() => _listener.Close();
    }
}
