using System.Drawing.Imaging;
using System.Threading.Tasks;
using DotLiquid;
using Microsoft.Extensions.DependencyInjection;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Базовый класс для принтеров Штрих-М
    /// </summary>
    public partial class ShtrihPrinter : TextPrinterBase
    {
        private static int _startBlockNumber = 0;
        private static int _minWaitTime = 1000; //Минимальное время ожидания, мс
        private static int _waitPerSymbol = 10; //Время ожидания на 1 символ, мс

        /// <summary>
        /// Внутренний метод эмуляции протяжки строк с пропусками и т.д.
        /// </summary>
        /// <param name="lines"></param>
        private void FeedInternal(int lines)
        {
            for (int i = 0; i < lines; i++)
            {
                Driver.StringForPrinting = " ";
                Driver.WrapStrings = false;
                Driver.PrintString();
            }
        }

        public override Task FeedAsync()
        {
            FeedInternal(3);
            return Task.CompletedTask;
        }

        public override Task LongFeedAsync()
        {
            FeedInternal(6);
            return Task.CompletedTask;
        }
        
        
        /// <summary>
        /// Реализация стандартной отрезки
        /// Распространяется на принтеры без спец. отрезчиков ленты
        /// </summary>
        public override async Task CutAsync()
        {
            //Делаем несколько проталкиваний чека
            //Только если это не онлайн
            if (_isPayOnline)
                FeedInternal(1);
            else
                await LongFeedAsync();
            Driver.CutType=true; //любой неноль является полной отрезкой, поэтому сделано так
            Driver.CutCheck();
            await WaitForPresenterIsFree();
        }

        public override Task CancelCheckIfOpenAsync()
        {
            CancelCheckIfOpen();
            return Task.CompletedTask;
        }
    }
}
