namespace Sydatra.Hardware.CardReader
{
    /// <summary>
    /// Описание ошибки считывателя карт
    /// </summary>
    public sealed class ErrorDescriptor
    {
        public ErrorDescriptor(Error error, string description)
        {
            Error = error;
            Description = description;
        }

        /// <summary>
        /// Код ошибки
        /// </summary>
        public Error Error { get; }

        /// <summary>
        /// Описание ошибки
        /// </summary>
        public string Description { get; }

        public override string ToString() => $"{Error}: {Description}";
    }
}
