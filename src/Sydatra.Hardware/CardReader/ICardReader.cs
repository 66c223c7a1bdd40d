using Sydatra;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Sydatra.Hardware.CardReader
{
    /// <summary>
    /// Интерфейс считывателя карт с основными методами
    /// </summary>
    public interface ICardReader : IHardware, INotificator, IState, IDisposable
    {

        /// <summary>
        /// Выбирает карту в поле считывателя, выводит ее номер и возвращает ее до обращения по операциям записи/чтения.
        /// </summary>
        /// <param name="readHaltedCard">Читать карту в состоянии HALT</param>
        /// <returns>Возвращает номер карты</returns>
        string SelectCard(bool readHaltedCard);
        /// <summary>
        /// Прозводит попытки считать карту
        /// </summary>
        /// <param name="poolingTime"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="readHaltedCard">Читать карту в состоянии HALT</param>
        /// <returns>Возвращает номер карты</returns>
        Task<string> SelectCardAsync(int poolingTime, CancellationToken cancellationToken, bool readHaltedCard);
        /// <summary>
        /// Проверка аутентификации карты
        /// </summary>
        /// <param name="key">Тип ключа</param>
        /// <param name="sectorNumber">Сектор карты</param>
        /// <param name="keyNumber">Номер ключа в сектре, указанном предыдущим параметром</param>
        void Authorization(KeyType key, byte sectorNumber, byte keyNumber);
        /// <summary>
        /// Запись данных в блок с указанным номером
        /// </summary>
        /// <param name="blockNumber">Номер блока</param>
        /// <param name="data">Данные для записи</param>
        void WriteData(byte blockNumber, byte[] data);
        /// <summary>
        /// Получение данных блока
        /// </summary>
        /// <param name="blockNumber">Номер блока</param>
        /// <returns>Возвращает данные из блока </returns>
        byte[] ReadData(byte blockNumber);
        /// <summary>
        /// Добавление пользовательского ключа в память ридера без сохранения на карту
        /// </summary>

        void AddKey(byte number, byte[] key);
        /// <summary>
        /// Включение звука (зуммера)
        /// </summary>
        void Beep(BeepType beep);
        /// <summary>
        /// Перемещение карты в состояние Halt
        /// </summary>
        void Halt();

        /// <summary>
        /// Возвращает возможность работы с картой
        /// </summary>
        /// <returns></returns>
        bool ReadWriteSupported { get; }
    }


}
