namespace Sydatra.Hardware.CardReader
{
    /// <summary>
    /// Фабрика считывателей карт
    /// </summary>
    public interface ICardReaderFactory
    {
        /// <summary>
        /// Может ли фабрика создать считыватель по настройкам
        /// </summary>
        bool CanCreate(ICardReaderSettings settings);

        /// <summary>
        /// Создаёт считыватель по настройкам
        /// </summary>
        ICardReader Create(ICardReaderSettings settings);
    }
}
