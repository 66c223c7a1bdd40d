/*
 * Creates the fiscal driver COM object on the first read of the Driver property and caches it in
 * _driver. Setup adds a device if none exists, applies the connection settings and sets the
 * cashier credentials. It rejects driver versions below 8.16, or below 8.16.5 for model 254, and
 * reads into _ffd100 whether the device lacks the Is54FZ flag. It then enables the device. Any
 * failure disposes the partly built object and surfaces as a PrinterException.
 */
using Sydatra.Hardware.Properties;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using QRCoder;
using System;
using System.Buffers;
using System.Drawing.Printing;
using System.Linq;

namespace Sydatra.Hardware.Printers
{
    public partial class AtolPrinter : TextPrinterBase, IPrinter
    {
        protected dynamic Driver
        {
            get
            {
                // Later reads return the cached instance without repeating the setup.
                if (_driver != null) return _driver;

                try
                {
                    var driverType = Type.GetTypeFromProgID("AddIn.FPrnM8");
                    if (driverType == null)
                        throw new PrinterException(
                            $"{Resources.Printer_Atol_8} {Resources.UnableToCreatePrinterObjectPleaseInstallATOLDrivers}");
                    // _driver is assigned before configuration, so any read of Driver during the
                    // steps below returns this instance instead of starting another creation.
                    _driver = Activator.CreateInstance(driverType);

                    if (_driver.DeviceCount == 0)
                    {
                        _driver.AddDevice();
                        AssertResult(Resources.AtolPrinter_Driver_AddingDevice);
                    }
                    _driver.CurrentDeviceIndex = 0;

                    switch (_settings.Connection)
                    {
                        case ConnectionType.USB:
                            // The USB port number is the number parsed from the configured port
                            // name plus 1000. The other connection types use fixed port numbers
                            // and, except Bluetooth, the configured IP address.
                            _driver.PortNumber = 1000 + SharedTools.GetPortNumber(_settings.Port);
                            _driver.BaudRate = GetBaudRateNumber(_settings.BaudRate);
                            _driver.Model = _settings.Model;
                            break;

                        case ConnectionType.Direct:
                            _driver.PortNumber = 99;
                            _driver.HostAddress = _settings.IpAddress;
                            _driver.Model = _settings.Model;
                            break;

                        case ConnectionType.TCP:
                            _driver.PortNumber = 110;
                            _driver.HostAddress = _settings.IpAddress;
                            _driver.Model = _settings.Model;
                            break;

                        case ConnectionType.Bluetooth:
                            _driver.PortNumber = 67;
                            _driver.Model = _settings.Model;
                            break;

                        default:
                            throw new PrinterException(
                                $"{Resources.Printer_Atol_8} {Resources.AtolPrinter_Driver_Unsupported_connection_type__}{_settings.Connection.ToString()}");
                    }

                    _driver.Password = _cashier.Identity;
                    _driver.OperatorPassword = _cashier.Identity;
                    // This applies the same 64-character limit as SetMode, so the operator name
                    // matches before and after a mode change.
                    _driver.OperatorName = _cashier.Name?.Length > 64 ? _cashier.Name.Substring(0, 64) : _cashier.Name;

                    // Only the first four dot-separated parts are kept, so "8.16.5.1234.9" becomes
                    // "8.16.5.1234". A missing or non-string version gives an empty string, which
                    // is rejected below.
                    var versionParts = (_driver.Version as string ?? "").Split(new[] {'.'}, StringSplitOptions.RemoveEmptyEntries);
                    var version = versionParts.Length != 0 ? string.Join(".", versionParts.Take(4)) : string.Empty;
                    Version driverVersion;
                    // A single-part version such as "8" fails Version.TryParse and is rejected
                    // like an old one.
                    if (string.IsNullOrWhiteSpace(version) || !Version.TryParse(version, out driverVersion) || driverVersion < new Version(8, 16) ||  _settings.Model == 254 && driverVersion < new Version(8, 16, 5))
                    {
                        throw new PrinterException(string.Format(Resources.Atol_Old_Driver_Version, _driver.Version, version));
                    }

                    _driver.RegisterNumber = 54;
                    _driver.GetRegister();

                    if (_driver.ResultCode == 0) // OK
                    {
                        var romVersion = _driver.ROMVersion;
                    }

                    // _ffd100 is true only when Is54FZ equals false. SetMode and
                    // AddCheckEntryAsync read it to decide whether to write cashier tags and which
                    // entry format to use.
                    _ffd100 = _driver.Is54FZ == false;
                    _driver.DeviceEnabled = true;
                    AssertResult(Resources.AtolPrinter_Driver_EnablingDevice);

                    return _driver;
                }
                catch (PrinterException)
                {
                    // PrinterExceptions pass through unchanged, and other exceptions are wrapped
                    // with their message. In both cases the partly built object is disposed first.
                    DisposePrinterObject();
                    throw;
                }
                catch (Exception x)
                {
                    DisposePrinterObject();
                    throw new PrinterException(0,
                        $"{Resources.AtolPrinter_Driver_Unable_to_create_printer_driver__}{x.Message}", x);
                }
            }
        }
    }
}
