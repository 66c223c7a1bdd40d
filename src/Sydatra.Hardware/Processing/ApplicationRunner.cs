/*
 * Starts a program in the session of the user logged in at the console, for a host that runs as a
 * service in session 0 (where a payment tool cannot show its windows or reach the PIN pad). When
 * the process already runs in that session, or the system cannot start the program there, it
 * answers false and the caller starts the program itself.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Sydatra.Hardware.Processing
{
    internal static class ApplicationRunner
    {
        /// <summary>
        /// Запускает командную строку в сессии вошедшего пользователя и ждёт завершения процесса
        /// или выполнения условия <paramref name="isCompleted"/>.
        /// </summary>
        /// <returns>false, если запуск в сессии пользователя невозможен или не нужен</returns>
        public static bool RunAndWaitInLoggedSession(string commandLine, Func<bool> isCompleted)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return false;
            var sessionId = WTSGetActiveConsoleSessionId();
            if (sessionId == 0xFFFFFFFF || sessionId == (uint)Process.GetCurrentProcess().SessionId)
                return false;
            if (!WTSQueryUserToken(sessionId, out var token))
                return false;
            try
            {
                var startup = new StartupInfo { cb = Marshal.SizeOf<StartupInfo>(), lpDesktop = @"winsta0\default" };
                if (!CreateProcessAsUser(token, null, new System.Text.StringBuilder(commandLine), IntPtr.Zero, IntPtr.Zero, false, CreateNoWindow, IntPtr.Zero, null, ref startup, out var info))
                    return false;
                try
                {
                    while (WaitForSingleObject(info.hProcess, 500) != 0 && !isCompleted()) { }
                }
                finally
                {
                    CloseHandle(info.hThread);
                    CloseHandle(info.hProcess);
                }
                return true;
            }
            finally
            {
                CloseHandle(token);
            }
        }

        private const uint CreateNoWindow = 0x08000000;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct StartupInfo
        {
            public int cb;
            public string lpReserved, lpDesktop, lpTitle;
            public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
            public short wShowWindow, cbReserved2;
            public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct ProcessInformation
        {
            public IntPtr hProcess, hThread;
            public int dwProcessId, dwThreadId;
        }

        [DllImport("kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CreateProcessAsUser(IntPtr token, string? applicationName, System.Text.StringBuilder commandLine, IntPtr processAttributes,
            IntPtr threadAttributes, bool inheritHandles, uint creationFlags, IntPtr environment, string? currentDirectory,
            ref StartupInfo startupInfo, out ProcessInformation processInformation);

        [DllImport("kernel32.dll")]
        private static extern uint WaitForSingleObject(IntPtr handle, uint milliseconds);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
