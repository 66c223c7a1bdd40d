/*
 * Shtrih printer models that IPrinterSettings.Model tells apart. On the Shtrih-M the QR code is
 * printed as a picture; the others print it as a 2D barcode.
 */
namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Модели принтеров Штрих
    /// </summary>
    public static class ShtrihModel
    {
        /// <summary>
        /// Штрих-М: QR-код печатается картинкой
        /// </summary>
        public const int M = 1;
    }
}
