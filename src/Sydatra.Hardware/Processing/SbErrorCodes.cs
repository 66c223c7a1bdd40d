using System.Reflection;
using Sydatra.Hardware.Properties;

namespace Sydatra.Hardware.Processing;

/// <summary>
/// Коды ошибок Сбербанка
/// </summary>
public static class SbErrorCodes
{
    private static readonly Dictionary<int, string> _errorCodes = new();

    /// <summary>
    /// Загрузить коды ошибок
    /// </summary>
    static SbErrorCodes()
    {
        var assembly = typeof(SbErrorCodes).Assembly;
        var resName = assembly.GetManifestResourceNames().Where(e => e.Contains("sbrferrors.csv")).FirstOrDefault();

        if (string.IsNullOrEmpty(resName))
            return;

        using var stream = assembly.GetManifestResourceStream(resName);
        using var reader = new StreamReader(stream);

        var lines = reader.ReadToEnd().Split(new []{'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
        foreach (var line in lines)
        {
            var errAndMeaning = line.Split(';');
            if (errAndMeaning.Length > 1 && int.TryParse(errAndMeaning[0], out var err))
            {
                _errorCodes[err] = string.Join(Environment.NewLine, errAndMeaning.Skip(1));
            }
        }
    }

    /// <summary>
    /// Получить описание ошибки <paramref name="error"/>
    /// </summary>
    /// <param name="error"></param>
    public static string GetErrorMessage(int error)
    {
        if(!_errorCodes.TryGetValue(error, out var meaning))
        {
            meaning = error switch
            {
                99 => Resources.SbErrorCodes_GetErrorMessage_PinpadConnectionErrorCheckCabeling,
                // Аннулирование или отмена при считывании карты, которая выполняется клиентом
                2000 or 2002 or 4117 or 4334 => Resources.SbErrorCodes_GetErrorMessage_CustomerCanceledAnOperationTryAgain,
                _ => Resources.SbErrorCodes_GetErrorMessage_WatchDetailsInSberDocs,
            };
            meaning += Environment.NewLine + Resources.SbErrorCodes_GetErrorMessage_OrContactSberSupport88003500123;
        }

        return string.Format(Resources.SbErrorCodes_GetErrorMessage_AcquiringError012, error, Environment.NewLine, meaning);
    }

    /// <summary>
    ///     Returns reason of the specified Acquiring Error.
    /// </summary>
    /// <param name="error">Error code</param>
    /// <returns>See <see cref="ProcessingExceptionReason"/></returns>
    public static ProcessingExceptionReason GetReason(int error)
    {
        return error switch
        {
            99 => ProcessingExceptionReason.ConnectionError,
            // Аннулирование или отмена при считывании карты, которая выполняется клиентом
            2000 or 2002 or 4117 or 4334 => ProcessingExceptionReason.UserCancel,
            _ => ProcessingExceptionReason.Unknown
        };
    }
}
