/*
 * Serves text files from resources embedded in a configured set of assemblies, matching a
 * requested path against the end of each manifest resource name. The resource list is gathered
 * once, on the first lookup, and every later Excists or ReadAllTextAsync call searches that cached
 * list.
 */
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
        /// <summary>
        /// Stays null until FindResource first runs, so assemblies added to the options after that
        /// are not seen.
        /// </summary>
        private List<ResourceDesc> _resources;

        public int Priority => _options.Priority;

        public AssemblyResourceFileProvider(IOptions<AssemblyResourceFileProviderOptions> options)
        {
            _options = options.Value;
        }

        private ResourceDesc FindResource(string name)
        {
            if (_resources == null)
            {
                _resources = _options.Assemblies.Select(assembly => new
                {
                    assembly,
                    Resources = assembly.GetManifestResourceNames()
                }).SelectMany(x => x.Resources.Select(resourceName => new ResourceDesc { Name = resourceName, Assembly = x.assembly })).ToList();
            }

            // The match is a case-insensitive suffix, and the first hit in assembly then resource
            // order wins; for example "config.json" matches "App.Resources.config.json".
            return _resources.FirstOrDefault(x => x.Name.EndsWith(name, StringComparison.OrdinalIgnoreCase));
        }

        public bool Excists(string path)
        {
            return FindResource(path) != null;
        }

        public Task<string> ReadAllTextAsync(string path)
        {
            var resource = FindResource(path);

            if (resource == null)
            {
                return Task.FromResult((string)null);
            }

            // The text is read synchronously and wrapped in a completed task; a null stream yields
            // null, the same as a missing resource.
            using (Stream stream = resource.Assembly.GetManifestResourceStream(resource.Name))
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
