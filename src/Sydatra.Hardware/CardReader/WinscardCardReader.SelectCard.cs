/*
 * Reading the card: SelectCard asks the service whether a card lies on each reader, connects to it,
 * reads its UID with the GET DATA command (FF CA 00 00 00) and disconnects leaving the card powered.
 * No card, or the card halted by Halt still lying on the reader, is reported as IdsMissmatch, which
 * SelectCardAsync waits out; taking the halted card away clears the flag. Dispose releases the
 * context.
 */
using System.Runtime.InteropServices;

namespace Sydatra.Hardware.CardReader;

public sealed partial class WinscardCardReader
{
    private const uint SCARD_STATE_PRESENT = 0x00000020;

    public string? SelectCard(bool readHaltedCard)
    {
        InitializeReaders();

        var states = _readers.Select(r => new SCardReaderState { m_szReader = r, m_dwCurrentState = SCARD_STATE_UNAWARE, m_rgbAtr = new byte[36] }).ToArray();
        SCardGetStatusChange(_hContext, 0, states, (uint)states.Length);
        var reader = states.FirstOrDefault(s => (s.m_dwEventState & SCARD_STATE_PRESENT) != 0).m_szReader;
        if (reader == null)
            _halted = false;
        if (reader == null || (_halted && !readHaltedCard))
        {
            throw new CardReaderException(new[] { new ErrorDescriptor(Error.IdsMissmatch, Properties.Resources.Uhf_NoCard) },
                Properties.Resources.Uhf_NoCard);
        }

        var result = SCardConnect(_hContext, reader, SCARD_SHARE_SHARED, SCARD_PROTOCOL_T0 | SCARD_PROTOCOL_T1, out var hCard, out _protocol);
        if (result != 0)
        {
            var message = string.Format(Properties.Resources.WinscardCardReader_ReadingError0, result.ToString("X8"));
            throw new CardReaderException(new[] { new ErrorDescriptor(Error.ConnectionError, message) }, message);
        }

        try
        {
            var request = new SCARD_IO_REQUEST { dwProtocol = (int)_protocol, cbPciLength = Marshal.SizeOf(typeof(SCARD_IO_REQUEST)) };
            var command = new byte[] { 0xFF, 0xCA, 0x00, 0x00, 0x00 };
            var answer = new byte[258];
            var length = (uint)answer.Length;
            result = SCardTransmit(hCard, ref request, ref command[0], (uint)command.Length, ref request, out answer[0], ref length);
            if (result != 0 || length < 2 || answer[length - 2] != 0x90 || answer[length - 1] != 0x00)
            {
                var message = string.Format(Properties.Resources.WinscardCardReader_ReadingError0,
                    result != 0 ? result.ToString("X8") : BitConverter.ToString(answer, 0, (int)length));
                throw new CardReaderException(new[] { new ErrorDescriptor(Error.ReadingError, message) }, message);
            }

            return BitConverter.ToString(answer, 0, (int)length - 2).Replace("-", "");
        }
        finally
        {
            SCardDisconnect(hCard, SCARD_LEAVE_CARD);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            _disposed = true;
            if (_hContext != IntPtr.Zero)
                SCardReleaseContext(_hContext);
        }

        base.Dispose(disposing);
    }
}
