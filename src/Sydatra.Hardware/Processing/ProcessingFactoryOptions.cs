using System.IO;

namespace Sydatra.Hardware.Processing
{
    /// <summary>Опции фабрики</summary>
    public class ProcessingFactoryOptions
    {
        /// <summary>Флаг, разрешающий использовать Алис, без флага данные уже выгружены тергинальным кодом</summary>
        public bool UseConsoleProcessingTool { get; set; }
        
        /// <summary>Резервный путь к утилите Алис</summary>
        public string? ConsoleProcessingToolPath { get; set; }

        /// <summary>Путь к папке с файлами mastercard. Отсюда копируем алис в RootPath.</summary>
        public string? DataRootPath { get; set; }

        /// <summary>Путь по которому лежит основной терминальный код (из него запускается алис)</summary>
        public string? ApplicationPath { get; set; }
        
        /// <summary>Проходит ли утилита Алис проверку на существование файлов</summary>
        public bool AllowConsoleProcessingTool => UseConsoleProcessingTool && Directory.Exists(DataRootPath) && File.Exists(ConsoleProcessingToolPath); 
    }
}
