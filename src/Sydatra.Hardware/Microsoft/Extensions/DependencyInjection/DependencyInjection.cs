/*
 * Extension methods that let a host choose which serial transport factory and which text document
 * renderer the container hands out. Every service here is registered as transient.
 */
using Microsoft.Extensions.DependencyInjection.Extensions;
using Sydatra.Hardware.Files;
using Sydatra.Hardware.Printers;
using Sydatra.Hardware.SerialPort;

namespace Microsoft.Extensions.DependencyInjection;

public static class DependencyInjection
{
    public static IServiceCollection AddDefaultSerialTransport(this IServiceCollection services)
    {
        // This uses plain Add, not TryAdd. If both serial methods are called, resolving a single
        // ISerialTransportFactory returns the later registration.
        return services.AddTransient<ISerialTransportFactory, SerialTransportFactory>();
    }

    public static IServiceCollection AddSerialPortStreamTransportFactory(this IServiceCollection services)
    {
        return services.AddTransient<ISerialTransportFactory, SerialPortStreamTransportFactory>();
    }

    public static IServiceCollection AddDotLiquidRenderer(this IServiceCollection services)
    {
        // TryAdd keeps FileProvider registered only once, even when both renderer methods are
        // called.
        services.TryAddTransient<FileProvider>();
        return services.AddTransient<ITextDocumentRenderer, DotLiquidDocumentRenderer>();
    }

    public static IServiceCollection AddRazorRenderer(this IServiceCollection services)
    {
        services.TryAddTransient<FileProvider>();
        return services.AddTransient<ITextDocumentRenderer, RazorDocumentRenderer>();
    }
}
