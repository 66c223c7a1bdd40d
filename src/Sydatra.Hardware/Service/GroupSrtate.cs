/*
 * Pairs an IGroup with an IState. Both are set only by the constructor and can be read but never
 * replaced.
 */
namespace Sydatra.Hardware.Service
{
    /// <summary>
    /// Состояние устройства группы
    /// </summary>
    public class GroupSrtate
    {
        public GroupSrtate(IGroup group, IState state)
        {
            Group = group;
            State = state;
        }

        public IGroup Group { get; }

        public IState State { get; }
    }
}
