/*
 * Lists the PC/SC readers known to the Windows smart card service, optionally narrows them to one
 * configured reader, and then polls until a card is presented. InitializeReaders opens the context
 * once and fills _readers. SelectCardAsync calls SelectCard repeatedly on a worker thread and
 * waits between attempts only after an id-mismatch failure. Writing, authorization and key loading
 * are not performed: those calls either throw or do nothing.
 */
using System.Runtime.InteropServices;

namespace Sydatra.Hardware.CardReader;

public sealed partial class WinscardCardReader : HardwareBase, ICardReader
{
    /// <summary>
    /// These are standard PC/SC flag values. Shared mode lets other applications use the reader at
    /// the same time. Combining T0 and T1 gives 3, which accepts either transmission protocol.
    /// </summary>
    private const uint SCARD_SHARE_SHARED = 2;
    private const uint SCARD_LEAVE_CARD = 0;
    private const uint SCARD_UNPOWER_CARD = 2;
    private const uint SCARD_PROTOCOL_T0 = 1;
    private const uint SCARD_PROTOCOL_T1 = 2;

    private uint _protocol;
    /// <summary>
    /// Holds the size in characters of the reader multi-string, first as queried and then as
    /// filled.
    /// </summary>
    private uint _pcchReaders;
    private IntPtr _hContext;

    /// <summary>
    /// Guards InitializeReaders so the context is established and the list built only once.
    /// </summary>
    private bool _initialized;

    /// <summary>
    /// Exact name of the reader to restrict to; null or whitespace keeps every listed reader.
    /// </summary>
    private readonly string? _rfidReaderName;
    private bool _halted;
    private List<string> _readers = new();

    public WinscardCardReader(string? rfidReaderName = null)
    {
        _rfidReaderName = rfidReaderName;
    }

    public bool ReadWriteSupported => false;

    [StructLayout(LayoutKind.Sequential)]
    public struct SCARD_IO_REQUEST
    {
        public int dwProtocol;
        public int cbPciLength;
    }

    [DllImport("winscard.dll", EntryPoint = "SCardEstablishContext")]
    private static extern uint SCardEstablishContext(uint dwScope, nint pvReserved1, nint pvReserved2, out nint phContext);

    [DllImport("winscard.dll", EntryPoint = "SCardListReadersA", CharSet = CharSet.Ansi)]
    private static extern uint SCardListReaders(IntPtr hContext, [In] [Out] byte[]? mszGroups, [In] [Out] byte[]? mszReaders,
        ref uint pcchReaders);

    [DllImport("winscard.dll", EntryPoint = "SCardConnectA", CharSet = CharSet.Ansi)]
    private static extern uint SCardConnect(IntPtr hContext, string szReader, uint dwShareMode, uint dwPreferredProtocols,
        out IntPtr phCard, out uint pdwActiveProtocol);

    [DllImport("winscard.dll", EntryPoint = "SCardDisconnect")]
    private static extern uint SCardDisconnect(nint hCard, uint Disposition);

    [DllImport("winscard.dll", EntryPoint = "SCardGetAttrib", SetLastError = true)]
    static extern uint SCardGetAttrib(IntPtr hCard, uint dwAttrId, byte[]? pbAttr, ref IntPtr pcbAttrLen);

    [DllImport("winscard.dll", EntryPoint = "SCardTransmit")]
    private static extern uint SCardTransmit(nint hCard, ref SCARD_IO_REQUEST pioSendRequest, ref byte SendBuff,
        uint SendBuffLen, ref SCARD_IO_REQUEST pioRecvRequest, out byte RecvBuff, ref uint RecvBuffLen);

    [DllImport("winscard.dll", EntryPoint = "SCardReleaseContext")]
    private static extern uint SCardReleaseContext(nint phContext);

    /// <summary>
    /// Zero tells the status call that the caller knows nothing of the reader's state, so the
    /// service reports the current state at once.
    /// </summary>
    private const int SCARD_STATE_UNAWARE = 0x00000000;

    [DllImport("WinSCard.dll", EntryPoint = "SCardGetStatusChangeA", CharSet = CharSet.Ansi, SetLastError = true)]
    internal static extern uint SCardGetStatusChange(
        nint hContext,
        uint dwTimeout,
        [In] [Out] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] SCardReaderState[] rgReaderStates,
        uint cReaders
    );

    /// <summary>
    /// The layout must match the native reader-state record field by field, including the fixed
    /// 36-byte ATR buffer, or the array marshalled to SCardGetStatusChange is read wrongly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct SCardReaderState
    {
        public string m_szReader;
        public IntPtr m_pvUserData; // void pointer
        public uint m_dwCurrentState;
        public uint m_dwEventState;
        public uint m_cbAtr;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
        public byte[] m_rgbAtr;
    }

    private void InitializeReaders()
    {
        if (!_initialized)
        {
            // A scope of 0 is the user scope. A retry releases the context of the failed attempt first.
            if (_hContext != IntPtr.Zero)
                SCardReleaseContext(_hContext);
            SCardEstablishContext(0, IntPtr.Zero, IntPtr.Zero, out _hContext);

            // No buffer is passed here, so only the required length is written into _pcchReaders;
            // a length of zero is treated as no readers.
            SCardListReaders(_hContext, null, null, ref _pcchReaders);

            if (_pcchReaders == 0)
            {
                throw new CardReaderException(new[] { new ErrorDescriptor(Error.NotFound, Properties.Resources.ReadersNotFound) },
                    Properties.Resources.ReadersNotFound);
            }

            var readerlist = new byte[_pcchReaders];

            // The second call fills a buffer of the queried size with the names.
            SCardListReaders(_hContext, null, readerlist, ref _pcchReaders);

            var name = "";
            var iPos = 0;
            _readers.Clear();

            // The buffer holds null-terminated names followed by one extra null, so the outer loop
            // stops at an empty name. For example, the bytes 'A',0,'B',0,0 yield A and then B,
            // with iPos stepping over each terminator.
            while (readerlist[iPos] != 0 && iPos < _pcchReaders)
            {
                while (readerlist[iPos] != 0 && iPos < _pcchReaders)
                {
                    // Each byte becomes one char.
                    name += (char)readerlist[iPos];
                    iPos++;
                }

                _readers.Add(name);
                name = "";
                iPos++;
            }

            if (!string.IsNullOrWhiteSpace(_rfidReaderName))
            {
                // The match is exact and case-sensitive. When nothing matches, the exception
                // message lists every available reader.
                var r = new List<string>(_readers.Where(b => b == _rfidReaderName));

                if (r.Count == 0)
                {
                    throw new CardReaderException(
                        new[]
                        {
                            new ErrorDescriptor(Error.NotFound, string.Format(Properties.Resources.ReaderNotFound, _rfidReaderName, string.Join(", ", _readers))),
                        }, string.Format(Properties.Resources.ReaderNotFound, _rfidReaderName, string.Join(", ", _readers))
                    );
                }

                // From here on, only the configured reader is kept.
                _readers = r;
            }

            _initialized = true;
        }
    }

    /// <summary>
    /// Runs the polling loop on the thread pool. Only a CardReaderException that carries an
    /// IdsMissmatch descriptor is retried, after waiting poolingTime milliseconds; any other error
    /// propagates. Returns null once cancellation is seen between attempts, and the delay itself is
    /// not cancelled.
    /// </summary>
    public async Task<string?> SelectCardAsync(int poolingTime, CancellationToken cancellationToken, bool readHaltedCard)
    {
        return await Task.Run(async () =>
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    return SelectCard(readHaltedCard);
                }
                catch (CardReaderException e)
                {
                    if (e.ErrorDescriptor == null || e.ErrorDescriptor.All(b => b.Error != Error.IdsMissmatch))
                    {
                        throw;
                    }

                    // Skips the wait when cancellation arrived during the attempt, so the loop
                    // ends at once.
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        await Task.Delay(poolingTime);
                    }
                }
            }

            return null;
        }, cancellationToken);
    }

    /// <summary>
    /// Keys are not stored, so the call has no effect.
    /// </summary>
    public void AddKey(byte number, byte[] key)
    {
    }

    /// <summary>
    /// Always throws, whatever key, sector or key number is given.
    /// </summary>
    public void Authorization(KeyType key, byte sectorNumber, byte keyNumber)
    {
        throw new CardReaderException(new[] { new ErrorDescriptor(Error.NotSupported, Properties.Resources.NotSupportedAuthorization) },
            Properties.Resources.NotSupportedAuthorization);
    }

    public void Beep(BeepType beep)
    {
    }

    /// <summary>
    /// Only records the flag; nothing is sent to the reader.
    /// </summary>
    public void Halt()
    {
        _halted = true;
    }

    /// <summary>
    /// Always returns an empty array, whatever block is asked for.
    /// </summary>
    public byte[] ReadData(byte blockNumber)
    {
        return new byte[] { };
    }

    public void WriteData(byte blockNumber, byte[] data)
    {
        throw new CardReaderException(new[] { new ErrorDescriptor(Error.NotSupported, Properties.Resources.NotSupported) },
            Properties.Resources.NotSupported);
    }

    #region IDisposable Support

    private bool _disposed = false;

    /// <summary>
    /// Calls Dispose with false, which is the finalizer branch of the dispose pattern.
    /// </summary>
    ~WinscardCardReader()
    {
        Dispose(false);
    }

    #endregion
}
