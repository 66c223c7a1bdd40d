/*
 * Checks that the Liquid and Razor renderers turn models into printer text, and that
 * PrintDocumentAsync sends rendered lines, the QR code and the cut to a printer. The template is
 * chosen by the model's type name. The class is in the "VirtualPrinter" collection because its
 * last test deletes and reads VirtualPrinter.FileName.
 */
using Sydatra.Hardware.Printers;
using Xunit;

namespace Sydatra.Hardware.Tests.Printers
{
    [Collection("VirtualPrinter")]
    public class TemplateTests
    {
        /// <summary>
        /// "Билет" comes from localizing "Ticket", and the QR and cut instructions stay as {{ }}
        /// markers in text form.
        /// </summary>
        private static readonly string[] LiquidTicket = { "Билет", "Concert", "{{ PrintQr T-42 }}", "{{ Cut }}" };

        [Fact]
        public async Task LiquidTemplateFromFolderAndFromResourcesRendersLocTextQrAndCut()
        {
            // Both template sources must produce identical output.
            foreach (var files in new[] { Templates.FromFolder(), Templates.FromResources() })
            {
                var document = await Templates.Liquid(files).RenderAsync(new TicketModel());
                Assert.Equal(LiquidTicket, await document.ToTextAsync());
            }
        }

        [Fact]
        public async Task MissingTemplateIsReportedByName()
        {
            // The template name is the model type name plus ".liquid", and no template exists for
            // Settings.
            var error = await Assert.ThrowsAsync<FileNotFoundException>(() => Templates.Liquid().RenderAsync(new Settings()));
            Assert.Equal("Settings.liquid", error.FileName);
        }

        [Fact]
        public async Task RazorTemplateRendersModel()
        {
            IPrinterDocumentRenderer renderer = new RazorDocumentRenderer(Templates.FromFolder());
            // The title "<Jazz>" must come out unescaped.
            var document = await renderer.RenderAsync(new TicketModel { Title = "<Jazz>" });
            Assert.Equal(new[] { "<Jazz>", "T-42" }, await document.ToTextAsync());
        }

        [Fact]
        public async Task PrintDocumentSendsLinesQrAndCutToThePrinter()
        {
            File.Delete(VirtualPrinter.FileName);
            using IPrinter printer = new VirtualPrinter(0, Templates.Liquid());
            await printer.PrintDocumentAsync(new TicketModel());
            // The virtual printer writes the QR marker as "QR T-42" and the cut as a line of 32
            // dashes.
            Assert.Equal(new[] { "Билет", "Concert", "QR T-42", new string('-', 32) }, File.ReadAllLines(VirtualPrinter.FileName));
        }
    }
}
