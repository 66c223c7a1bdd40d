/*
 * An immutable record of one bank or other processing transaction from the journal, rebuilt from
 * JSON through the marked constructor. Every field except the transaction type stays a string
 * exactly as received, including the amounts, date and time. No parsing, validation or formatting
 * happens here, so consumers must interpret the text themselves.
 */
using Newtonsoft.Json;

namespace Sydatra.Hardware.Processing
{
    /// <summary>Представляет запись в журнале банковских или иных транзакций.</summary>
    public sealed class ProcessingJournalRecord
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ProcessingJournalRecord"/>.
        /// </summary>
        /// <param name="recordId">Идентификатор записи.</param>
        /// <param name="rrn">RRN транзакции.</param>
        /// <param name="clientCard">Номер карты клиента.</param>
        /// <param name="clientExpiryDate">Дата окончания карты клиента.</param>
        /// <param name="cardName">Номер карты.</param>
        /// <param name="amount">Сумма.</param>
        /// <param name="type">Тип транзакции.</param>
        /// <param name="termNum">TID терминала.</param>
        /// <param name="merchNum">MID терминала.</param>
        /// <param name="date">Дата.</param>
        /// <param name="time">Время.</param>
        /// <param name="authCode">Код авторизации.</param>
        /// <param name="amountClear">Изначальная сумма транзакции.</param>
        /// <param name="merchantTSN">Merchant TSN.</param>
        /// <param name="cardType">Тип карты.</param>
        [JsonConstructor]
        public ProcessingJournalRecord(string recordId, string rrn, string clientCard, string clientExpiryDate, string cardName, string amount, ProcessingJournalRecordType type, string termNum, string merchNum, string date, string time, string authCode, string amountClear, string merchantTSN, string cardType)
        {
            // Newtonsoft fills these constructor parameters from JSON properties matched by name.
            // Renaming a parameter therefore changes which JSON field feeds the property.
            RecordId = recordId;
            // No argument is checked, so a JSON field that is absent leaves the matching string
            // property null.
            RRN = rrn;
            ClientCard = clientCard;
            ClientExpiryDate = clientExpiryDate;
            CardName = cardName;
            // Amount and AmountClear stay as text. Comparing or summing them needs parsing by the
            // caller, and the text's number format is whatever the source wrote.
            Amount = amount;
            // Type is the only value turned into a typed form during deserialization, so an
            // unreadable type value fails the whole record.
            Type = type;
            TermNum = termNum;
            MerchNum = merchNum;
            // Date and Time are separate strings that are never combined or parsed here, so
            // building a point in time is left to the reader.
            Date = date;
            Time = time;
            AuthCode = authCode;
            AmountClear = amountClear;
            MerchantTSN = merchantTSN;
            CardType = cardType;
        }

        /// <summary>Идентификатор записи.</summary>
        public string RecordId { get; }

        /// <summary>RRN транзакции.</summary>
        public string RRN { get; }

        /// <summary>Номер клиентской карты.</summary>
        public string ClientCard { get; }

        /// <summary>Срок окончания действия клиентской карты.</summary>
        public string ClientExpiryDate { get; }

        /// <summary>Имя клиента.</summary>
        public string CardName { get; }
        
        /// <summary>Сумма транзакции.</summary>
        public string Amount { get; }
        
        /// <summary>Тип транзакции.</summary>
        public ProcessingJournalRecordType Type { get; }
        
        /// <summary>TID терминала.</summary>
        public string TermNum { get; }
        
        /// <summary>MID терминала.</summary>
        public string MerchNum { get; }
        
        /// <summary>Дата транзакции.</summary>
        public string Date { get; }
        
        /// <summary>Время транзакции.</summary>
        public string Time { get; }
        
        /// <summary>Код авторизации.</summary>
        public string AuthCode { get; }
        
        /// <summary>Изначальная сумма транзакции.</summary>
        public string AmountClear { get; }

        /// <summary>Merchant TSN.</summary>
        public string MerchantTSN { get; }

        /// <summary>Маркер карты.</summary>
        public string CardType { get; }
    }
}
