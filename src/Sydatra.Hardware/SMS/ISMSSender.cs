using System;
using System.Threading.Tasks;

namespace Sydatra.Hardware.SMS
{
    /// <summary>
    /// Интерфейс отправки SMS
    /// </summary>
    public interface ISMSSender : IHardware, INotificator, IState, IDisposable
    {
        /// <summary>
        /// Отправляет сообщение
        /// </summary>
        /// <param name="phones">Список телефонов разделённых запятой</param>
        /// <param name="message">Текст сообщения</param>
        Task SendAsync(string phones, string message);
    }
}
