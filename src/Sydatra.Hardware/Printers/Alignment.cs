/*
 * Line alignment for IPrinter.PrintLinesAsync; Left is 0, so it is the default.
 */
namespace Sydatra.Hardware.Printers
{
    public enum Alignment
    {
        Left,
        Center,
        Right
    }
}
