/*
 * Reads text files from one or more directories on disk, each wrapped in a PhysicalFileProvider.
 * Roots are tried in the order they were configured, and the first one holding the path supplies
 * the content.
 */
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Files
{
    public class PathFileProvider : IFileProvider
    {
        public int Priority { get; }

        private readonly List<Microsoft.Extensions.FileProviders.IFileProvider> _fileProviders = new List<Microsoft.Extensions.FileProviders.IFileProvider>();
        
        public PathFileProvider(IOptions<PathFileProviderOptions> options)
        {
            var opt = options.Value;
            Priority = opt.Priority;

            foreach (var path in opt.Paths)
            {
                // PhysicalFileProvider needs an absolute root, so relative entries are resolved
                // against the current working directory at construction.
                var fullPath = Path.GetFullPath(path);
                _fileProviders.Add(new PhysicalFileProvider(fullPath));
            }
        }

        public bool Excists(string path)
        {
            return _fileProviders.Any(x => x.GetFileInfo(path).Exists);
        }

        public async Task<string> ReadAllTextAsync(string path)
        {
            // A missing file gives back an info whose Exists is false rather than null, so file is
            // null only when no root has the path.
            var file = _fileProviders.Select(x => x.GetFileInfo(path)).FirstOrDefault(x => x.Exists);

            if (file == null)
            {
                return null;
            }

            using var stream = file.CreateReadStream();
            using var reader = new StreamReader(stream);

            return await reader.ReadToEndAsync();
        }
    }
}
