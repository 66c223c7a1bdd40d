namespace Sydatra.Hardware.Processing.Console
{
    using System;

    /// <summary>
    /// Статусы для методов драйвера эквайринга
    /// </summary>
    public enum ProcessingOperation
    {
        /// <summary>
        /// Вход в терминал 
        /// метод log
        /// </summary>
        Login,

        /// <summary>
        /// Сессия инкассации 
        /// метод encashment
        /// </summary>
        Encashment,

        /// <summary>
        /// Продажа 
        /// метод Sell
        /// </summary>
        Sell,

        /// <summary>
        /// Роллбек продажи
        /// метод CancelSell
        /// </summary>
        CancelSell,

        /// <summary>
        /// Коммит продажи
        /// метод ConfirmSell
        /// </summary>
        ConfirmSell,

        /// <summary>
        /// Возврат
        /// метод Return
        /// </summary>
        Return,

        /// <summary>
        /// Отмена не завершённой транакции (например зависание терминала
        /// метод CancelTransaction
        /// </summary>
        CancelTransaction,
        /// <summary>
        /// Возврат по той же смене 
        /// метод CurrentShiftReturn
        /// </summary>
        CurrentShiftReturn,

        /// <summary>
        /// Отчет
        /// метод GetReport
        /// </summary>
        GetReport,

        /// <summary>
        /// Подробный отчет
        /// метод GetDetailedReport
        /// </summary>
        GetDetailedReport,

        /// <summary>
        /// Получить код авторизации 
        /// метод PreAuth
        /// </summary>
        PreAuth,

        /// <summary>
        /// Факт поддержи экстренной отмены
        /// метод SupportsSellEmergencyCancel
        /// </summary>
        SupportsSellEmergencyCancel,

        /// <summary>
        /// Поддержка журнала
        /// метод GetJournal
        /// </summary>
        GetJournal,

        /// <summary>
        /// Получить номер транзакции по записи журнала
        /// </summary>
        GetTransactionId
    }
}
