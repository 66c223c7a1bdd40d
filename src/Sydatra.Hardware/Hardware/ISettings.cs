namespace Sydatra
{
    /// <summary>
    /// Настройки устройства
    /// </summary>
    public interface ISettings
    {
    }
}
