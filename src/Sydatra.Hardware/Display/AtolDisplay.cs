/*
 * Shows two text rows on a display through a late-bound COM driver. The Driver property creates
 * the driver on first use, configures it from the settings and caches it. If setup fails, the
 * cache is cleared and the error is wrapped in DisplayException. PrintMessage enables the device,
 * writes the text, checks the driver's result code and disables the device in finally.
 */
using System;

namespace Sydatra.Hardware.Display
{
    public class AtolDisplay : HardwareBase, IDisplay
    {
        private readonly IDisplaySettings _settings;

        /// <summary>
        /// Null until setup succeeds, so the next Driver access after a failure repeats setup.
        /// </summary>
        private dynamic _driver;

        private dynamic Driver
        {
            get
            {
                if (_driver != null)
                {
                    return _driver;
                }

                try
                {
                    // Создаем драйвер
                    var type = Type.GetTypeFromProgID("Addin.Line45");
                    _driver = Activator.CreateInstance(type);

                    // Подключаем дисплей
                    if (_driver.DeviceCount == 0)
                    {
                        _driver.AddDevice();
                    }

                    _driver.PortNumber = _settings.PortNumber;
                    _driver.BaudRate = _settings.BaudRate;
                    _driver.CharacterSet = _settings.CharacterSet;
                    _driver.Model = 1;
                    _driver.CreateWindow(0, 0, 2, 20, 2, 20);

                    return _driver;
                }
                catch (Exception e)
                {
                    // Dropping the partly configured instance keeps it from being returned later.
                    _driver = null;
                    throw new DisplayException(e.Message, e);
                }
            }
        }

        public AtolDisplay(IDisplaySettings settings)
        {
            _settings = settings;
        }

        public void PrintMessage(string row1, string row2)
        {
            try
            {
                Driver.DeviceEnabled = true;
                Driver.ClearText();
                // Rows are joined with CRLF, e.g. "Total" and "10.00" become "Total\r\n10.00".
                Driver.DisplayText(row1 + "\r\n" + row2, 0);

                // A nonzero ResultCode after writing raises DisplayException with the driver's
                // code and description.
                if (Driver.ResultCode != 0)
                {
                    throw new DisplayException(Driver.ResultCode, Driver.ResultDescription);
                }
            }
            finally
            {
                // Runs after success and after an exception alike.
                Driver.DeviceEnabled = false;
            }
        }
    }
}
