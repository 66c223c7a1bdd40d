/*
 * Group entry that also exposes the IHardware device it holds.
 */
namespace Sydatra.Hardware.Service
{
    public interface IGroupHardware : IGroup
    {
        IHardware Hardware { get; }
    }
}
