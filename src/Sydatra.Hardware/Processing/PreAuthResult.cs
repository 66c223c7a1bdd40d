namespace Sydatra.Hardware.Processing
{
    /// <summary>Транзакция комиссии(10013)</summary>
    public class PreAuthResult
    {
        /// <summary>Максимально возможная сумма, которую можно отправить на оплату</summary>
        public decimal? MaxAmount { get; set; }

        /// <summary>Карта лояльности. P - плюс. M - минус.</summary>
        public string? LoyalityCard { get; set; }

        /// <summary>Сумма скидки в карте лояльности</summary>
        public int Amount { get; set; }

        /// <summary>Hash из ответа Комиссии для дальнейших манипуляций при оплате</summary>
        public string? Hash { get; set; }

        /// <summary>Ответ приложения оплаты, который будет отправлен обратно в ККТ в виде строки 491 36</summary>
        public TransactionResponse? Response { get; set; }
    }
}
