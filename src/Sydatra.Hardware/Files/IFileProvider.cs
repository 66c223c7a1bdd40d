/*
 * A source of text files (templates): a folder, assembly resources, or FileProvider over several.
 */
using System.Threading.Tasks;

namespace Sydatra.Hardware.Files
{
    public interface IFileProvider
    {
        /// <summary>
        /// Провайдер с большим приоритетом опрашивается первым
        /// </summary>
        int Priority { get; }

        bool Excists(string path);

        /// <summary>
        /// Читает файл целиком или возвращает null, если его нет
        /// </summary>
        Task<string> ReadAllTextAsync(string path);
    }
}
