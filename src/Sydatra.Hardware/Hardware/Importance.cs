namespace Sydatra
{
    /// <summary>
    /// Важность уведомления
    /// </summary>
    public enum Importance
    {
        Low,
        Medium,
        Error
    }
}
