/*
 * Builds a check in memory and sends it as JSON to a remote HTTP API instead of driving a device
 * directly. BeginCheckAsync must run first: it creates the check that AddCheckEntryAsync appends
 * to. CloseCheckAsync completes that check, posts it and returns the CheckData deserialized from
 * the reply. Cash movements and X or Z reports are plain requests to their own endpoints, while
 * printing, cutting, feeding and session calls complete without doing anything. Every request
 * carries the secret as a query parameter, and request failures are rethrown as PrinterException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Newtonsoft.Json;

namespace Sydatra.Hardware.Printers
{
  public sealed class HostPrinter : TextPrinterBase
  {
    /// <summary>
    /// Null until BeginCheckAsync runs; the other check methods read it with no null check.
    /// </summary>
    private CheckDocument _check;
    private IPrinterSettings _printerSettings;
    private readonly string _url;
    private readonly string _secret;


    public HostPrinter(ITextDocumentRenderer renderer, IPrinterSettings printerSettings) :
      base(renderer)
    {
      _printerSettings = printerSettings;
      _url = "http://" + _printerSettings.IpAddress.Trim().TrimEnd('/') + "/api/Printer";
      // A null secret becomes an empty value, and the secret is escaped so characters such as &
      // cannot split the query.
      _secret = "secret=" + Uri.EscapeDataString(_printerSettings.Secret ?? "");
    }

    /// <summary>
    /// Getter-only and never assigned, so it is always false.
    /// </summary>
    public override bool SupportsPackPrinting { get; }

    public override bool KeepAlive => false;

    public override Task<ValidateMarking> AddCheckEntryAsync(string text, decimal quantity, decimal price, decimal discount, int section, Vat vat, EntryType entryType, PaymentMode paymentMode, string inn, AgentType? agent, string principleName, string principlePhone, string comment, string markingCode)
    {
      // The VAT amount is always passed as 0.00m. The marking code is not checked, and the
      // returned status is always None.
      _check.Entries.Add(new CheckEntry(text, quantity, price, discount, section, vat, 0.00m, entryType, paymentMode, inn, agent, principleName, principlePhone, comment, markingCode));
      return Task.FromResult(new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, ""));
    }

    public override Task<ValidateMarking> ValidateMarkAsync(string markingCode)
    {
      return Task.FromResult(new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, ""));
    }

    public override Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType, string header, string contact, string organizationName, string organizationInn, bool printCheck)
    {
      _check = new CheckDocument
      {
        Type = checkType,
        TaxSystemType = taxSystemType,
        Header = header, Contact = contact,
        OrganizationName = organizationName,
        OrganizationInn = organizationInn,
        PrintCheck = printCheck
      };
      return Task.CompletedTask;
    }
    public override Task<CheckData> CloseCheckAsync(string footer, params Pay[] pays)
    {
      _check.Footer = footer;
      _check.Pays = pays;
      // The HTTP call runs synchronously, and its result is wrapped in an already completed task.
      return Task.FromResult(GetCheckData());
    }

    private CheckData GetCheckData()
    {
      try
      {
        var request = System.Net.WebRequest.Create(_url + "/Print?" + _secret);

        request.Method = "POST";
        request.ContentType = "application/json";
        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
        {
          string json = JsonConvert.SerializeObject(_check);
          streamWriter.Write(json);
          streamWriter.Flush();
          streamWriter.Close();
        }

        using var response = request.GetResponse();
        var dataStream = response.GetResponseStream();
        CheckData check;
        using (StreamReader reader = new StreamReader(dataStream))
        {
          check = JsonConvert.DeserializeObject<CheckData>(reader.ReadToEnd());
        }
        return check;
      }
      catch (System.Net.WebException ex)
      {
        // With no response, such as a failed connection, the original message is kept.
        if (ex.Response == null)
          throw new PrinterException(ex.Message, ex);
        using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
        {
          System.Exception? exc;
          // The error body is read as a serialized Exception; if it cannot be parsed, the outer
          // WebException message is used instead.
          try { exc = JsonConvert.DeserializeObject<System.Exception>(reader.ReadToEnd()); }
          catch (Exception) { exc = null; }
          if (exc == null)
            throw new PrinterException(ex.Message, ex);
          throw new PrinterException(exc.Message, exc);
        }
      }
    }

    public override async Task CashInAsync(decimal sum)
    {
      try
      {
        (await System.Net.WebRequest.Create(_url + "/CashIn?sum=" + sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&" + _secret).GetResponseAsync()).Dispose();
      }
      catch (Exception ex)
      {
        throw new PrinterException(ex.Message, ex);
      }
    }

    public override async Task CashOutAsync(decimal sum)
    {
      try
      {
        (await System.Net.WebRequest.Create(_url + "/CashOuts?sum=" + sum.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&" + _secret).GetResponseAsync()).Dispose();
      }
      catch (Exception ex)
      {
        throw new PrinterException(ex.Message, ex);
      }
    }

    public override Task OpenSessionAsync()
    {
      return Task.CompletedTask;
    }

    public override Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment)
    {
      return Task.CompletedTask;
    }

    public override Task PrintQrCodeAsync(string qr)
    {
      return Task.CompletedTask;
    }

    public override Task ReadyAsync()
    {
      return Task.CompletedTask;
    }

    public override Task CutAsync()
    {
      return Task.CompletedTask;
    }

    public override Task FeedAsync()
    {
      return Task.CompletedTask;
    }

    public override Task LongFeedAsync()
    {
      return Task.CompletedTask;
    }

    public override async Task ReportAsync(ReportType report)
    {
      try
      {
        string url;
        // Any report type other than Z goes to the XReport endpoint.
        if (report == ReportType.Z)
        {
          url = _url + "/ZReport?" + _secret;
        }
        else
        {
          url = _url + "/XReport?" + _secret;
        }
        (await System.Net.WebRequest.Create(url).GetResponseAsync()).Dispose();

      }
      catch (Exception ex)
      {
        throw new PrinterException(ex.Message, ex);
      }
    }

    public override Task CancelCheckIfOpenAsync()
    {
      return Task.CompletedTask;
    }
  }
}
