/*
 * A rendered document that yields its content as text lines asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{
    public interface IPrintDocument
    {
        Task<IReadOnlyList<string>> ToTextAsync();
    }
}
