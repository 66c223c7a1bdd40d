/*
 * Stand-in for the RazorEngine 3.10 API that RazorDocumentRenderer calls (Engine.Razor,
 * RazorEngineService.Create, TemplateServiceConfiguration, DefaultCachingProvider,
 * DefaultCompilerServiceFactory, RawStringFactory, Compile/Run, IReferenceResolver,
 * UseCurrentAssembliesReferenceResolver, CompilerReference, TypeContext). No registry serves 3.10;
 * templates are compiled and run by the served RazorEngine 3.3.0 (extern alias R33).
 */
extern alias R33;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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
                    CompilerServiceFactory = new R33::RazorEngine.Compilation.DefaultCompilerServiceFactory()
                };
                if (config.EncodedStringFactory != null)
                {
                    config33.EncodedStringFactory = new R33::RazorEngine.Text.RawStringFactory();
                }
                _service = new R33::RazorEngine.Templating.TemplateService(config33);
            }

            public void Compile(string templateSource, string key, Type modelType)
            {
                // RazorEngine 3.3.0 compiles against the assemblies loaded in the domain: loading the
                // resolver's references puts them there.
                _ = (_config.ReferenceResolver ?? new UseCurrentAssembliesReferenceResolver())
                    .GetReferences(new TypeContext { ModelType = modelType }).ToList();
                _service.Compile(templateSource, modelType, key);
            }

            public string Run(string key, Type modelType, object model)
            {
                return _service.Run(key, model, null);
            }
        }
    }
}
