/*
 * Prints a QR code inside a non-fiscal document. Model M gets a bitmap rendered by QRCoder and
 * loaded from a temporary BMP file. Other models get the driver's own 2D barcode command with a
 * rotating start block. Afterwards it waits for printing and then pauses for a time that grows
 * with the text length.
 */
using QRCoder;
using System.Drawing;
using System.Drawing.Imaging;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Printers;

public partial class ShtrihPrinter : TextPrinterBase
{

    private const int BarcodeTypeQr = 3;

    public override async Task PrintQrCodeAsync(string qr)
    {
        Driver.BeginDocument();
        Driver.OpenNonfiscalDocument();

        // The pause is 10 ms per character, tripled on model M, and at least 1000 ms: 200
        // characters on M give 6000 ms, while 50 characters elsewhere give 1000.
        var wait = Math.Max(_minWaitTime, _waitPerSymbol * qr.Length * (_settings.Model == ShtrihModel.M ? 3 : 1));

        if (_settings.Model == ShtrihModel.M)
        {
            var qrGenerator = new QRCodeGenerator();
            var qrCodeData = qrGenerator.CreateQrCode(qr, QRCodeGenerator.ECCLevel.M);
            var qrCode = new QRCode(qrCodeData);
            // GetTempFileName creates an empty file, so both it and the .bmp path are deleted in
            // finally.
            var tempName = Path.GetTempFileName();
            var tempFile = Path.ChangeExtension(tempName, "bmp");
            try
            {
            // Renders 5 pixels per module and converts the image to 1 bit per pixel before saving.
            using (var qrCodeBitmap = qrCode.GetGraphic(5))
            using (var clone = qrCodeBitmap.Clone(new Rectangle(0, 0, qrCodeBitmap.Width, qrCodeBitmap.Height), PixelFormat.Format1bppIndexed))
                clone.Save(tempFile, ImageFormat.Bmp);

            Driver.CenterImage = true;
            Driver.FileName = tempFile;
            Driver.LoadImage();
            
            AssertResult(Resources.LoadingImageFromFile + tempFile);

            Driver.Draw();

            AssertResult(Resources.PrintingImageFromFile + tempFile);
            }
            finally
            {
                File.Delete(tempFile);
                File.Delete(tempName);
            }
        }
        else
        {
            Driver.BarcodeStartBlockNumber = _startBlockNumber;
            // The static start block cycles 0, 4, …, 60 and back to 0, shared by all instances, so
            // consecutive codes use different blocks.
            _startBlockNumber = (_startBlockNumber + 4) % 64;

            Driver.BarCode = qr;
            Driver.BarcodeType = BarcodeTypeQr;
            Driver.BarcodeAlignment = 0;
            Driver.LineNumber = 20;
            Driver.BarcodeAlignment = 0;
            Driver.PrintBarcodeText = 0;
            Driver.BarcodeParameter1 = 0;
            Driver.BarcodeParameter2 = 0;
            Driver.BarcodeParameter3 = 5;
            Driver.BarcodeParameter4 = 0;
            Driver.BarcodeParameter5 = 1;

            Driver.LoadAndPrint2DBarcode();

            AssertResult(Resources.AtolPrinter_PrintQrCode_PrintingBarcode);
        }

        Driver.CloseNonFiscalDocument();
        Driver.EndDocument();

        Driver.WaitForPrinting();
        
        // This fixed pause runs only after WaitForPrinting returns.
        await Task.Delay(wait);
    }
}
