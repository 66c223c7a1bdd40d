/*
 * A named group entry identified by its Id string.
 */
namespace Sydatra.Hardware.Service
{
    public interface IGroup
    {
        string Name { get; }
        string Id { get; }
    }
}
