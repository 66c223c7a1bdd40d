namespace Sydatra.Hardware.Processing
{
    /// <summary>Фабрика драйверов процессинга</summary>
    public interface IProcessingFactory
    {
        /// <summary>Может ли фабрика создать драйвер по настройкам</summary>
        bool CanCreate(IProcessingSettings settings);

        /// <summary>Создать драйвер по настройкам</summary>
        IProcessingWorker Create(IProcessingSettings settings);
    }
}
