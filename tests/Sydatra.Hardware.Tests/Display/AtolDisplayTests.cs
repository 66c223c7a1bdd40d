/*
 * Tests AtolDisplay by putting an AtolDisplayDriver into its private _driver field, so
 * PrintMessage talks to that driver object. The driver keeps properties by name, the displayed
 * Lines, and per-method handlers set with On. The tests use these to read results and to force a
 * call to fail.
 */
using System.Reflection;
using Sydatra.Hardware.Display;
using Sydatra.Hardware.Stubs;
using Xunit;

namespace Sydatra.Hardware.Tests.Display
{
    public class AtolDisplayTests
    {
        private sealed class Settings : IDisplaySettings
        {
            public int PortNumber => 3;
            public int BaudRate => 9600;
            public int CharacterSet => 255;
        }

        private static AtolDisplay Create(AtolDisplayDriver driver)
        {
            var display = new AtolDisplay(new Settings());
            // Swapped in by reflection after construction; renaming _driver in AtolDisplay breaks
            // these tests.
            typeof(AtolDisplay).GetField("_driver", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(display, driver);
            return display;
        }

        [Fact]
        public void PrintMessageShowsTwoLinesAndDisablesDevice()
        {
            var driver = new AtolDisplayDriver();
            driver["Columns"] = 20;
            // This old line must be gone afterwards, so the display clears before writing its two
            // lines.
            driver.Lines.Add("old");
            var display = Create(driver);

            display.PrintMessage("Добро пожаловать", "Итого: 150.00");

            Assert.Equal(new[] { "Добро пожаловать", "Итого: 150.00" }, driver.Lines);
            Assert.Equal(false, driver["DeviceEnabled"]);
        }

        [Fact]
        public void DriverErrorThrowsDisplayExceptionWithCode()
        {
            var driver = new AtolDisplayDriver();
            // ClearText fails with code -1 and a description, which PrintMessage must raise as a
            // DisplayException carrying both.
            driver.On("ClearText", (d, a) => { d["ResultCode"] = -1; d["ResultDescription"] = "Нет связи"; return -1; });
            driver.On("DisplayText", (d, a) => 0);
            var display = Create(driver);

            var e = Assert.Throws<DisplayException>(() => display.PrintMessage("a", "b"));

            Assert.Equal(-1, e.ErrorCode);
            Assert.Equal("Нет связи", e.Message);
            // The device is disabled even when the call fails.
            Assert.Equal(false, driver["DeviceEnabled"]);
        }
    }
}
