using System;

namespace Sydatra.Hardware.Display
{
    /// <summary>
    /// Интерфейс для работы дисплеем
    /// </summary>
    public interface IDisplay : IHardware, INotificator, IState, IDisposable
    {
        /// <summary>
        /// Печать двухстрочного сообщения
        /// </summary>
        void PrintMessage(string row1, string row2);
    }
}
