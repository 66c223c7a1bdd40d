/*
 * Declares P/Invoke entry points into the native TP7900.dll, which is resolved by file name on the
 * first call. The functions cover log setup, device discovery, opening and closing the device,
 * sensor and serial-number queries, moving cards between stacker, RF position and exit, and
 * powering the RF module. Text parameters marshal as ANSI. StringBuilder arguments are buffers
 * that the native code writes into, so their capacity has to be set before the call.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Sydatra.Hardware.CardDispenser
{
    /// <summary>
    /// Обёртка библиотеки диспенсера Pointman TP7900/TD1000. Функции возвращают 0 при успехе;
    /// коды состояния после ошибки возвращает <see cref="Get_Status"/>.
    /// </summary>
    internal static class PointmanApi
    {
        /// <summary>
        /// Every import binds to this one file name, so the process's normal DLL search path
        /// decides which library is loaded.
        /// </summary>
        private const string DllName = "TP7900.dll";

        [DllImport(DllName)]
        public static extern int Get_Status(out byte st1, out byte st2);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int SetLogPathFile(string path, string prefix, int month);

        [DllImport(DllName)]
        public static extern int GetNumOfConnectedDevices(int type, ref int count);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int Get_DeviceFullName(int index, StringBuilder name);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int OpenDeviceEx(int type, int port, int baudRate, StringBuilder name);

        [DllImport(DllName)]
        public static extern int OpenDevice(int type, int port, int baudRate);

        [DllImport(DllName)]
        public static extern int CloseDevice();

        [DllImport(DllName)]
        public static extern int InitDevice();

        [DllImport(DllName)]
        public static extern int GetSensorStatus(out byte deviceSts, out byte rfmSts, out uint stsFlag);

        [DllImport(DllName)]
        public static extern int GetSerialNumber(ref byte stackerNum, byte[] cardInfo);

        [DllImport(DllName)]
        public static extern int SupplyCard(byte stacker);

        /// <summary>
        /// The bool parameters here and in the RFM calls marshal by default as 4-byte Win32 BOOL
        /// values.
        /// </summary>
        [DllImport(DllName)]
        public static extern int RF_Ready_Position(byte stacker, bool retract);

        [DllImport(DllName)]
        public static extern int EjectCard();

        [DllImport(DllName)]
        public static extern int RejectCard();

        /// <summary>
        /// uid is a caller-allocated buffer and uidLen is passed by reference, so the native call
        /// can read the buffer size and report the length it wrote.
        /// </summary>
        [DllImport(DllName)]
        public static extern int RFM_DUAL_Power(bool on, int connectionType, byte[] uid, ref int uidLen);

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int RFM_DUAL_GetErrorCodeString(StringBuilder message);

        [DllImport(DllName)]
        public static extern int RFM_Power(int mode, int connectionType, int power, byte[] uid, ref int uidLen);

        [DllImport(DllName)]
        public static extern int RFM_TIT_Power(int power, int mode, int connectionType, byte[] uid, ref int uidLen);
    }
}
