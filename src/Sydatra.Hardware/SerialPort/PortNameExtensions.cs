namespace Sydatra.Hardware.SerialPort;

/// <summary>
/// Имя и номер последовательного порта из настроек
/// </summary>
public static class PortNameExtensions
{
    /// <summary>
    /// Имя порта для открытия: номер ("3") дополняется до "COM3", имя ("COM3") остаётся как есть
    /// </summary>
    public static string GetPortName(this string portName)
    {
        var name = portName.Trim();
        return name.Length > 0 && name.All(char.IsDigit) ? "COM" + name : name;
    }

    /// <summary>
    /// Номер порта: цифры в конце имени ("COM3" - 3)
    /// </summary>
    public static int GetPortNumber(this string portName)
    {
        var name = portName.Trim();
        var digits = new string(name.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
        return digits.Length > 0 ? int.Parse(digits) : throw new ArgumentException(portName, nameof(portName));
    }
}
