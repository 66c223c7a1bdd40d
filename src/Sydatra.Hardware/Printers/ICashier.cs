/*
 * Cashier details: Name, Identity and Inn, all read-only strings.
 */
namespace Sydatra.Hardware.Printers
{
    public interface ICashier
    {
        string Name { get; }
        string Identity { get; }
        string Inn { get; }
    }
}
