namespace Sydatra.Hardware
{
    /// <summary>
    /// Правила выделения номера карты из данных считывателя
    /// </summary>
    public interface IUidExtractSettings
    {
    }
}
