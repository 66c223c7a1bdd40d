using Org.BouncyCastle.Math;
using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http
{
    public class QrPaymentData
    {
        /// <summary>
        /// Gets or sets unique payment ID assigned by CFT (PSC).
        /// </summary>
        [JsonProperty("documentId")]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets name of the sender bank.
        /// </summary>
        [JsonProperty("senderBank")]
        public string SenderBank { get; set; }

        /// <summary>
        /// Gets or sets BIC of the payer's bank.
        /// </summary>
        [JsonProperty("senderBankBic")]
        public string SenderBankBic { get; set; }

        /// <summary>
        /// Gets or sets name of the payer.
        /// </summary>
        [JsonProperty("senderName")]
        public string SenderName { get; set; }

        /// <summary>
        /// Gets or sets payer's account number in his bank.
        /// </summary>
        [JsonProperty("senderAccount")]
        public string SenderAccount { get; set; }

        /// <summary>
        /// Gets or sets purpose of payment.
        /// </summary>
        [JsonProperty("paymentPurpose")]
        public string PaymentPurpose { get; set; }

        /// <summary>
        /// Gets or sets amount in the smallest monetary units (kopecks for the Russian ruble).
        /// For example, the payment amount "10 rubles 23 kopecks" should be transmitted as "1023".
        /// </summary>
        [JsonProperty("amount")]
        public int Amount { get; set; }

        /// <summary>
        /// Gets or sets accounting date (settlement).
        /// The date is in RFC3339 format (example: 2015-07-28T13:21:43.519+03:00).
        /// </summary>
        [JsonProperty("settlementDate")]
        public string SettelmentDate { get; set; }
    }
}
