namespace Sydatra.Hardware
{
    /// <summary>
    /// Результат выделения номера карты из данных считывателя
    /// </summary>
    public sealed class UidResult
    {
        public UidResult(string? uid, string? message = null)
        {
            Uid = uid;
            Message = message;
        }

        /// <summary>
        /// Номер карты выделен
        /// </summary>
        public bool Success => Uid != null;

        /// <summary>
        /// Номер карты
        /// </summary>
        public string? Uid { get; }

        /// <summary>
        /// Сообщение о пропущенных данных
        /// </summary>
        public string? Message { get; }
    }
}
