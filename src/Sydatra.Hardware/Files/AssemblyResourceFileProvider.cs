using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Files
{
    public class AssemblyResourceFileProvider : IFileProvider
    {
        private readonly AssemblyResourceFileProviderOptions _options;
        private List<ResourceDesc> _resources;

        public int Priority => _options.Priority;

        public AssemblyResourceFileProvider(IOptions<AssemblyResourceFileProviderOptions> options)
        {
            _options = options.Value;
        }

        private ResourceDesc GetAssembly(string name)
        {
            if (_resources == null)
            {
                _resources = _options.Assemblies.Select(x => new
                {
                    x,
                    Resources = x.GetManifestResourceNames()
                }).SelectMany(x => x.Resources.Select(b => new ResourceDesc { Name = b, Assembly = x.x })).ToList();
            }

            return _resources.FirstOrDefault(x => x.Name.EndsWith(name, StringComparison.OrdinalIgnoreCase));
        }

        public bool Excists(string path)
        {
            return GetAssembly(path) != null;
        }

        public Task<string> ReadAllTextAsync(string path)
        {
            var pair = GetAssembly(path);

            if (pair == null)
            {
                return Task.FromResult((string)null);
            }

            using (Stream stream = pair.Assembly.GetManifestResourceStream(pair.Name))
            {
                if (stream != null)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return Task.FromResult(reader.ReadToEnd());
                    }
                }
            }

            return Task.FromResult((string)null);
        }

        private class ResourceDesc
        {
            public string Name;
            public Assembly Assembly;
        }
    }
}
