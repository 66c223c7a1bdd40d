/*
 * Base of the template renderers: one template per model type, the file "<type name>.<extension>"
 * read through FileProvider; the rendered text is split into the lines of a PrintDocument.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Sydatra.Hardware.Files;

namespace Sydatra.Hardware.Printers
{
    public abstract class TextDocumentRenderer : ITextDocumentRenderer
    {
        private readonly FileProvider _fileProvider;
        private readonly string _extension;

        protected TextDocumentRenderer(FileProvider fileProvider, string extension)
        {
            _fileProvider = fileProvider;
            _extension = extension;
        }

        /// <summary>
        /// Читает шаблон для типа модели
        /// </summary>
        protected async Task<string> ReadTemplate<T>()
        {
            var path = typeof(T).Name + "." + _extension;
            return await _fileProvider.ReadAllTextAsync(path) ?? throw new FileNotFoundException(path, path);
        }

        protected abstract Task<string> RenderToRawTextAsync<TModel>(TModel model);

        public async Task<PrintDocument> RenderAsync<TModel>(TModel model)
        {
            var text = await RenderToRawTextAsync(model);
            var lines = text.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            return new PrintDocument(lines);
        }

        async Task<IPrintDocument> IPrinterDocumentRenderer.RenderAsync<TModel>(TModel model)
        {
            return await RenderAsync(model);
        }
    }
}
