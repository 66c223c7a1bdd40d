/*
 * Codes for card reader failures, covering problems in the request the reader received and, in the
 * last two members, problems found in the reply it sent back.
 */
using Sydatra;

namespace Sydatra.Hardware.CardReader
{
    /// <summary>
    /// No value is explicit, so WrongCrc is 0 and is what a default Error holds. Adding members
    /// anywhere but the end renumbers the later codes.
    /// </summary>
    public enum Error
    {
        /// <summary>
        /// Ошибка контрольной суммы
        /// </summary>
        WrongCrc,
        /// <summary>
        /// Некорречный код команды
        /// </summary>
        WrongCommand,

        /// <summary>
        /// Неверные данные в командном пакете
        /// </summary>
        WrongData,
        /// <summary>
        /// Ошибка авторизации
        /// </summary>
        AutorizationError,
        /// <summary>
        /// Превышено время ожидания
        /// </summary>
        TimeoutError,
        /// <summary>
        /// Неисправимая ошибка
        /// </summary>
        HardwareError,
        /// <summary>
        /// Карта не выбрана
        /// </summary>
        CardNotFound,
        /// <summary>
        /// Ошибка во время выполнения команды, код ошибки передается в дополнительном статусе
        /// </summary>
        OtherError,
        /// <summary>
        /// Ошибка контрольной суммы выданного пакета
        /// </summary>
        WrongCrcOnReceive,
        /// <summary>
        /// Неправильные данные в пакете ответа
        /// </summary>
        WrongDataReceived,
        /// <summary>
        /// Ошибка соединения со считывателем
        /// </summary>
        ConnectionError,
        /// <summary>
        /// Ошибка чтения
        /// </summary>
        ReadingError,
        /// <summary>
        /// Ошибка записи
        /// </summary>
        WritingError,
        /// <summary>
        /// Ошибка инициализации
        /// </summary>
        InitializationError,
        /// <summary>
        /// Не найдено
        /// </summary>
        NotFound,
        /// <summary>
        /// Номер карты не совпадает
        /// </summary>
        IdsMissmatch,
        /// <summary>
        /// Операция отменена
        /// </summary>
        OperationCanceled,
        /// <summary>
        /// Не поддерживается
        /// </summary>
        NotSupported
    }
}
