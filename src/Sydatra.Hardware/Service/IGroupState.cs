/*
 * Read-only sequence of GroupSrtate values exposed through Srtates.
 */
using System.Collections.Generic;

namespace Sydatra.Hardware.Service
{
    public interface IGroupState
    {
        IEnumerable<GroupSrtate> Srtates { get; }
    }
}
