/*
 * Combines the registered providers into one, asking them in descending Priority order and reading
 * from the first that reports the path exists. With no match it returns null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Files
{
    public class FileProvider : IFileProvider
    {
        private IEnumerable<IFileProvider> _providers;

        public FileProvider(IEnumerable<IFileProvider> providers)
        {
            // The sort is stable, so providers with equal priority keep their registration order;
            // ToList fixes that order once.
            _providers = providers.OrderByDescending(b => b.Priority).ToList();
        }

        public int Priority => int.MaxValue;

        public bool Excists(string path)
        {
            return _providers.Any(x => x.Excists(path));
        }

        public Task<string> ReadAllTextAsync(string path)
        {
            var provider = _providers.FirstOrDefault(b => b.Excists(path));

            if (provider == null)
            {
                return Task.FromResult((string)null);
            }

            return provider.ReadAllTextAsync(path);
        }
    }
}
