/*
 * Lazily creates and connects the Shtrih driver COM object on first use, then caches it in _driver
 * for every later call. The getter selects logical device 0, applies the RS-232 or TCP settings,
 * connects, and sets the cashier. It then reads device metrics to set the _isPayOnline and _isKZ
 * flags used elsewhere. On a PrinterException it disconnects and clears the cache, so the next
 * access starts over.
 */
namespace Sydatra.Hardware.Printers
{
    using System;
    using System.Text;
    using Sydatra.Hardware.Properties;

    using Console = System.Console;
    using Encoding = System.Text.Encoding;

    public partial class ShtrihPrinter: TextPrinterBase
    {
        private dynamic Driver
        {
            get
            {
                if (_driver != null) return _driver;

                try
                {
                    // GetTypeFromProgID returns null when the ProgID is not registered, and that
                    // case becomes a PrinterException asking for the drivers to be installed.
                    var type = Type.GetTypeFromProgID("AddIn.DrvFR");
                    if (type == null)
                    {
                        throw new PrinterException(Resources.UnableToCreatePrinterObjectPleaseInstallShtrihDrivers);
                    }

                    // _driver is assigned before configuration. AssertResult and the Driver reads
                    // further down therefore get this same object from the early return instead of
                    // re-entering setup.
                    _driver = Activator.CreateInstance(type);

                    // When no logical device is defined yet, one is added so that index 0,
                    // selected below, exists.
                    if (_driver.LDCount == 0)
                    {
                        _driver.AddLD();
                        AssertResult(Resources.ShtrihPrinter_Driver_AddingDevice);
                    }

                    _driver.LDIndex = 0;
                    _driver.SetActiveLD();

                    switch (_settings.Connection)
                    {
                        case ConnectionType.Rs232:
                            _driver.ConnectionType = 0; // COM
                            _driver.ComNumber = _settings.Port.GetPortNumber();
                            _driver.BaudRate = GetBaudRateNumber(_settings.BaudRate);
                            break;

                        case ConnectionType.TCP:
                            _driver.ConnectionType = 6; // TCP

                            // The address may carry a port after a colon: "printer:7778" gives
                            // IPAddress "printer" and TCPPort 7778. Without a colon, the driver's
                            // port is left unchanged.
                            var ip = _settings.IpAddress.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                            _driver.IPAddress = ip[0].Trim();
                            if (ip.Length > 1)
                            {
                                _driver.TCPPort = int.Parse(ip[1].Trim());
                            }

                            _driver.UseIPAddress = true;
                            break;

                        default:
                            throw new PrinterException(Resources.Printer_Shtrih + " " + Resources.ShtrihPrinter_Driver_Unsupported_connection_type__ + _settings.Connection);
                    }

                    _driver.Timeout = 3000;
                    _driver.Password = 30;
                    _driver.Connect();
                    AssertResult(Resources.ShtrihPrinter_Driver_EnablingDevice);

                    _driver.AuthKeyStorageType = 1;

                    if (!string.IsNullOrEmpty(_cashier.Name))
                    {
                        _driver.UserAttributeName = _cashier.Name;
                    }
                    WriteCashier();

                    // The flags are set only when GetDeviceMetrics returns 0; otherwise they keep
                    // their previous values. The "payonline" test is case-sensitive.
                    if (Driver.GetDeviceMetrics() == 0)
                    {
                        var description = Driver.UDescription;
                        var codePage = Driver.UCodePage;
                        
                        _isPayOnline = description.Contains("payonline");
                        _isKZ = codePage == 3;
                    }

                    return _driver;
                }
                catch (PrinterException)
                {
                    // Disconnect runs only if the object was already created.
                    _driver?.Disconnect();
                    _driver = null;
                    throw;
                }
            }
        }
    }
}
