/*
 * Stand-in for the ATOL customer display's COM driver (ProgID Addin.Line45), which Mono cannot
 * activate. A test puts it into AtolDisplay's `_driver` field. It keeps the window the code creates
 * and the text shown in it, line by line, and refuses to show text while the device is disabled.
 */
namespace Sydatra.Hardware.Stubs
{
    public class AtolDisplayDriver : RecordingComDriver
    {
        /// <summary>The lines on the display now.</summary>
        public List<string> Lines { get; } = new List<string>();

        public AtolDisplayDriver()
        {
            Properties["DeviceCount"] = 0;
            On("AddDevice", (d, a) => d["DeviceCount"] = (int)d["DeviceCount"]! + 1);
            On("ClearText", (d, a) => { Lines.Clear(); return 0; });
            On("DisplayText", (d, a) =>
            {
                if (!Equals(d["DeviceEnabled"], true))
                    return Fail(-3, "Устройство не включено");
                var columns = d["Columns"] as int? ?? 20;
                foreach (var line in ((string)a[0]!).Split(new[] { "\r\n" }, StringSplitOptions.None))
                    Lines.Add(line.Length > columns ? line.Substring(0, columns) : line);
                return Fail(0, "Ошибок нет");
            });
            // CreateWindow(номер, левый край, строк, столбцов, строк, столбцов)
            On("CreateWindow", (d, a) => d["Columns"] = Convert.ToInt32(a[3]));
        }

        private int Fail(int code, string text)
        {
            this["ResultCode"] = code;
            this["ResultDescription"] = text;
            return code;
        }
    }
}
