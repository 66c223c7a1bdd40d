namespace Sydatra.Hardware
{
    /// <summary>
    /// Правила выделения номера карты из данных считывателя
    /// </summary>
    public interface IUidExtractSettings
    {
        /// <summary>
        /// Считыватель передает номер карты текстом (ASCII); иначе номер - байты, выводимые в HEX
        /// </summary>
        bool AsciiData { get; }

        /// <summary>
        /// Байт начала посылки; null - посылка начинается с первого байта
        /// </summary>
        byte? StartByte { get; }

        /// <summary>
        /// Байт конца посылки; null - посылка заканчивается последним полученным байтом
        /// </summary>
        byte? EndByte { get; }

        /// <summary>
        /// Смещение номера карты от начала посылки (после байта начала)
        /// </summary>
        int Offset { get; }

        /// <summary>
        /// Длина номера карты в байтах; 0 - до конца посылки
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Выводить байты номера в обратном порядке
        /// </summary>
        bool ReverseBytes { get; }
    }
}
