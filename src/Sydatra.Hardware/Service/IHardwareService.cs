/*
 * Manages grouped devices: Add takes an id, name and ISettings. Remove takes the IGroupHardware
 * object, not the id, so callers look it up through GetAll first.
 */
using System;
using System.Collections.Generic;

namespace Sydatra.Hardware.Service
{
    public interface IHardwareService : IGroupState, IGroupNotificator, IDisposable
    {
        void Add(string id, string name, ISettings settings);
        void Remove(IGroupHardware hardware);
        IEnumerable<IGroupHardware> GetAll();
    }
}
