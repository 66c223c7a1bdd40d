using System.Runtime.InteropServices;

namespace Sydatra.Hardware.Processing;

/// <summary>
/// Сбрасывает значение обработчика сопроцессора после сбоев Ingenico
/// </summary>
internal static class FloatingPointReset
{
    [DllImport("msvcr110.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int _fpreset();

    public static void Reset() 
    {
        _fpreset();
    }
}
