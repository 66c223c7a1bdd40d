namespace Sydatra.Hardware.Processing
{
    /// <summary>Абстрактная фабрика драйверов процессинга</summary>
    public abstract class ProcessingFactoryBase : HardwareFactoryBase<IProcessingSettings, IProcessingWorker>, IProcessingFactory
    {
        /// <inheritdoc cref="ProcessingFactoryBase"/>
        protected ProcessingFactoryBase() : base() { }
    }
}
