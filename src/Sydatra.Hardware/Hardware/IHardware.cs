namespace Sydatra
{
    /// <summary>
    /// Устройство
    /// </summary>
    public interface IHardware
    {
    }
}
