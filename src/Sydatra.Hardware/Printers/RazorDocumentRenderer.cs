/*
 * Turns a model into raw text by compiling a Razor template once for each model type and template
 * text, then running it on the shared static engine. The static constructor sets up that engine
 * with unencoded string output, missing properties allowed on dynamic models, and a reference
 * resolver that adds System.Runtime for compiled templates. RenderToRawTextAsync gets a key from
 * CompileTemplate and runs the template stored under that key.
 */
using RazorEngine;
using RazorEngine.Compilation.ReferenceResolver;
using RazorEngine.Configuration;
using RazorEngine.Text;
using RazorEngine.Templating;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Sydatra.Hardware.Printers
{
    public class RazorDocumentRenderer : TextDocumentRenderer
    {
        static RazorDocumentRenderer()
        {
            // Engine.Razor is process-wide, so this configuration applies to every renderer
            // instance; RawStringFactory keeps model values from being HTML-encoded in printed
            // text.
            Engine.Razor = RazorEngineService.Create(new TemplateServiceConfiguration
            {
                DisableTempFileLocking = false,
                ReferenceResolver = new SystemRuntimeResolver(),
                CachingProvider = new DefaultCachingProvider(t => { }),
                CompilerServiceFactory = new RazorEngine.Compilation.DefaultCompilerServiceFactory(),
                EncodedStringFactory = new RawStringFactory(),
                AllowMissingPropertiesOnDynamic = true
            });
        }

        /// <summary>
        /// Keys this instance has already compiled, so each template is compiled only on first use
        /// or after its text changes.
        /// </summary>
        private readonly HashSet<string> _templates = new HashSet<string>();


        public RazorDocumentRenderer(Files.FileProvider fileProvider)
            : base(fileProvider, "cshtml")
        {
        }

        private async Task<string> CompileTemplate<T>()
        {
            var razorTemplate = await ReadTemplate<T>();
            // Putting the text's hash in the key gives an edited template a new key, so it is
            // compiled afresh instead of reusing the old compiled version.
            var hash = razorTemplate.GetHashCode();
            var key = $"{typeof(T).FullName}.{hash}";
            if (!_templates.Contains(key))
            {
                Engine.Razor.Compile(razorTemplate, key, typeof(T));
                _templates.Add(key);
            }
            return key;
        }

        protected override async Task<string> RenderToRawTextAsync<TModel>(TModel model)
        {
            var service = Engine.Razor;
            string key = await CompileTemplate<TModel>();
            return service.Run(key, typeof(TModel), model);
        }

        #region Resolver runtime dependencies

        private class SystemRuntimeResolver : IReferenceResolver
        {
            private static readonly IReferenceResolver _resolver = new UseCurrentAssembliesReferenceResolver();
            /// <summary>
            /// Loaded once per process, when the resolver class is first used.
            /// </summary>
            private static readonly Assembly _systemRuntime = Assembly.Load("System.Runtime, " +
                "Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");

            /// <summary>
            /// Passes the requested assemblies plus System.Runtime to the current-assemblies
            /// resolver; when none are requested, System.Runtime is the only extra reference.
            /// </summary>
            public IEnumerable<CompilerReference> GetReferences(RazorEngine.Compilation.TypeContext context, IEnumerable<CompilerReference> includeAssemblies = null)
            {
                return _resolver.GetReferences(context, (includeAssemblies == null
                    ? new[] { CompilerReference.From(_systemRuntime) }
                    : includeAssemblies.Concat(new[] { CompilerReference.From(_systemRuntime) })));
            }
        }

        #endregion
    }
}
