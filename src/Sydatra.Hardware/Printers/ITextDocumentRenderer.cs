/*
 * Declares a second RenderAsync returning PrintDocument, so implementers supply both this version
 * and the base one.
 */
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{
    public interface ITextDocumentRenderer : IPrinterDocumentRenderer
    {
        Task<PrintDocument> RenderAsync<TModel>(TModel model);
    }
}
