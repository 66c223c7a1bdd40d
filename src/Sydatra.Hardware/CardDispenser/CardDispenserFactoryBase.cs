namespace Sydatra.Hardware.CardDispenser
{
    /// <summary>Абстрактная фабрика диспенсеров карт</summary>
    public abstract class CardDispenserFactoryBase : HardwareFactoryBase<ICardDispenserSettings, ICardDispenser>
    {
        /// <inheritdoc cref="CardDispenserFactoryBase"/>
        protected CardDispenserFactoryBase() : base() { }
    }
}
