namespace Sydatra.Hardware.BillValidator
{
    /// <summary>Абстрактная фабрика купюроприёмников</summary>
    public abstract class BillValidatorFactoryBase : HardwareFactoryBase<IBillValidatorSettings, IBillValidator>
    {
        /// <inheritdoc cref="BillValidatorFactoryBase"/>
        protected BillValidatorFactoryBase() : base() { }
    }
}
