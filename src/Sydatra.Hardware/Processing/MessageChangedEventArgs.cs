/*
 * An immutable event payload with three texts for the card-reader display: a header, a PIN-entry
 * prompt and a retry footer. It does not derive from EventArgs, and its constructor copies the
 * three strings without checking them.
 */
namespace Sydatra.Hardware.Processing
{
    /// <summary>
    /// Аргументы для обработки события изменения сообщения на представления описателя пластиковых карт
    /// </summary>
    public class MessageChangedEventArgs
    {
        /// <summary>
        /// Создает экземпляр класса MessageChangedEventArgs.
        /// </summary>
        /// <param name="header">Заголовок сообщения.</param>
        /// <param name="pin">Текст сообщения о вводе PIN.</param>
        /// <param name="footer">Оставшееся сообщение пользователю из формы "Попробуйте еще раз"</param>
        public MessageChangedEventArgs(string header, string pin, string footer)
        {
            // Any of the three may be null or empty, and subscribers decide how to show a missing
            // part.
            Header = header;
            Pin = pin;
            Footer = footer;   
        }

        /// <summary>Заголовок сообщения</summary>
        public string Header { get; }

        /// <summary>Текст сообщения о вводе Pin</summary>
        public string Pin { get; }

        /// <summary>Сообщение пользователю из формы "Попробуйте еще раз"</summary>
        public string Footer { get; }
    }
}
