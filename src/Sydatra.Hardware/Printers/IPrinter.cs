/*
 * Defines what every printer driver offers, asynchronous except for its properties. A check is
 * built in order: BeginCheckAsync opens it with the check type, optional tax system and
 * organisation data. AddCheckEntryAsync runs once per position and returns a ValidateMarking
 * result for its marking code. CloseCheckAsync takes the footer and payment forms and returns
 * CheckData, and CancelCheckIfOpenAsync drops a check left open. Shift work uses OpenSessionAsync,
 * CashInAsync, CashOutAsync and ReportAsync. PrintDocumentAsync goes through Renderer, which may
 * be null when templates are unsupported.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{

    /// <summary>
    /// Описание основных функций работы принтера чеков
    /// </summary>
    public interface IPrinter : IHardware, INotificator, IState, IDisposable
    {

        /// <summary>
        /// Команда "Дать команду печати нового чека"
        /// </summary>
        /// <param name="checkType">Тип чека</param>
        /// <param name="taxSystemType">Системы налогообложения</param>
        /// <param name="header">Header заголовок чека</param>
        /// <param name="contact">Номер,по которому владелец может получить квитанцию</param>
        /// <param name="organizationName">Название организации</param>
        /// <param name="organizationInn">ИНН</param>
        /// <param name="printCheck">Печатать или нет чек</param>
        /// 
        Task BeginCheckAsync(CheckType checkType, TaxSystemType? taxSystemType, string header, string contact, string organizationName, string organizationInn, bool printCheck);


        /// <summary>
        /// Добавление операции, информации о позиции чека
        /// </summary>
        /// <param name="text">Массив символов текста</param>
        /// <param name="quantity">Количество позиций</param>
        /// <param name="price">Цена в копейках</param>
        /// <param name="discount">Скидка</param>
        /// <param name="section">Номер отдела</param>
        /// <param name="vat">Налог</param>
        /// <param name="entryType">Признак способа расчета</param>
        /// <param name="paymentMode">Признак предмета расчета</param>
        /// <param name="inn">ИНН поставщика</param>
        /// <param name="agent">Признак агента.</param> 
        /// <param name="principleName">Наименование поставщика.</param>
        /// <param name="principlePhone">Телефон поставщика.</param>
        /// <param name="comment">Комментарий или описание чека.</param> 
        /// <param name="markingCode">Код маркировки</param>
        /// <returns></returns>
        Task<ValidateMarking> AddCheckEntryAsync(string text, decimal quantity, decimal price, decimal discount, int section, Vat vat, EntryType entryType, PaymentMode paymentMode, string inn, AgentType? agent, string principleName, string principlePhone, string comment, string markingCode);


        /// <summary>
        /// Проверка кода маркировки.
        /// </summary>
        /// <param name="markingCode">Код маркировки.</param>
        /// <returns></returns>
        Task<ValidateMarking> ValidateMarkAsync(string markingCode);

        /// <summary>
        /// Отправить команду печати закрытия чека.
        /// </summary>
        /// <param name="footer">Внизу чека.</param>
        /// <param name="pays">Формы оплаты.</param>
        /// <returns></returns>
        Task<CheckData> CloseCheckAsync(string footer, params Pay[] pays);
        /// <summary>
        /// Начать печать отчета ККТ без гашения (X) или с гашением (Z)
        /// </summary>
        /// <param name="report">Тип отчета: без гашения X или с гашением Z</param>
        Task ReportAsync(ReportType report);
        /// <summary>
        /// Внести денежные средства в ккм
        /// </summary>
        /// <param name="sum">Сумма</param>
        Task CashInAsync(decimal sum);
        /// <summary>
        /// Выдать денежные средства из ккм
        /// </summary>
        /// <param name="sum">Сумма</param>
        Task CashOutAsync(decimal sum);
        /// <summary>
        /// Открывает смену
        /// </summary>
        Task OpenSessionAsync();
        /// <summary>
        /// Начать проверку работоспособности ККМ.
        /// Используется, когда работа начинается в случае ошибки на ККМ
        /// </summary>
        Task ReadyAsync();
        /// <summary>
        /// Отменить текущий чек если он открыт
        /// </summary>
        Task CancelCheckIfOpenAsync();

        /// <summary>
        /// Печать сообщения
        /// </summary>
        /// <param name="lines">Строки текста для печати</param>
        /// <param name="alignment">границы выравнивания, если alignment = 1 - строка выравнивается по середине, если alignment = 2 - строка выравнивается по правому краю, 
        /// во всех остальных случаях и если alignment не проставлен, строка выравнивается по левому краю. 
        /// Данное выравнивание может не поддерживаться печатающим устройством</param>
        Task PrintLinesAsync(IEnumerable<string> lines, Alignment alignment);
        
        /// <summary>
        /// Печать qr-кода
        /// </summary>
        /// <param name="qr">Строковое представление qr-кода для печати</param>
        Task PrintQrCodeAsync(string qr);

        /// <summary>
        /// Поддержка печати пачки чеков.
        /// </summary>
        /// <returns>True - пачка чеков поддераживается</returns>
        bool SupportsPackPrinting { get; }

        /// <summary>
        /// Команда делать отрез чека.
        /// </summary>
        Task CutAsync();
        /// <summary>
        /// Проталкивает чек
        /// </summary>
        Task FeedAsync();
        /// <summary>
        /// Длинная протяжка чека
        /// </summary>
        Task LongFeedAsync();
        /// <summary>
        /// Get-only flag exposed by every printer; no method in this interface takes it or changes
        /// it.
        /// </summary>
        bool KeepAlive { get; }
        /// <summary>
        /// Напечатать документ с использованием механизма шаблонов (если он для данного оборудования присутствует)
        /// </summary>
        /// <param name="model">Модель для печати</param>
        /// <typeparam name="TModel"></typeparam>
        /// <returns></returns>
        Task PrintDocumentAsync<TModel>(TModel model);
        /// <summary>
        /// Объект отвечающий за генерацию шаблонов, при печати документа или null если принтер это не поддерживает
        /// </summary>
        IPrinterDocumentRenderer Renderer { get; }
    }
}
