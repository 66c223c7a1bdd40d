namespace Sydatra.Hardware.Processing
{
    /// <summary>Абстрактный класс производящий создание различных устройств принтеров и их рендереров согласно маркетинговой информации</summary>
    public abstract class ProcessingFactoryBase : HardwareFactoryBase<IProcessingSettings, IProcessingWorker>, IProcessingFactory
    {
        /// <inheritdoc cref="ProcessingFactoryBase"/>
        protected ProcessingFactoryBase() : base() { }
    }
}
