/*
 * Drives a fiscal printer through an HTTP command server by turning each receipt, cash and paper
 * operation into a text command such as "Name(Key=Value,...)" and sending it as a GET request.
 * Every command goes through SendMessage, which URL-encodes it, sends it to the base address set
 * in the constructor and returns the response text. When a request fails, any receipt still open
 * on the device is cancelled first and then a PrinterException is thrown. Callers open a receipt,
 * add entries, then close it with payments, after which GetValue pulls the date, receipt number
 * and device numbers out of the responses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Printers
{
    public class TremolPrinter : TextPrinterBase
    {
        /// <summary>
        /// One client per printer instance; its BaseAddress is set in the constructor, so every
        /// request path below is relative to the printer server.
        /// </summary>
        readonly HttpClient _client = new HttpClient();
        private readonly IPrinterSettings _settings;
        private readonly ICashier _cashier;

        public TremolPrinter(ITextDocumentRenderer renderer, IPrinterSettings settings, ICashier cashier) :
            base(renderer)
        {
            var url = string.IsNullOrEmpty(settings.IpAddress) ? "http://localhost:4444" : settings.IpAddress.Contains("://") ? settings.IpAddress : "http://" + settings.IpAddress;
            Uri.TryCreate(url, UriKind.Absolute, out var tremolUrl);
            _settings = settings;
            _client.BaseAddress = tremolUrl;
            _cashier = cashier;
            // The serial port and baud rate are sent in the background and not awaited, so the
            // constructor returns before the server has accepted them.
            Task.Run(async () => await SendMessage($"Settings(tcp=0,com={settings.Port},baud={settings.BaudRate})"));
        }

        public override bool SupportsPackPrinting => false;
        public override bool KeepAlive => false;

        /// <summary>
        /// Line splitting in PrintLinesAsync applies only when a positive line length is
        /// configured.
        /// </summary>
        public bool IsNeedLineBreaks => _settings.StringLength.HasValue
            ? _settings.StringLength.Value > 0
            : false;

        /// <summary>
        /// The same value serves as both operator number and password in every command that needs
        /// them; with no cashier identity it is "1".
        /// </summary>
        public string Identity => !string.IsNullOrEmpty(_cashier.Identity) ? _cashier.Identity : "1";

        public override async Task<ValidateMarking> AddCheckEntryAsync(string text, decimal quantity, decimal price,
            decimal discount, int section, Vat vat,
            EntryType entryType, PaymentMode paymentMode, string inn,
            AgentType? agent, string principleName, string principlePhone,
            string comment, string markingCode)
        {
            StringBuilder builder = new StringBuilder();
            char vatClass;
            switch (vat)
            {
                case Vat.Vat0:
                    vatClass = 'A';
                    break;
                case Vat.Vat10:
                    vatClass = 'C';
                    break;
                case Vat.Vat18:
                case Vat.Vat20:
                    vatClass = 'D';
                    break;
                case Vat.VatPsnPatent5:
                case Vat.VatPsnPatent8:
                case Vat.VatPsnPatent10:
                case Vat.VatPsnPatent20:
                case Vat.None:
                case Vat.VatRnokpPatent5:
                case Vat.VatRnokpPatent8:
                case Vat.VatRnokpPatent10:
                case Vat.VatRnokpPatent20:
                    // These cases use the last character of the enum name as the class, e.g.
                    // VatPsnPatent5 gives '5' and None gives 'e'.
                    vatClass = vat.ToString().ToCharArray().Last();
                    break;
                default:
                    var errorOnVat = $"Vat {vat} is not supported by this printer. ";
                    await CancelReceiptIfOpen(errorOnVat);
                    throw new PrinterException($"{Resources.Printer_Termol} {errorOnVat}");
            }

            // Names are cut to 36 characters before sanitizing, and the substitutions below change
            // characters but never the length.
            text = text.Length > 36 ? text.Substring(0, 36) : text;
            // Commas, '=' and brackets are swapped out because the command text uses them as
            // separators, e.g. "Milk (1,5 l)" becomes "Milk [1.5 l]".
            text = text.Replace(',', '.').Replace('№', 'N').Replace('#', 'N').Replace('"', '\'').Replace('\\', '/').Replace('=', ' ')
                .Replace('|', 'l').Replace('^', ' ').Replace('?', ' ').Replace('(', '[').Replace(')', ']').Replace('{', '[').Replace('}', ']');

            // With price 10.5, quantity 2 and discount 1 this builds
            // "SellPLUWithSpecifiedVat(NamePLU=Milk,OptionVATClass=D,Price=10.5,Quantity=2,DiscAddV=-1)";
            // the discount is always sent as a negative value.
            builder.Append($"SellPLUWithSpecifiedVat(NamePLU={text},OptionVATClass={vatClass},Price={GetDecimalWithPoint(price)},Quantity={GetDecimalWithPoint(quantity)}");
            if (discount > 0)
            {
                builder.Append($",DiscAddV=-{GetDecimalWithPoint(discount)}");
            }
            builder.Append(')');

            await SendMessage(builder.ToString());
            if (!string.IsNullOrEmpty(comment))
            {
                // The comment is printed as plain text lines after the item, one PrintText command
                // per line.
                await PrintLinesAsync(new List<string>(comment.Split(new[] { "\r\n", "\n\r", "\n" }, StringSplitOptions.None)), Alignment.Left);
            }
            // The printer does not check marking codes, so the code comes back with status None
            // and empty fields.
            return new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0,
                "");
        }

        public override Task<ValidateMarking> ValidateMarkAsync(string markingCode)
        {
            return Task.FromResult(new ValidateMarking(markingCode, KMServerCheckingStatus.None, 0, "", 0, 0, ""));
        }

        public override async Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType,
                                string header, string contact, string organizationName, string organizationInn,
                                bool printCheck)
        {
            // Return receipts open nothing on the device; only other check types reach the
            // commands below.
            if (checkType == CheckType.Return)
            {
                return;
            }
            // A receipt left open by an earlier failed sale is cancelled first, so OpenReceipt_V2
            // starts from a clean state.
            await CancelReceiptIfOpen("Error on beginning receipt. ");

            await SendMessage($"OpenReceipt_V2(OperNum={Identity},OperPass={Identity},OptionFiscalRcpPrintType=0)");
        }
        public override Task CashInAsync(decimal sum)
        {
            return SendMessage($"ReceivedOnAccount_PaidOut(OperNum={Identity},Password={Identity},OptionPaymentType=0,Amount={GetDecimalWithPoint(sum)})");
        }
        public override Task CashOutAsync(decimal sum)
        {
            // Cash out uses the same command as cash in, told apart only by the negative amount.
            return SendMessage($"ReceivedOnAccount_PaidOut(OperNum={Identity},Password={Identity},OptionPaymentType=0,Amount=-{GetDecimalWithPoint(sum)})");
        }
        public override async Task<CheckData> CloseCheckAsync(string footer, params Pay[] pays)
        {
            // Payments of the same type are summed first, so cash of 5 and 3 becomes one cash
            // payment of 8; types other than the three below send no command.
            var resultPays = pays.GroupBy(b => b.Type).Select(b => new Pay(b.ToList().Sum(c => c.Amount), b.Key));

            foreach (var pay in resultPays)
            {
                switch (pay.Type)
                {
                    case CheckPaymentType.Cash:
                        await SendMessage("Payment(OptionPaymentType=0,OptionChange=0,Amount=" +
                                          GetDecimalWithPoint(pay.Amount) + ",OptionChangeType=0)");
                        break;
                    case CheckPaymentType.Electronic:
                        await SendMessage("Payment(OptionPaymentType=1,OptionChange=1,Amount=" +
                                          GetDecimalWithPoint(pay.Amount) + ",OptionChangeType=1)");
                        break;
                    case CheckPaymentType.Credit:
                        await SendMessage("Payment(OptionPaymentType=4,OptionChange=1,Amount=" +
                                          GetDecimalWithPoint(pay.Amount) + ",OptionChangeType=1)");
                        break;
                }
            }
            // The receipt is closed before any device data is read, so read failures below cannot
            // undo the sale.
            await SendMessage("CashPayCloseReceipt()");

            var checkData = new CheckData();

            try
            {
                // Read failures, including a missing field in a response, are stored on
                // CheckData.Exception instead of being thrown; DateTime.Parse uses the current
                // culture.
                var rezTimeDateStr = await SendMessage("ReadDateTime()");
                checkData.DateAndTime = DateTime.Parse(GetValue(rezTimeDateStr, "DateTime"));

                var rezLastReceipt = await SendMessage("ReadLastReceiptNum()");
                checkData.CheckNumber = int.Parse(GetValue(rezLastReceipt, "TotalReceiptCounter"));

                var resSerialnum = await SendMessage("ReadSerialAndFiscalNums()");
                checkData.RegPrinterNumber = GetValue(resSerialnum, "SerialNum");
                checkData.Fn = GetValue(resSerialnum, "FMNum");
            }
            catch (Exception ex)
            {
                checkData.Exception = ex;
            }

            return checkData;
        }

        public override async Task CutAsync()
        {
            // Three paper feeds move the printed text past the cutter before the cut.
            await LongFeedAsync();
            await SendMessage("CutPaper()");
        }

        public override Task FeedAsync()
        {
            return SendMessage("PaperFeed()");
        }

        public override async Task LongFeedAsync()
        {
            for (int i = 0; i < 3; i++)
                await SendMessage("PaperFeed()");
        }

        public override Task OpenSessionAsync()
        {
            return Task.CompletedTask;
        }

        public override async Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment)
        {
            List<string> resLines = new List<string>();
            // Lines that already contain line breaks are split again, so each printed command
            // holds one physical line.
            foreach (var line in lines)
                resLines.AddRange(line.Split(new[] { "\r\n", "\n\r", "\n" }, StringSplitOptions.None));
            foreach (var line in resLines)
            {
                // Same substitutions as item names, since the text is placed inside a command.
                string resLine = line.Replace(',', '.').Replace('№', 'N').Replace('#', 'N').Replace('"', '\'').Replace('\\', '/').Replace('=', ' ')
                    .Replace('|', 'l').Replace('^', ' ').Replace('?', ' ').Replace('(', '[').Replace(')', ']').Replace('{', '[').Replace('}', ']');

                if (IsNeedLineBreaks)
                {
                    // Each chunk holds one character less than the configured length; with a
                    // length of 33, a 70-character line is sent as chunks of 32, 32 and 6.
                    var symbolsInLine = _settings.StringLength!.Value - 1;
                    // For an empty line (0 - 1) / 32 is 0 in integer division, so one empty
                    // PrintText command is still sent and the blank line keeps its place.
                    for (int i = 0; i <= (resLine.Length - 1) / symbolsInLine; i++)
                    {
                        var len = resLine.Length > ((i + 1) * symbolsInLine) ? symbolsInLine : resLine.Length - (i * symbolsInLine);
                        await SendMessage("PrintText(Text=" + resLine.Substring(i * symbolsInLine, len) + ")");
                    }
                }
                else
                {
                    await SendMessage("PrintText(Text=" + resLine + ")");
                }
            }    
        }

        public override Task PrintQrCodeAsync(string qr)
        {
            // Only 13-digit strings are printed; anything else is ignored without an error, and
            // only the first 12 digits are sent.
            if(qr.Length != 13 || !new Regex("^[0-9]+$").IsMatch(qr))
            {
                return Task.CompletedTask;
            }
            return SendMessage("PrintBarcode(OptionCodeType=2,CodeLen=12,CodeData=" + qr.Substring(0, 12) + ")");
        }

        public override async Task ReadyAsync()
        {
            // Clears any open receipt, then reads the device status; a failed status request
            // throws through SendMessage.
            await CancelCheckIfOpenAsync();
            await SendMessage("ReadStatusFP()");

        }
        public override Task ReportAsync(ReportType report)
        {
            switch (report)
            {
                case ReportType.X:
                    // The enum name goes into the command, so a Z report sends
                    // "PrintDailyReport(OptionZeroing=Z)".
                    return SendMessage($"PrintDailyReport(OptionZeroing={report})");
                case ReportType.Z:
                    return SendMessage($"PrintDailyReport(OptionZeroing={report})");
                default:
                    throw new PrinterException(Resources.Printer_Termol + " This type of report is not implemented");
            }
        }

        private async Task<string> SendMessage(string resource)
        {
            StringBuilder serverResource = new StringBuilder();
            // HttpUtility.UrlEncode turns spaces into '+', so the command is split on spaces, each
            // part encoded and the parts joined with "%20"; "PrintText(Text=A B)" becomes
            // "PrintText%28Text%3dA%20B%29". Empty parts from repeated spaces still get their
            // separator, so every space survives.
            var parametres = resource.Split(' ');
            for (int i = 0; i < parametres.Length; i++)
            {
                if (parametres[i].Length > 0)
                    serverResource.Append(HttpUtility.UrlEncode(parametres[i]));
                if (i != parametres.Length - 1)
                    serverResource.Append("%20");
            }

            var request = new HttpRequestMessage(HttpMethod.Get, serverResource.ToString());
            HttpResponseMessage response;
            try
            {
                response = await _client.SendAsync(request);
            }
            catch (Exception ex)
            {
                var message = $"Error on sending request, resource: {resource}, ex: {ex.Message}, resource: {resource}. ";
                // If the cancel itself fails, its PrinterException, which carries this message, is
                // thrown instead of the one below.
                await CancelReceiptIfOpen(message);
                throw new PrinterException($"{Resources.Printer_Termol} {message}", ex);
            }

            if (!response.IsSuccessStatusCode)
            {
                var errorContent = await response.Content.ReadAsStringAsync();
                var message = $"Response was not success, code: {response.StatusCode}, content: {errorContent}, resource: {resource}. ";
                await CancelReceiptIfOpen(message);
                throw new PrinterException($"{Resources.Printer_Termol} {message}");
            }
            return await response.Content.ReadAsStringAsync();
        }

        private string GetValue(string response, string fieldName)
        {

            // Takes the first response line containing the field name, splits it on a quote
            // followed by a space, picks the part starting with "Value" and strips the quotes
            // after the last '='. For instance Name="FMNum" Value="123" Type="Text" yields 123. If
            // no line or part matches, the chain throws NullReferenceException.
            return response
                .Split('\n')
                .FirstOrDefault(b => b.Contains(fieldName))
                .Split(new[] { "\" " }, StringSplitOptions.None)
                .FirstOrDefault(b => b.StartsWith("Value"))
                .Split('=')
                .LastOrDefault()
                .Trim('\"');
        }

        private string GetDecimalWithPoint(decimal d)
        {
            // Forces '.' as the decimal separator whatever the current culture, so 12.50m is sent
            // as "12.50".
            NumberFormatInfo nfi = new NumberFormatInfo { NumberDecimalSeparator = "." };
            return d.ToString(nfi);
        }

        private async Task CancelReceiptIfOpen(string outterMessage)
        {
            try
            {
                // Requests go straight through the client rather than SendMessage, so a failure
                // here cannot start another cancel attempt.
                var info = new HttpRequestMessage(HttpMethod.Get, HttpUtility.UrlEncode("ReadCurrentReceiptInfo()"));
                var cancelReceiptRequest = new HttpRequestMessage(HttpMethod.Get, HttpUtility.UrlEncode("CancelReceipt()"));
                var response = await _client.SendAsync(info);

                if (!response.IsSuccessStatusCode)
                {
                    var errorContent = await response.Content.ReadAsStringAsync();
                    throw new PrinterException($"{Resources.Printer_Termol} Error on reading receipt info, code: {response.StatusCode}, content: {errorContent}. ");
                }

                var responseContent = await response.Content.ReadAsStringAsync();

                // A receipt is cancelled only when the device reports it open; otherwise the
                // method returns without sending anything more.
                if (GetValue(responseContent, "IsReceiptOpened") == "1")
                {
                    response = await _client.SendAsync(cancelReceiptRequest);
                    if (!response.IsSuccessStatusCode)
                    {
                        var errorContent = await response.Content.ReadAsStringAsync();
                        throw new PrinterException($"{Resources.Printer_Termol} Error on reading receipt info, code: {response.StatusCode}, content: {errorContent}. ");
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a parse error in GetValue, is rethrown as a
                // PrinterException that carries the caller's message and the cause.
                var builder = new StringBuilder();
                builder.Append($"{Resources.Printer_Termol} ");
                if (!string.IsNullOrEmpty(outterMessage)) builder.Append($"Outer message: {outterMessage}");
                builder.Append($"Error occured on cancel: {ex.Message}.");
                throw new PrinterException(builder.ToString(), ex);
            }
        }

        public override Task CancelCheckIfOpenAsync()
        {

            // Uses the same outer message as BeginCheckAsync, so errors read as failures on
            // beginning a receipt.
            return CancelReceiptIfOpen("Error on beginning receipt. ");
        }
    }
}
