/*
 * Keeps named values between runs (check and counters of ProxyPrinter); handed in by the caller.
 */
using System;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Локальное хранилище
    /// </summary>
    public interface ILocalStorage
    {
        /// <summary>
        /// Читает значение по ключу или создаёт его фабрикой, если его нет
        /// </summary>
        T Read<T>(string key, Func<T> factory);
        /// <summary>
        /// Сохраняет значение по ключу
        /// </summary>
        Task Write<T>(string key, T value);
    }
}
