/*
 * Stand-in for the error texts of the vendor library CashCode.Net (see CashCodeBillValidator.cs):
 * the codes its calls return and its device reports, with their texts.
 */
using System.Collections.Generic;

namespace CashCode.Net
{
    public class CashCodeErroList
    {
        public const int PortNotAvailable = 1;
        public const int Disabled = 2;
        public const int UnknownAnswer = 3;

        public static CashCodeErroList Instance { get; } = new CashCodeErroList();

        public IDictionary<int, string> Errors { get; } = new Dictionary<int, string>
        {
            [PortNotAvailable] = "Порт купюроприёмника недоступен",
            [Disabled] = "Приём купюр запрещён",
            [UnknownAnswer] = "Неизвестный ответ купюроприёмника",
            [0x41] = "Кассета заполнена",
            [0x42] = "Кассета снята",
            [0x43] = "Купюра застряла в приёмнике",
            [0x44] = "Купюра застряла в кассете",
        };
    }
}
