/*
 * Factory template: Create checks CanCreate and throws NotSupportedException, whose message is the
 * settings' text or null for null settings, before handing off to CreateInternal.
 */
using System;

namespace Sydatra
{
    /// <summary>
    /// Базовая фабрика устройств
    /// </summary>
    public abstract class HardwareFactoryBase<TSettings, THardware>
    {
        protected HardwareFactoryBase() { }

        public abstract bool CanCreate(TSettings settings);

        protected abstract THardware CreateInternal(TSettings settings);

        public THardware Create(TSettings settings)
        {
            if (!CanCreate(settings))
                throw new NotSupportedException(settings?.ToString());
            return CreateInternal(settings);
        }
    }
}
