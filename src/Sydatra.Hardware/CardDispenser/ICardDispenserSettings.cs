/*
 * Dispenser setup: driver type, port number, baud rate, log path, UID extraction, nested card
 * reader settings, and the HasCardReader and UseAsCardReader flags.
 */
using System;

namespace Sydatra.Hardware.CardDispenser
{
    public interface ICardDispenserSettings : ISettings
    {
        CardDispenserType Type { get; }
        int PortNumber { get; }
        int BaudRate { get; }
        bool HasCardReader { get; }
        IUidExtractSettings UidExtractSettings { get; }
        string LogPath { get; }
        CardReader.ICardReaderSettings CardReader { get; }
        bool UseAsCardReader { get; }

    }
}
