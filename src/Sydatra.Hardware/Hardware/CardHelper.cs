using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware
{
    /// <summary>
    /// Выделение номера карты из данных считывателя
    /// </summary>
    public static class CardHelper
    {
        /// <summary>
        /// Ищет номер карты в накопленных данных. Данные до байта начала посылки и посылки, из которых
        /// номер не выделить, удаляются из списка; без результата и сообщения - данных пока мало.
        /// </summary>
        public static UidResult TryGetCardUid(List<byte> data, IUidExtractSettings? settings)
        {
            if (settings == null)
                return new UidResult(data.Count > 0 ? Hex(data) : null);

            string? message = null;
            var start = 0;
            if (settings.StartByte is byte startByte)
            {
                var found = data.IndexOf(startByte);
                var skip = found < 0 ? data.Count : found;
                if (skip > 0)
                {
                    message = string.Format(Resources.CardHelper_TryGetCardUid_DataSkipped0, Hex(data.Take(skip)));
                    data.RemoveRange(0, skip);
                }

                if (found < 0)
                    return new UidResult(null, message);
                start = 1;
            }

            var end = data.Count;
            if (settings.EndByte is byte endByte && (end = data.IndexOf(endByte, start)) < 0)
                return new UidResult(null, message);

            var offset = start + settings.Offset;
            var length = settings.Length > 0 ? settings.Length : end - offset;
            var uid = length > 0 && offset + length <= end ? data.GetRange(offset, length) : new List<byte>();
            if (settings.ReverseBytes)
                uid.Reverse();
            var text = settings.AsciiData ? Encoding.ASCII.GetString(uid.ToArray()).Trim() : Hex(uid);
            if (text.Length > 0)
                return new UidResult(text, message);

            if (settings.EndByte == null)
                return new UidResult(null, message);

            // Посылка получена целиком, но номера в ней нет: отбрасываем её
            message = string.Format(Resources.CardHelper_TryGetCardUid_DataSkipped0, Hex(data.Take(end + 1)));
            data.RemoveRange(0, end + 1);
            return new UidResult(null, message);
        }

        private static string Hex(IEnumerable<byte> data) => BitConverter.ToString(data.ToArray()).Replace("-", "");
    }
}
