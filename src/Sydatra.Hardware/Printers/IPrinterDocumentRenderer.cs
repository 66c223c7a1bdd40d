/*
 * Turns any model into an IPrintDocument; IPrinter.Renderer exposes this type.
 */
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{
    public interface IPrinterDocumentRenderer
    {
        Task<IPrintDocument> RenderAsync<TModel>(TModel model);
    }
}
