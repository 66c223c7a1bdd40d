/*
 * Stand-in for the RazorEngine 3.10 API that RazorDocumentRenderer calls (Engine.Razor,
 * RazorEngineService.Create, TemplateServiceConfiguration, DefaultCachingProvider,
 * DefaultCompilerServiceFactory, RawStringFactory, Compile/Run, IReferenceResolver,
 * UseCurrentAssembliesReferenceResolver, CompilerReference, TypeContext). No registry serves 3.10;
 * templates are parsed and run by the served RazorEngine 3.3.0 (extern alias R33) and compiled
 * against the assemblies the 3.10 reference resolver names.
 */
extern alias R33;

using System;
using System.Collections.Generic;
using System.Linq;
using System.CodeDom.Compiler;
using System.Reflection;

using Microsoft.CSharp;

using RazorEngine.Compilation;
using RazorEngine.Compilation.ReferenceResolver;
using RazorEngine.Configuration;
using RazorEngine.Templating;
using RazorEngine.Text;

namespace RazorEngine
{
    /// <summary>The process-wide engine.</summary>
    public static class Engine
    {
        /// <summary>
        /// Null here until a caller sets it; RazorEngine's own Engine.Razor creates a default
        /// service on its first read.
        /// </summary>
        public static IRazorEngineService Razor { get; set; }
    }
}

namespace RazorEngine.Text
{
    /// <summary>Leaves model values unencoded.</summary>
    public class RawStringFactory
    {
    }
}

namespace RazorEngine.Compilation
{
    /// <summary>Chooses the compiler of the template language (C#).</summary>
    public class DefaultCompilerServiceFactory
    {
    }

    /// <summary>What a template is compiled for.</summary>
    public class TypeContext
    {
        public Type ModelType { get; set; }
    }
}

namespace RazorEngine.Compilation.ReferenceResolver
{
    /// <summary>An assembly a compiled template references.</summary>
    public class CompilerReference
    {
        private CompilerReference(Assembly assembly)
        {
            Assembly = assembly;
        }

        public Assembly Assembly { get; }

        /// <summary>
        /// Only the assembly form is given; RazorEngine also builds references from a file path, a
        /// stream or bytes.
        /// </summary>
        public static CompilerReference From(Assembly assembly) => new CompilerReference(assembly);
    }

    /// <summary>Gives the assemblies a template is compiled against.</summary>
    public interface IReferenceResolver
    {
        IEnumerable<CompilerReference> GetReferences(TypeContext context, IEnumerable<CompilerReference> includeAssemblies = null);
    }

    /// <summary>The assemblies loaded in the current domain, plus the ones asked for.</summary>
    public class UseCurrentAssembliesReferenceResolver : IReferenceResolver
    {
        public IEnumerable<CompilerReference> GetReferences(TypeContext context, IEnumerable<CompilerReference> includeAssemblies = null)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .Select(CompilerReference.From)
                .Concat(includeAssemblies ?? Enumerable.Empty<CompilerReference>());
        }
    }
}

namespace RazorEngine.Configuration
{
    /// <summary>
    /// Service reads only ReferenceResolver and whether EncodedStringFactory is set;
    /// DisableTempFileLocking, AllowMissingPropertiesOnDynamic, CachingProvider and
    /// CompilerServiceFactory are ignored here, though RazorEngine acts on each.
    /// </summary>
    public class TemplateServiceConfiguration
    {
        public bool DisableTempFileLocking { get; set; }
        public IReferenceResolver ReferenceResolver { get; set; }
        public DefaultCachingProvider CachingProvider { get; set; }
        public DefaultCompilerServiceFactory CompilerServiceFactory { get; set; }
        public RawStringFactory EncodedStringFactory { get; set; }
        public bool AllowMissingPropertiesOnDynamic { get; set; }
    }
}

namespace RazorEngine.Templating
{
    /// <summary>Keeps compiled templates; reports each one it caches to the callback.</summary>
    public class DefaultCachingProvider
    {
        /// <summary>
        /// The callback is never called here, since templates are compiled in memory; RazorEngine's
        /// provider calls it with the temporary files it leaves behind.
        /// </summary>
        public DefaultCachingProvider(Action<string> registerForCleanup)
        {
            RegisterForCleanup = registerForCleanup;
        }

        public Action<string> RegisterForCleanup { get; }
    }

    public interface IRazorEngineService
    {
        void Compile(string templateSource, string key, Type modelType);

        string Run(string key, Type modelType, object model);
    }

    public static class RazorEngineService
    {
        public static IRazorEngineService Create(TemplateServiceConfiguration config) => new Service(config);

        private class Service : IRazorEngineService
        {
            private readonly TemplateServiceConfiguration _config;
            private readonly R33::RazorEngine.Templating.TemplateService _service;

            public Service(TemplateServiceConfiguration config)
            {
                _config = config;
                var config33 = new R33::RazorEngine.Configuration.TemplateServiceConfiguration
                {
                    CompilerServiceFactory = new CompilerServiceFactory(this)
                };
                // Any non-null factory turns on raw output, whatever its type, since only whether
                // it is set is checked.
                if (config.EncodedStringFactory != null)
                {
                    config33.EncodedStringFactory = new R33::RazorEngine.Text.RawStringFactory();
                }
                _service = new R33::RazorEngine.Templating.TemplateService(config33);
            }

            public void Compile(string templateSource, string key, Type modelType)
            {
                _service.Compile(templateSource, modelType, key);
            }

            /// <summary>
            /// Compiles the C# that RazorEngine 3.3.0 generates against the references the 3.10
            /// resolver gives; warnings (such as a type found both in mscorlib and a facade) do not
            /// fail the template.
            /// </summary>
            private Tuple<Type, Assembly> CompileType(R33::RazorEngine.Compilation.CompilerServiceBase compiler,
                R33::RazorEngine.Compilation.TypeContext context)
            {
                var unit = compiler.GetCodeCompileUnit(context.ClassName, context.TemplateContent, context.Namespaces,
                    context.TemplateType, context.ModelType);
                var parameters = new CompilerParameters { GenerateInMemory = true, CompilerOptions = "/target:library /optimize" };
                var resolver = _config.ReferenceResolver ?? new UseCurrentAssembliesReferenceResolver();
                parameters.ReferencedAssemblies.AddRange(resolver.GetReferences(new TypeContext { ModelType = context.ModelType })
                    .Select(r => r.Assembly).Where(a => !a.IsDynamic && a.Location.Length > 0)
                    .Select(a => a.Location).Distinct().ToArray());
                using (var provider = new CSharpCodeProvider())
                {
                    var results = provider.CompileAssemblyFromDom(parameters, unit);
                    if (results.Errors.HasErrors)
                    {
                        throw new InvalidOperationException(string.Join(Environment.NewLine,
                            results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString())));
                    }
                    var assembly = results.CompiledAssembly;
                    return Tuple.Create(assembly.GetType("CompiledRazorTemplates.Dynamic." + context.ClassName), assembly);
                }
            }

            private class CompilerServiceFactory : R33::RazorEngine.Compilation.ICompilerServiceFactory
            {
                private readonly Service _service;

                public CompilerServiceFactory(Service service) => _service = service;

                public R33::RazorEngine.Compilation.ICompilerService CreateCompilerService(R33::RazorEngine.Language language)
                    => new CompilerService(_service);
            }

            private class CompilerService : R33::RazorEngine.Compilation.CSharp.CSharpDirectCompilerService
            {
                private readonly Service _service;

                public CompilerService(Service service) : base(true, null) => _service = service;

                public override Tuple<Type, Assembly> CompileType(R33::RazorEngine.Compilation.TypeContext context)
                    => _service.CompileType(this, context);
            }

            /// <summary>
            /// The model type is ignored and no view bag is passed, so the template is found by its
            /// key alone; RazorEngine uses the model type together with the key.
            /// </summary>
            public string Run(string key, Type modelType, object model)
            {
                return _service.Run(key, model, null);
            }
        }
    }
}
