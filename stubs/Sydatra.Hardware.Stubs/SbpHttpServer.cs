/*
 * Base of the two SBP bank stand-ins (RsSbpServer, RaifSbpServer), on HttpStandIn: each request's
 * JSON body goes to the bank's Handle, one request at a time, and the HTTP status and JSON it
 * returns go back to the client.
 */
using System.Collections.Specialized;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sydatra.Hardware.Stubs
{
    public abstract class SbpHttpServer : HttpStandIn
    {
        /// <summary>The address to hand to the client, e.g. http://127.0.0.1:40123/.</summary>
        public string BaseAddress => $"http://127.0.0.1:{Port}/";

        protected object Sync => this;

        /// <summary>Answers one request: path without the leading slash, split at '/'.</summary>
        protected abstract (int Status, object? Body) Handle(string method, string[] path, NameValueCollection headers, JObject body);

        protected override (int Status, string Body) Handle(HttpListenerRequest request, string text)
        {
            int status;
            object? body;
            try
            {
                var json = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
                (status, body) = Handle(request.HttpMethod, request.Url.AbsolutePath.Trim('/').Split('/'), request.Headers, json);
            }
            catch (Exception e)
            {
                (status, body) = (500, new { code = "ERROR.INTERNAL", message = e.Message });
            }
            return (status, body == null ? "" : JsonConvert.SerializeObject(body));
        }

        protected static string Now() => DateTimeOffset.Now.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz");
    }
}
