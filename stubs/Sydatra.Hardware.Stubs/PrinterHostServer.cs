/*
 * Stand-in for the remote printer host that HostPrinter talks to (/api/Printer/...): it takes a
 * check as JSON, fiscalizes it with its own counters and answers its fiscal data; it books cash
 * in/out and X/Z reports. A wrong secret is refused with status 403 and the serialized exception;
 * while Unavailable, every request gets status 503 and no body, as from a web server whose
 * application is stopped.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sydatra.Hardware.Stubs
{
    public sealed class PrinterHostServer : HttpStandIn
    {
        private readonly string _secret;
        private int _fd, _checkNumber, _shift = 1;

        public PrinterHostServer(string secret) => _secret = secret;

        public List<JObject> Checks { get; } = new List<JObject>();
        public decimal Cash { get; private set; }
        public List<string> Reports { get; } = new List<string>();
        public bool Unavailable { get; set; }

        public string Address => $"127.0.0.1:{Port}";

        protected override (int, string) Handle(HttpListenerRequest request, string body)
        {
            if (Unavailable)
                return (503, "");
            if (request.QueryString["secret"] != _secret)
                return (403, JsonConvert.SerializeObject(new Exception("Unknown printer secret")));
            var action = request.Url.AbsolutePath.Substring("/api/Printer/".Length);
            switch (action)
            {
                case "Print":
                    var check = JObject.Parse(body);
                    Checks.Add(check);
                    return (200, JsonConvert.SerializeObject(new
                    {
                        RegPrinterNumber = "0000000001012345",
                        PrinterNumber = "00106700000001",
                        Inn = check["OrganizationInn"],
                        Fn = "9999078900001234",
                        Fp = (3000000000L + _fd).ToString(CultureInfo.InvariantCulture),
                        CheckNumber = ++_checkNumber,
                        ShiftNumber = _shift,
                        Fd = ++_fd,
                        DateAndTime = DateTime.Now
                    }));
                case "CashIn":
                    Cash += decimal.Parse(request.QueryString["sum"], CultureInfo.InvariantCulture);
                    return (200, "");
                case "CashOuts":
                    Cash -= decimal.Parse(request.QueryString["sum"], CultureInfo.InvariantCulture);
                    return (200, "");
                case "XReport":
                case "ZReport":
                    Reports.Add(action);
                    if (action == "ZReport")
                    {
                        _shift++;
                        _checkNumber = 0;
                    }
                    return (200, "");
                default:
                    return (404, JsonConvert.SerializeObject(new Exception("Unknown action " + action)));
            }
        }
    }
}
