/*
 * Declares a second RenderAsync returning SystemPrintDocument, so implementers supply both this
 * version and the base one.
 */
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{
    public interface ISystemPrinterDocumentRenderer : IPrinterDocumentRenderer
    {
        Task<SystemPrintDocument> RenderAsync<TModel>(TModel model);
    }
}
