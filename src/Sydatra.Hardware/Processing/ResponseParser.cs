/*
 * Decodes the text records returned by a card terminal protocol into login, encashment and
 * transaction results and their printable receipts. A record carries a two-digit hexadecimal
 * length at positions 12–13, and its text starts at position 15 and runs for that length minus
 * one; ParseLength, ParseCheck and ParseTransactionCheck all read records this way.
 * ParseTransactionResponse finds the first information record, builds a semicolon-separated
 * identifier from fixed and escape-delimited fields, and hands the records after it to ParseCheck
 * for the receipt. Unknown transaction types and unlisted error codes end in ProcessingException,
 * and malformed input throws everywhere except in ParseCheck, which logs the failure and reports
 * success false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Processing
{
    /// <summary>
    /// Result of ParseLoginResponse; TerminalId stays null unless a response was parsed into it.
    /// </summary>
    public class LoginResponse
    {
        public string? TerminalId { get; set; } = null;

        public char StatusCode { get; set; }
    }

    public class ResponseParser
    {
        /// <summary>
        /// Receives the errors that ParseCheck catches instead of throwing.
        /// </summary>
        readonly ILogger _logger;
        public ResponseParser(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The third record (index 2) holds the totals: its hex length at 12–13 divided by 18 gives
        /// the number of 18-character entries starting at position 14, each a one-character type
        /// code, a 5-digit number and a 12-digit number. For length "36" (54), three entries are
        /// read at offsets 14, 32 and 50; a remainder below 18 is dropped by the integer division.
        /// Records from index 3 on form the receipt.
        /// </summary>
        public EncashmentResponse ParseEncashmentResponse(IEnumerable<string> response)
        {
            var descriptions = new List<TransactionDescription>();
            var len = Convert.ToInt32("0x" + response.ElementAt(2).Substring(12, 2), 16);
            for (var i = 0; i < len / 18; i++)
            {
                var offset = 14 + (18 * i);
                descriptions.Add(new TransactionDescription(
                    ParseTransactionType(response.ElementAt(2)[offset]),
                    int.Parse(response.ElementAt(2).Substring(offset + 1, 5)),
                    int.Parse(response.ElementAt(2).Substring(offset + 6, 12))));
            }
            return new EncashmentResponse(
                ParseTransactionCheck(response.Skip(3)),
                descriptions.ToArray());
        }

        /// <summary>
        /// Maps a one-character type code to its localized name; any unlisted character, such as
        /// '1', throws ProcessingException with code 1.
        /// </summary>
        private string ParseTransactionType(char code)
        {
            switch (code)
            {
                case '0':
                    return Resources.Sale;
                case '2':
                    return Resources.CashAdvance;
                case '3':
                    return Resources.MailOrder;
                case '4':
                    return Resources.Credit;
                case '5':
                    return Resources.ElectronicCommerce;
                case '6':
                    return Resources.OfflineSale;
                case '7':
                    return Resources.OfflineCash;
                case '8':
                    return Resources.Recurring;
                case '9':
                    return Resources.ReversalOfSale;
                case 'D':
                    return Resources.SaleBonus;
                case 'E':
                    return Resources.OfflineSaleBonus;
                case 'F':
                    return Resources.CreditBonus;
                case 'I':
                    return Resources.CashToBonus;
                case 'K':
                    return Resources.On_lineCredit;
                case 'N':
                    return Resources.BonusCorrectionDebit;
                case 'Q':
                    return Resources.Activation_Load;
                default:
                    throw new ProcessingException(1, ProcessingExceptionReason.Unknown);
            }
        }

        /// <summary>
        /// The terminal id is the ten characters at positions 2–11 and the status is the character
        /// at 15, so a response shorter than 16 characters throws.
        /// </summary>
        public LoginResponse ParseLoginResponse(string response)
        {
            return new LoginResponse
            {
                TerminalId = response.Substring(2, 10),
                StatusCode = response[15]
            };
        }

        /// <summary>
        /// Парсит чек из ответа конкретной транзакции.
        /// </summary>
        /// <returns>Список двух категорий</returns>
        private string[][] ParseCheck(IEnumerable<string> response, out bool success)
        {
            List<string> authText = new List<string>();
            List<string> annulledText = new List<string>();
            // Becomes true at the first record whose text contains a carriage return; that marker
            // record is not added, and every later record goes to the annulled list.
            bool isAnnulled = false;
            success = false;
            // Any parse failure is logged and leaves success false, but lines collected before the
            // failure are still returned.
            try
            {
                foreach (var r in response)
                {
                    var lenTerm = Convert.ToInt32("0x" + r.Substring(12, 2), 16);
                    // Example: length "0B" is 11, so 10 characters are read from position 15; the
                    // text is then split into receipt lines at each "\n".
                    string text = r.Substring(15, lenTerm - 1);
                    if (text.IndexOf("\r") != -1)
                        isAnnulled = true;
                    else
                    {
                        string[] strings = text.Split(new[] { "\n" }, StringSplitOptions.None);
                        if (isAnnulled)
                            annulledText.AddRange(strings);
                        else
                            authText.AddRange(strings);
                    }
                }
                success = true;
            }
            catch (Exception ex) 
            {
                _logger.LogError(ex, ex.Message);
            }

            // Each non-empty section gets four trailing single-space lines; an empty section stays
            // empty.
            if ( authText.Count != 0 )
                authText.AddRange(new[] { " ", " ", " ", " " });

            if (annulledText.Count != 0)
                annulledText.AddRange(new[] { " ", " ", " ", " " });

            // Index 0 holds the authorization receipt and index 1 the annulled one.
            return new[] { authText.ToArray(), annulledText.ToArray() };
        }

        /// <summary>
        /// Парсит чек из ответа на запрос с данными о терминале.
        /// </summary>
        public string[] ParseTransactionCheck(IEnumerable<string> response)
        {
            // Unlike ParseCheck, a malformed record throws here, and the four padding lines are
            // appended even when there are no records.
            var check = new List<string>();
            foreach (var r in response)
            {
                var lenTerm = Convert.ToInt32("0x" + r.Substring(12, 2), 16);
                check.AddRange(r.Substring(15, lenTerm - 1).Split(new[] { "\n" }, StringSplitOptions.None));
            }
            return check.Concat(new[] { " ", " ", " ", " " }).ToArray();
        }

        /// <summary>
        /// Парсит транзакционный ответ.
        /// </summary>
        public TransactionResponse ParseTransactionResponse(IEnumerable<string> response,
            string term, out bool success)
        {
            int infoIndex = -1;
            // Finds the first record whose first character is '6'; that record holds the
            // transaction details.
            for (int i = 0; i < response.Count(); i++)
            {
                if (response.ElementAt(i)[0] == '6')
                {
                    infoIndex = i;
                    break;
                }
            }
            // Without such a record the response is rejected with the E1 message.
            if (infoIndex == -1)
            {
                throw new ProcessingException(ParseErrorCode("E1"), ProcessingExceptionReason.Unknown);
            }
            var infoString = response.ElementAt(infoIndex);
            // The RRN is the 12 characters at positions 59–70.
            string rrn = infoString.Substring(59, 12);
            int firstEscapeIndex = infoString.IndexOf('\x1b');
            int secondEscapeIndex = infoString.IndexOf('\x1b', firstEscapeIndex + 1);
            // The card account is the text between the first and second ESC characters.
            string cardAccount = infoString.Substring(firstEscapeIndex + 1, secondEscapeIndex - firstEscapeIndex - 1);
            int lastEscapeIndex = infoString.LastIndexOf('\x1b');
            // The masked PAN is the text between the last two ESC characters.
            int previousEscapeIndex = infoString.LastIndexOf('\x1b', lastEscapeIndex - 1);
            string maskedPan = infoString.Substring(
                previousEscapeIndex + 1,
                lastEscapeIndex - previousEscapeIndex - 1);
            // A prefix ending in ':' is removed, so "X:1234" becomes "1234"; a colon at position 0
            // is kept because only an index above 0 triggers the cut.
            var delimiterIndex = maskedPan.IndexOf(":");
            if (delimiterIndex > 0)
            {
                maskedPan = maskedPan.Substring(delimiterIndex + 1);
            }
            // The identifier joins RRN, masked PAN, card account and the caller's term with
            // semicolons; ParseCheck's success flag is passed straight out.
            return new TransactionResponse($"{rrn};{maskedPan};{cardAccount};{term}",
                ParseCheck(response.Skip(infoIndex + 1), out success));
        }

        public int ParseLength(string message)
        {
            // Same hexadecimal length field at positions 12–13 that the other parsers read; "1A"
            // yields 26.
            return Convert.ToInt32("0x" + message.Substring(12, 2), 16);
        }

        /// <summary>
        /// Maps a protocol code to its resource message; any unlisted code throws
        /// ProcessingException carrying the E1 message.
        /// </summary>
        public string ParseErrorCode(string code)
        {
            switch (code)
            {
                case "01":
                    return Resources._01;
                case "02":
                    return Resources._02;
                case "03":
                    return Resources._03;
                case "04":
                    return Resources._04;
                case "05":
                    return Resources._05;
                case "06":
                    return Resources._06;
                case "07":
                    return Resources._07;
                case "08":
                    return Resources._08;
                case "09":
                    return Resources._09;
                case "10":
                    return Resources._10;
                case "11":
                    return Resources._11;
                case "12":
                    return Resources._12;
                case "13":
                    return Resources._13;
                case "14":
                    return Resources._14;
                case "15":
                    return Resources._15;
                case "16":
                    return Resources._16;
                case "A1":
                    return Resources.A1;
                case "E1":
                    return Resources.E1;
                case "E2":
                    return Resources.E2;
                case "E3":
                    return Resources.E3;
                case "E4":
                    return Resources.E4;
                case "E5":
                    return Resources.E5;
                case "E6":
                    return Resources.E6;
                case "E7":
                    return Resources.E7;
                case "E8":
                    return Resources.E8;
                case "E9":
                    return Resources.E9;
                case "EA":
                    return Resources.EA;
                case "I1":
                    return Resources.I1;
                case "I2":
                    return Resources.I2;
                case "I3":
                    return Resources.I3;
                case "I4":
                    return Resources.I4;
                case "I5":
                    return Resources.I5;
                case "I6":
                    return Resources.I6;
                case "I7":
                    return Resources.I7;
                case "I8":
                    return Resources.I8;
                case "M1":
                    return Resources.M1;
                case "M2":
                    return Resources.M2;
                case "M3":
                    return Resources.M3;
                case "M4":
                    return Resources.M4;
                case "M5":
                    return Resources.M5;
                default:
                    // The recursive call ends at once, because "E1" is itself a listed case.
                    throw new ProcessingException(ParseErrorCode("E1"), ProcessingExceptionReason.Unknown);
            }
        }
    }
}
