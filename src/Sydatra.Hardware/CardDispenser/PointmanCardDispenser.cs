/*
 * Drives a card dispenser through PointmanApi calls and reports issued card UIDs and rejected
 * cards as observable streams. Every public operation runs inside Exec, which finds and opens the
 * device, runs the operation and then closes the device in a finally block, so no connection stays
 * open between calls. OutCard either supplies a card straight from a stacker or, when the
 * serial-number data marks an RF-capable unit, parks the card at the reader, powers RF interfaces
 * to read a UID, normalizes it through CardHelper, and then ejects the card or rejects it and
 * tries another. Which RF interfaces are tried comes from an optional TP7900.ini, or else from
 * static flags shared by all instances that remember which interface last returned a UID.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using IniParser;
using IniParser.Model;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.CardDispenser
{
    public class PointmanCardDispenser : HardwareBase, ICardDispenser
    {
        private readonly ICardDispenserSettings _settings;
        /// <summary>
        /// Set once in the constructor; when true, Exec does not set the log path and OutCard takes
        /// its RF interface choice from the ini instead of the static flags.
        /// </summary>
        private readonly bool _hasIni;

        private bool _disposed;

        // Пойнтмен зачем-то транслирует в лог длинный список "свойств", его можно выключить
        private const string IniName = "TP7900.ini";

        /// <summary>
        /// Only assigned when the ini file exists, which is why OutCard reads it with the
        /// null-forgiving operator only under _hasIni.
        /// </summary>
        private IniData? _ini;

        public bool HasCardReader => _settings.HasCardReader;
        public IObservable<int> DiscardedCards => _discardedCards;
        public IObservable<string> Cards => _cards;

        /// <summary>
        /// Receives one UID for each card OutCard issues after a successful RF read; completed and
        /// disposed in Dispose.
        /// </summary>
        private readonly Subject<string> _cards = new();
        /// <summary>
        /// Receives the value 1 for each successful RejectCard call, from both GetStatus and
        /// OutCard.
        /// </summary>
        private readonly Subject<int> _discardedCards = new();

        public PointmanCardDispenser(ICardDispenserSettings settings)
        {
            _settings = settings;
            // The name is relative, so the file is looked up in the process's current directory,
            // and only at construction time.
            _hasIni = File.Exists(IniName);
            if (_hasIni)
            {
                var parser = new FileIniDataParser();
                _ini = parser.ReadFile(IniName);
            }
        }

        /// <summary>
        /// Zero means success and returns at once. Any other code triggers a status query, and the
        /// exception message combines the caller's text with GetStatusDetails' reading of that
        /// status.
        /// </summary>
        private void Assert(int result, string message)
        {
            if (result == 0)
                return;

            var statusRes = PointmanApi.Get_Status(out var st1, out var st2);
            var status = GetStatusDetails(statusRes, st1, st2, result);

            throw new CardDispenserException(message + ": " + status);
        }

        /// <summary>
        /// Turns a status query into text. A failed query reports its own code. The pair (0x31,
        /// 0x30) maps to the empty-dispenser message and (0x31, 0x31) maps to the jam message. Any
        /// other pair is formatted together with the code of the call that failed.
        /// </summary>
        private string GetStatusDetails(int res, byte st1, byte st2, int originalCallRes)
        {
            if (res != 0)
            {
                return string.Format(Resources.PointmanCardDispenser_GetStatusDetails_UnexpectedStatusResult0, res);
            }
            if (st1 == 0x31 && st2 == 0x30)
            {
                return Resources.PointmanCardDispenser_GetStatusDetails_DispenserIsEmpty;
            }
            if (st1 == 0x31 && st2 == 0x31)
            {
                return Resources.CardJam;
            }
            return string.Format(Resources.PointmanCardDispenser_GetStatusDetails_Status10x0X2Status20x1X2,
                st1, st2, originalCallRes);
        }

        /// <summary>
        /// Opens the device before func and closes it afterwards, even when func throws. Any
        /// exception that is not already a CardDispenserException is wrapped in one with the
        /// original as inner exception, so callers only need to catch one type.
        /// </summary>
        private T Exec<T>(Func<T> func)
        {
            try
            {
                if (!string.IsNullOrEmpty(_settings.LogPath) && !_hasIni)
                {
                    PointmanApi.SetLogPathFile(_settings.LogPath, "TD1000", DateTime.Now.Month);
                }

                // The device is first looked up by enumeration. OpenDeviceEx is used with the full
                // name of the first index whose Get_DeviceFullName call returns 0. If the count is
                // zero, no name is returned or the open fails, the port-number open below is used
                // instead.
                var count = 0;
                var found = false;
                if (PointmanApi.GetNumOfConnectedDevices(2, ref count) == 0 && count > 0)
                {
                    var fullName = new StringBuilder(512);
                    var exists = false;
                    for (var i = 0; i < count; i++)
                    {
                        if (PointmanApi.Get_DeviceFullName(i, fullName) == 0)
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (exists)
                    {
                        found = PointmanApi.OpenDeviceEx(2, 0, 0, fullName) == 0;
                    }
                }

                if (!found)
                {
                    // This fallback is asserted, so a failure here throws with status details and
                    // func never runs.
                    Assert(PointmanApi.OpenDevice(1, _settings.PortNumber, 1), Resources.PointmanCardDispenser_Exec_OpeningDeviceFailed);
                }

                return func();
            }
            catch (CardDispenserException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new CardDispenserException(ex.Message, ex);
            }
            finally
            {
                PointmanApi.CloseDevice();
            }
        }

        /// <summary>
        /// Returns the raw result so callers such as TryOutCard can decide whether to retry; the
        /// discarded-card event is raised only on success.
        /// </summary>
        private int RejectCard()
        {
            var result = PointmanApi.RejectCard();
            if (result == 0)
            {
                _discardedCards.OnNext(1);
            }
            return result;
        }

        public CardDispenserStatus GetStatus()
        {
            return Exec(() =>
            {
                byte deviceSts, rfmSts;
                uint stsFlag;
                var resultCode = PointmanApi.GetSensorStatus(out deviceSts, out rfmSts, out stsFlag);
                // Bit 0x10 of the device status triggers a reject before the result code is
                // checked, and the reject's own result is ignored.
                if ((deviceSts & 0x10) == 0x10)
                {
                    RejectCard();
                }
                // If the sensor query fails, the plain status query decides: Assert throws if that
                // also fails, the empty pair (0x31, 0x30) gives Empty, and anything else gives
                // Error.
                if (resultCode != 0)
                {
                    Assert(PointmanApi.Get_Status(out var st1, out var st2),
                        Resources.PointmanCardDispenser_GetStatus_GettingStatusFailed);
                    return st1 == 0x31 && st2 == 0x30
                        ? CardDispenserStatus.Empty
                        : CardDispenserStatus.Error;
                }

                // When none of the bits in the 0x22222222 mask are set in the flag word, the
                // dispenser is reported Empty; any set bit gives Ready.
                if ((stsFlag & 0x22222222) == 0)
                {
                    return CardDispenserStatus.Empty;
                }

                return CardDispenserStatus.Ready;
            });
        }

        public void Reset()
        {
            Exec(() =>
            {
                Assert(PointmanApi.InitDevice(), Resources.PointmanCardDispenser_Reset_InitializingCardDispenser);
                // The dummy 0 only satisfies Exec's generic return type.
                return 0;
            });
        }

        /// <summary>
        /// Makes at most two attempts with the given stacker. A second attempt happens only when
        /// the failure status is the jam pair (0x31, 0x31) and RejectCard then succeeds. Any other
        /// failure returns at once. The out values hold the last failed status and message; they
        /// stay 0 and empty when the first attempt succeeds.
        /// </summary>
        private int TryOutCard(Func<byte, int> action, byte stacker, out byte st1, out byte st2, out string message)
        {
            st1 = 0;
            st2 = 0;
            message = string.Empty;
            var result = -1;
            for (var i = 0; i < 2 && result != 0; i++)
            {
                result = action(stacker);
                if (result == 0)
                {
                    return result;
                }

                var res = PointmanApi.Get_Status(out st1, out st2);
                message = GetStatusDetails(res, st1, st2, result);

                if (st1 != 0x31 || st2 != 0x31 || RejectCard() != 0)
                {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// The status is read whether or not the eject worked. On success EjectCard is called a
        /// second time and 0 is returned. On failure the status and its message are added to
        /// errorBuilder and the failing code is returned.
        /// </summary>
        private int TryEjectCard(StringBuilder errorBuilder)
        {
            var ejectResult = PointmanApi.EjectCard();
            var statusRes = PointmanApi.Get_Status(out var ejectSt1, out var ejectSt2);
            var message = GetStatusDetails(statusRes, ejectSt1, ejectSt2, ejectResult);
            if (ejectResult == 0)
            {
                PointmanApi.EjectCard();
                return ejectResult;
            }

            errorBuilder.AppendFormat(Resources.EjectingCard0x0X20x1X22, ejectSt1, ejectSt2, message).AppendLine();
            return ejectResult;
        }

        public string? OutCard()
        {
            return Exec(() =>
            {
                var result = -1;
                var errorBuilder = new StringBuilder();

                errorBuilder.AppendLine(Resources.PointmanCardDispenser_OutCard_MovingCardToReader);
                byte stackerNum = 0;
                var cardInfo = new byte[8];
                byte st1, st2;

                // The stacker count and card-info bytes filled here decide the rest of the method,
                // so a failure throws before any card is moved.
                var serialNumberRes = PointmanApi.GetSerialNumber(ref stackerNum, cardInfo);
                if (serialNumberRes != 0)
                    throw new CardDispenserException($"Error reading serial number: 0x{serialNumberRes:X2}");

                // Bit 0x2 of cardInfo[7] selects the RF path, which reads a UID and returns it.
                // Otherwise the plain supply path further down issues a card and returns null.
                if ((cardInfo[7] & 0x2) == 0x2)
                {
                    UidResult uidResult;
                    // Each pass takes a new card to the reader. A pass that cannot produce a valid
                    // UID rejects the card and loops, so the method ends only on a published UID,
                    // a null return for a card without UID, or an exception.
                    while (true)
                    {
                        // Stackers are tried from 0x31 up to and including stackerNum until one
                        // succeeds. For example, stackerNum 0x32 allows 0x31, then 0x32 if the
                        // first fails. If stackerNum is below 0x31, nothing is tried and the
                        // method throws below.
                        for (byte i = 0x31; i <= stackerNum && result != 0; ++i)
                        {
                            result = TryOutCard(
                                stacker => PointmanApi.RF_Ready_Position(stacker, retract: true),
                                i,
                                out st1,
                                out st2,
                                out var msg);
                            // A failure whose status pair is (48, 48) is counted as success here.
                            if (result != 0 && st1 == 48 && st2 == 48)
                            {
                                result = 0;
                            }
                            if (result != 0)
                            {
                                errorBuilder.AppendFormat("0x{0:X2} [0x{1:X2} 0x{2:X2}]: {3};", i, st1, st2, msg).AppendLine();
                            }
                        }

                        if (result != 0)
                        {
                            throw new CardDispenserException(errorBuilder.ToString());
                        }

                        // Reset so the interface loop below starts from failure.
                        result = -1;

                        byte[] uidBuf = new byte[128];
                        int uidLen = 0;

                        // Without an ini, the static flags decide. Null counts as false, and if no
                        // flag is true, all three interfaces are enabled. With the ini, RF_Module
                        // "1", "0" or "2" picks exactly one interface, and any other value enables
                        // all three.
                        bool DUAL = _useDual ?? false;
                        bool RFM = _useRfm ?? false;
                        bool TIT = _useTit ?? false;
                        if (_hasIni)
                        {
                            var rfModuleStr = _ini!["TP7900"]["RF_Module"]?.Trim() ?? string.Empty;
                            DUAL = rfModuleStr == "1";
                            RFM = rfModuleStr == "0";
                            TIT = rfModuleStr == "2";
                        }
                        if (!DUAL && !RFM && !TIT)
                        {
                            TIT = RFM = DUAL = true;
                        }

                        byte[] uidBufDummy = new byte[128];
                        int uidLenDummy = 0;

                        // Connection types 0, 1 and 2 are tried until a call succeeds with a
                        // non-empty UID. In each pass the dual interface goes first, then HF, then
                        // LF, each skipped when its flag is off.
                        for (var connection_type = 0; connection_type <= 2 && (result != 0 || uidLen == 0); connection_type++)
                        {
                            uidBuf ??= new byte[128];

                            // Dual alternating HF+LF interface
                            result = DUAL ? PointmanApi.RFM_DUAL_Power(on: true, connection_type, uidBuf, ref uidLen) : -1;
                            // A successful dual call with no UID and status pair (0x31, 0x36)
                            // disables the dual interface for this call and for later calls
                            // through the static flag.
                            if (DUAL && uidLen == 0 && result == 0)
                            {
                                _ = PointmanApi.Get_Status(out byte stDual1, out byte stDual2);
                                if (stDual1 == 0x31 && stDual2 == 0x36)
                                {
                                    errorBuilder.AppendLine("RF Module Communication Error");
                                    DUAL = false;
                                    _useDual = false;
                                    result = -1;
                                }
                            }

                            if (result != 0)
                            {
                                if (DUAL)
                                {
                                    StringBuilder message = new StringBuilder(512);
                                    if (PointmanApi.RFM_DUAL_GetErrorCodeString(message) == 0)
                                        errorBuilder.AppendLine(message.ToString());
                                }

                                // HF only interface
                                uidBuf ??= new byte[128];
                                // After a successful read the HF power call is repeated with 0
                                // into a scratch buffer, so the real UID buffer is not
                                // overwritten; the LF branch does the same.
                                result = RFM ? PointmanApi.RFM_Power(1, connection_type, 100, uidBuf, ref uidLen) : -1;
                                if (result == 0)
                                {
                                    if (uidLen > 0)
                                    {
                                        // A read that returned a UID marks this interface in the
                                        // static flag, so later calls without an ini try it.
                                        _useRfm = true;
                                    }
                                    PointmanApi.RFM_Power(1, connection_type, 0, uidBufDummy, ref uidLenDummy);
                                }
                                else
                                {
                                    // LF only interface
                                    uidBuf ??= new byte[128];
                                    result = TIT ? PointmanApi.RFM_TIT_Power(100, 0, connection_type, uidBuf, ref uidLen) : -1;
                                    if (result == 0)
                                    {
                                        if (uidLen > 0)
                                        {
                                            _useTit = true;
                                        }
                                        PointmanApi.RFM_TIT_Power(0, 0, connection_type, uidBufDummy, ref uidLenDummy);
                                    }
                                }
                            }
                            else if (DUAL)
                            {
                                if (uidLen > 0)
                                {
                                    _useDual = true;
                                }
                                PointmanApi.RFM_DUAL_Power(false, connection_type, uidBufDummy, ref uidLenDummy);
                            }
                        }

                        // A successful call with an empty UID means the card cannot be identified.
                        // The card is ejected and null is returned without a Cards event. If the
                        // eject fails, the method throws.
                        if (result == 0 && uidLen == 0)
                        {
                            StringBuilder message = new StringBuilder(512);
                            if (DUAL && PointmanApi.RFM_DUAL_GetErrorCodeString(message) == 0)
                                errorBuilder.AppendLine(message.ToString());

                            if (TryEjectCard(errorBuilder) == 0)
                            {
                                return null;
                            }
                            else
                            {
                                throw new CardDispenserException(errorBuilder.ToString());
                            }
                        }

                        // Some tags return the UID as hex text. An even length of at least 8
                        // bytes, all ASCII hex digits, is parsed into binary, which halves the
                        // length.
                        if (uidLen >= 8 && uidLen % 2 == 0 && uidBuf.Take(uidLen).All(b => IsAsciiHexDigit(b)))
                        {
                            // Tag reports UID as a string of hex digits, e.g. `35 42 36 34 39 37 37 35` vs `5B649775`
                            var hex = Encoding.ASCII.GetString(uidBuf, 0, uidLen);
                            uidBuf = StringToByteArrayFastest(hex);
                            uidLen = uidBuf.Length;
                        }

                        // For lengths 5 and 8 the first byte is dropped. For example, 8 bytes give
                        // bytes 1 to 7 with count 7, while 4 bytes are passed whole.
                        var start = uidLen == 5 || uidLen == 8 ? 1 : 0;
                        var count = uidLen - start;
                        uidResult = CardHelper.TryGetCardUid(uidBuf.Skip(start).Take(count).ToList(), _settings.UidExtractSettings);
                        if (!uidResult.Success)
                        {
                            result = -1;
                        }

                        // An invalid UID rejects the card and the while loop runs again with a
                        // non-zero result, so the stacker search is repeated for the next card.
                        if (result != 0)
                        {
                            RejectCard();
                        }
                        else
                        {
                            if (TryEjectCard(errorBuilder) == 0)
                                break;
                            throw new CardDispenserException(errorBuilder.ToString());
                        }
                    }

                    _cards.OnNext(uidResult.Uid!);

                    return uidResult.Uid;
                }

                // Plain path: after the first stacker that supplies a card successfully, the card
                // is ejected and the loop stops. A failed eject throws. If every stacker fails,
                // the collected lines are thrown below.
                for (byte i = 0x31; i <= stackerNum && result != 0; ++i)
                {
                    result = TryOutCard(stacker => PointmanApi.SupplyCard(stacker), i, out st1, out st2, out var message);
                    if (result != 0)
                    {
                        errorBuilder.AppendFormat("{0:X2} [{1:X2} {2:X2}]: {3}", i, st1, st2, message).AppendLine();
                    }
                    else if (TryEjectCard(errorBuilder) != 0)
                    {
                        throw new CardDispenserException(errorBuilder.ToString());
                    }
                }

                if (result != 0)
                {
                    throw new CardDispenserException(errorBuilder.ToString());
                }

                return null;
            });
        }

        /// <summary>
        /// Each pair of characters becomes one byte, high nibble first, so "5B" gives 0x5B. Odd
        /// lengths throw.
        /// </summary>
        public static byte[] StringToByteArrayFastest(string hex)
        {
            if (hex.Length % 2 == 1)
                throw new Exception("The binary key cannot have an odd number of digits");

            byte[] arr = new byte[hex.Length >> 1];

            for (int i = 0; i < (hex.Length >> 1); ++i)
            {
                arr[i] = (byte)((GetHexVal(hex[i << 1]) << 4) + (GetHexVal(hex[(i << 1) + 1])));
            }

            return arr;
        }

        /// <summary>
        /// Subtracts 48 for characters below 58, 55 below 97, and 87 otherwise, so '7' gives 7, 'A'
        /// gives 10 and 'a' gives 10. No range check is made.
        /// </summary>
        public static int GetHexVal(char hex)
        {
            int val = (int)hex;
            return val - (val < 58 ? 48 : (val < 97 ? 55 : 87));
        }

        /// <summary>
        /// Static, so every instance in the process shares these; null means no interface has been
        /// confirmed or ruled out yet.
        /// </summary>
        private static bool? _useDual = null;
        private static bool? _useRfm = null;
        private static bool? _useTit = null;

        /// <summary>
        /// ASCII codes of the hex-digit bounds, used by IsAsciiHexDigit.
        /// </summary>
        private static byte _0 = Encoding.ASCII.GetBytes("0")[0];
        private static byte _9 = Encoding.ASCII.GetBytes("9")[0];
        private static byte _a = Encoding.ASCII.GetBytes("a")[0];
        private static byte _f = Encoding.ASCII.GetBytes("f")[0];
        private static byte _A = Encoding.ASCII.GetBytes("A")[0];
        private static byte _F = Encoding.ASCII.GetBytes("F")[0];

        /// <summary>
        /// True for bytes in 0–9, a–f and A–F, the only forms StringToByteArrayFastest is given.
        /// </summary>
        private bool IsAsciiHexDigit(byte value)
        {
            return (value >= _0 && value <= _9) ||
                   (value >= _a && value <= _f) ||
                   (value >= _A && value <= _F);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls complete the subjects only once. Completing
            // them before disposal lets subscribers see the end of the streams. The base class is
            // always called.
            if (disposing && !_disposed)
            {
                _disposed = true;
                _discardedCards.OnCompleted();
                _cards.OnCompleted();
                _discardedCards.Dispose();
                _cards.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
