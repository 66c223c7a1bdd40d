/*
 * Lists the assemblies to search; the default priority, int.MinValue, makes FileProvider try this
 * provider after any higher-priority one.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Sydatra.Hardware.Files
{
    public class AssemblyResourceFileProviderOptions
    {
        public List<Assembly> Assemblies { get; set; } = new List<Assembly>();

        public int Priority { get; set; } = int.MinValue;
    }
}
