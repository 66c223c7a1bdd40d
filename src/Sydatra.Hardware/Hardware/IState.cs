namespace Sydatra
{
    /// <summary>
    /// Состояние устройства
    /// </summary>
    public interface IState
    {
    }
}
