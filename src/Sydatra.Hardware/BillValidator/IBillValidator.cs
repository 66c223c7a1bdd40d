using System;

namespace Sydatra.Hardware.BillValidator
{
    /// <summary>
    /// Интерфейс для работы с купюроприёмником
    /// </summary>
    public interface IBillValidator : IHardware, INotificator, IState, IDisposable
    {
        /// <summary>
        /// Принятые купюры
        /// </summary>
        IObservable<BillReceived> BillReceivedObservable { get; }
        /// <summary>
        /// Купюры перед укладкой в кассету; подписчик может отказаться от купюры
        /// </summary>
        IObservable<BillStached> BillStachedObservable { get; }
        /// <summary>
        /// Состояние купюроприёмника
        /// </summary>
        IObservable<BillValidatorStatus> BillValitatorStatusObservable { get; }
        /// <summary>
        /// Ошибки купюроприёмника
        /// </summary>
        IObservable<BillValidatorException> BillValitatorExeptionObservable { get; }
        /// <summary>
        /// Подключение к купюроприёмнику
        /// </summary>
        void Connect();
        /// <summary>
        /// Отключение от купюроприёмника
        /// </summary>
        void Disconnect();
        /// <summary>
        /// Разрешить приём купюр
        /// </summary>
        void Enable();
        /// <summary>
        /// Запретить приём купюр
        /// </summary>
        void Disable();
        /// <summary>
        /// Принять купюру
        /// </summary>
        void AcceptBill();
        /// <summary>
        /// Вернуть купюру
        /// </summary>
        void RejectBill();
    }
}
