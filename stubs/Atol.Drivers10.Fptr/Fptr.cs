/*
 * Stand-in for the ATOL driver-10 wrapper class Fptr (Atol.Drivers10.Fptr), which no registry serves.
 * Like the driver it keeps the connection settings, takes the input parameters set before each call,
 * runs the call against the register found at the address (see Kkt) and leaves output parameters
 * for getParam*: document numbers, fiscal sign, shift state and sensors come from the register's
 * state, so what the caller reads back follows from what it sent. Calls the library never makes
 * answer "not supported". NEED_ANOTHER_PRINT (checkDocumentClosed) is true when no document is
 * open, so text wants a non-fiscal document of its own.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Atol.Drivers10.Fptr
{
    public class Fptr
    {
        private const int MarkingCode = 65760, MarkReady = 65850, MarkOnlineStatus = 65886, MarkOnlineError = 65849,
            MarkOnlineText = 65887, MarkLocalStatus = 65847, MarkLocalError = 65848, SettingId = 65650, SettingValue = 65651,
            BarcodeText = 65576, BarcodeType = 65577;

        private readonly Dictionary<string, string> _pending = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _settings = new Dictionary<string, string>();
        private readonly Dictionary<int, object> _in = new Dictionary<int, object>();
        private readonly Dictionary<int, object> _out = new Dictionary<int, object>();
        private Dictionary<int, object> _p = new Dictionary<int, object>();
        private Kkt? _kkt;
        private bool _opened;
        private int _errorCode;
        private string _errorDescription = "Ошибок нет";
        private string? _mark;
        private string? _accepted;

        /// <summary>
        /// Returns a fixed version string here, while the driver reports the version of the native
        /// library it loaded.
        /// </summary>
        public string version() => "10.10.4.0";
        public int errorCode() => _errorCode;
        public string errorDescription() => _errorDescription;
        public void resetError() => Ok();
        /// <summary>
        /// Only closes the connection here. The driver's destroy also frees its native handle,
        /// after which the object must not be used.
        /// </summary>
        public void destroy() => close();
        public bool isOpened() => _opened && _kkt != null && _kkt.Connected;
        /// <summary>
        /// Writes nothing and always returns 0, while the driver writes the message to its log.
        /// </summary>
        public int logWrite(string tag, int level, string message) => 0;
        /// <summary>
        /// Always fails with code 3 here, while the driver opens its settings dialog.
        /// </summary>
        public int showProperties(int parentType, IntPtr parent) => NotSupported();

        public void setSingleSetting(string key, string setting) => _pending[key] = setting;
        public string getSingleSetting(string key) => _settings.TryGetValue(key, out var v) ? v : "";
        public string getSettings() => "{" + string.Join(",", _settings.Select(s => $"\"{s.Key}\":\"{s.Value}\"")) + "}";
        /// <summary>
        /// Always refused here, while the driver accepts the whole set of settings as one JSON
        /// string. Only setSingleSetting followed by applySingleSettings configures this stub.
        /// </summary>
        public int setSettings(string settings) => NotSupported();

        public int applySingleSettings()
        {
            foreach (var s in _pending)
                _settings[s.Key] = s.Value;
            _pending.Clear();
            return Ok();
        }

        /// <summary>
        /// Understands only the COM port (ComFile) and TCP/IP (IPAddress plus an optional IPPort).
        /// The address is looked up among registers in the same process through Kkt.At, and no
        /// device is contacted. Any other Port value, such as USB, which the driver supports, fails
        /// here with code 2.
        /// </summary>
        public int open()
        {
            var port = getSingleSetting("Port");
            var address = port == Constants.LIBFPTR_PORT_COM.ToString() ? getSingleSetting("ComFile")
                : port == Constants.LIBFPTR_PORT_TCPIP.ToString() ? getSingleSetting("IPAddress") + (getSingleSetting("IPPort") is { Length: > 0 } p ? ":" + p : "")
                : null;
            _kkt = address == null ? null : Kkt.At(address);
            _opened = _kkt != null && _kkt.Connected;
            return _opened ? Ok() : Error(2, "Нет связи");
        }

        public int close()
        {
            _opened = false;
            return Ok();
        }

        public int resetParams()
        {
            _in.Clear();
            return Ok();
        }

        public void setParam(int paramId, bool value) => _in[paramId] = value;
        public void setParam(int paramId, double value) => _in[paramId] = value;
        public void setParam(int paramId, byte[] value) => _in[paramId] = value;
        public void setParam(int paramId, DateTime value) => _in[paramId] = value;
        public void setParam(int paramId, string value) => _in[paramId] = value;
        public void setParam(int paramId, uint value) => _in[paramId] = value;
        /// <summary>
        /// Non-printable and user parameters go into the same input table as ordinary ones here, so
        /// the register cannot tell them apart. The driver handles them differently.
        /// </summary>
        public void setNonPrintableParam(int paramId, bool value) => _in[paramId] = value;
        public void setNonPrintableParam(int paramId, double value) => _in[paramId] = value;
        public void setNonPrintableParam(int paramId, byte[] value) => _in[paramId] = value;
        public void setNonPrintableParam(int paramId, DateTime value) => _in[paramId] = value;
        public void setNonPrintableParam(int paramId, string value) => _in[paramId] = value;
        public void setNonPrintableParam(int paramId, uint value) => _in[paramId] = value;
        public void setUserParam(int paramId, bool value) => _in[paramId] = value;
        public void setUserParam(int paramId, double value) => _in[paramId] = value;
        public void setUserParam(int paramId, byte[] value) => _in[paramId] = value;
        public void setUserParam(int paramId, DateTime value) => _in[paramId] = value;
        public void setUserParam(int paramId, string value) => _in[paramId] = value;
        public void setUserParam(int paramId, uint value) => _in[paramId] = value;

        public bool getParamBool(int paramId) => _out.TryGetValue(paramId, out var v) && Convert.ToBoolean(v);
        public byte[] getParamByteArray(int paramId) => _out.TryGetValue(paramId, out var v) ? (byte[])v : new byte[0];
        public DateTime getParamDateTime(int paramId) => _out.TryGetValue(paramId, out var v) ? (DateTime)v : default;
        public double getParamDouble(int paramId) => _out.TryGetValue(paramId, out var v) ? Convert.ToDouble(v) : 0;
        public uint getParamInt(int paramId) => _out.TryGetValue(paramId, out var v) ? Convert.ToUInt32(v) : 0;
        public string getParamString(int paramId) => _out.TryGetValue(paramId, out var v) ? Convert.ToString(v) : "";

        /// <summary>
        /// Does nothing here beyond checking the connection. The driver opens the exchange channel
        /// to the fiscal data operator.
        /// </summary>
        public int enableOfdChannel() => Run(k => Ok());

        public int operatorLogin() => Run(k =>
        {
            k.Cashier = Str(Constants.LIBFPTR_PARAM_CASHIER_NAME);
            return Ok();
        });

        public int checkDocumentClosed() => Run(k =>
        {
            _out[Constants.LIBFPTR_PARAM_DOCUMENT_CLOSED] = k.Open == null;
            _out[Constants.LIBFPTR_PARAM_NEED_ANOTHER_PRINT] = k.Open == null;
            return Ok();
        });

        public int cancelReceipt() => Run(k =>
        {
            if (k.Open == null)
                return Error(81, "Документ не открыт");
            k.Open = null;
            return Ok();
        });

        public int openShift() => Run(k => k.ShiftOpened ? Error(68, "Смена открыта - операция невозможна") : OpenShift(k));

        private int OpenShift(Kkt k)
        {
            if (k.Open != null)
                return Error(80, "Документ открыт - операция невозможна");
            k.ShiftNumber++;
            k.ShiftOpened = true;
            k.ShiftOpenedAt = DateTime.Now;
            k.ReceiptNumber = 0;
            k.Register("Отчёт об открытии смены");
            return Print(k, "ОТЧЁТ ОБ ОТКРЫТИИ СМЕНЫ", $"Смена: {k.ShiftNumber}", Kkt.CutMark);
        }

        public int report() => Run(k =>
        {
            if (k.Open != null)
                return Error(80, "Документ открыт - операция невозможна");
            var type = Int(Constants.LIBFPTR_PARAM_REPORT_TYPE);
            if (type == Constants.LIBFPTR_RT_X)
                return Print(k, "X-ОТЧЁТ", $"Смена: {k.ShiftNumber}", $"Наличность: {k.Cash:0.00}", Kkt.CutMark);
            if (type != Constants.LIBFPTR_RT_CLOSE_SHIFT)
                return NotSupported();
            if (!k.ShiftOpened)
                return Error(69, "Смена закрыта - операция невозможна");
            k.Register("Отчёт о закрытии смены");
            k.ShiftOpened = false;
            return Print(k, "ОТЧЁТ О ЗАКРЫТИИ СМЕНЫ", $"Смена: {k.ShiftNumber}", $"Чеков за смену: {k.ReceiptNumber}", Kkt.CutMark);
        });

        public int cashIncome() => Run(k => Cash(k, Dec(Constants.LIBFPTR_PARAM_SUM), "ВНЕСЕНИЕ"));

        public int cashOutcome() => Run(k => Cash(k, -Dec(Constants.LIBFPTR_PARAM_SUM), "ВЫПЛАТА"));

        private int Cash(Kkt k, decimal sum, string title)
        {
            if (sum == 0)
                return Error(20, "Неверная сумма");
            if (k.Cash + sum < 0)
                return Error(45, "Не хватает наличности в кассе");
            if (!k.ShiftOpened && OpenShift(k) != 0)
                return -1;
            k.Cash += sum;
            return Print(k, title, $"Сумма: {Math.Abs(sum):0.00}", Kkt.CutMark);
        }

        public int openReceipt() => Run(k =>
        {
            if (k.Open != null)
                return Error(80, "Документ открыт - операция невозможна");
            if (k.ShiftExpired)
                return Error(70, "Смена превысила 24 часа");
            var type = Int(Constants.LIBFPTR_PARAM_RECEIPT_TYPE);
            if (type != Constants.LIBFPTR_RT_SELL && type != Constants.LIBFPTR_RT_SELL_RETURN)
                return NotSupported();
            var doc = new KktDocument { Fiscal = true, ReceiptType = type, Electronically = Flag(Constants.LIBFPTR_PARAM_RECEIPT_ELECTRONICALLY) };
            foreach (var tag in _p.Where(p => p.Key < 65536))
                doc.Tags[tag.Key] = tag.Value;
            if (doc.Electronically && !doc.Tags.ContainsKey(1008))
                return Error(21, "Не указан телефон или e-mail покупателя");
            if (!k.ShiftOpened && OpenShift(k) != 0)
                return -1;
            k.Open = doc;
            return Ok();
        });

        public int registration() => Run(k =>
        {
            if (k.Open == null || !k.Open.Fiscal)
                return Error(81, "Чек не открыт");
            var item = new KktItem
            {
                Name = Str(Constants.LIBFPTR_PARAM_COMMODITY_NAME),
                Price = Dec(Constants.LIBFPTR_PARAM_PRICE),
                Quantity = Dec(Constants.LIBFPTR_PARAM_QUANTITY),
                TaxType = Int(Constants.LIBFPTR_PARAM_TAX_TYPE),
                Department = Int(Constants.LIBFPTR_PARAM_DEPARTMENT),
                Mark = _p.ContainsKey(MarkingCode) ? Str(MarkingCode) : null,
            };
            item.Sum = _p.ContainsKey(Constants.LIBFPTR_PARAM_POSITION_SUM) ? Dec(Constants.LIBFPTR_PARAM_POSITION_SUM) : Math.Round(item.Price * item.Quantity, 2);
            if (string.IsNullOrEmpty(item.Name) || item.Quantity <= 0 || item.Sum < 0 || !new[] { 2, 4, 5, 6, 7, 8 }.Contains(item.TaxType))
                return Error(20, "Неверные параметры позиции");
            if (item.Mark != null && item.Mark != _accepted)
                return Error(401, "Код маркировки не проверен");
            _accepted = null;
            foreach (var tag in _p.Where(p => p.Key < 65536))
                item.Tags[tag.Key] = tag.Value;
            k.Open.Items.Add(item);
            return Ok();
        });

        public int payment() => Run(k =>
        {
            if (k.Open == null || !k.Open.Fiscal)
                return Error(81, "Чек не открыт");
            var sum = Dec(Constants.LIBFPTR_PARAM_PAYMENT_SUM);
            if (sum <= 0)
                return Error(20, "Неверная сумма оплаты");
            k.Open.Payments.Add((Int(Constants.LIBFPTR_PARAM_PAYMENT_TYPE), sum));
            return Ok();
        });

        public int closeReceipt() => Run(k =>
        {
            var doc = k.Open;
            if (doc == null || !doc.Fiscal)
                return Error(81, "Чек не открыт");
            var paid = doc.Payments.Sum(p => p.Sum);
            var cash = doc.Payments.Where(p => p.Type == Constants.LIBFPTR_PT_CASH).Sum(p => p.Sum);
            if (paid < doc.Total)
                return Error(46, "Сумма оплаты меньше итога чека");
            if (paid - cash > doc.Total)
                return Error(47, "Сумма безналичных оплат больше итога чека");
            var change = paid - doc.Total;
            var cashFlow = doc.ReceiptType == Constants.LIBFPTR_RT_SELL ? cash - change : change - cash;
            if (k.Cash + cashFlow < 0)
                return Error(45, "Не хватает наличности в кассе");
            k.Cash += cashFlow;
            k.ReceiptNumber++;
            k.Register("Кассовый чек", doc);
            k.Open = null;
            if (doc.Electronically)
                return Ok();
            var lines = new List<string> { doc.ReceiptType == Constants.LIBFPTR_RT_SELL ? "КАССОВЫЙ ЧЕК ПРИХОД" : "КАССОВЫЙ ЧЕК ВОЗВРАТ ПРИХОДА" };
            lines.AddRange(doc.Text);
            lines.AddRange(doc.Items.Select(i => $"{i.Name} {i.Quantity} x {i.Price:0.00} = {i.Sum:0.00}"));
            lines.Add($"ИТОГ {doc.Total:0.00}");
            lines.Add($"ФД {doc.Number} ФП {doc.FiscalSign}");
            lines.Add(Kkt.CutMark);
            return Print(k, lines.ToArray());
        });

        public int beginNonfiscalDocument() => Run(k =>
        {
            if (k.Open != null)
                return Error(80, "Документ открыт - операция невозможна");
            k.Open = new KktDocument { Kind = "Нефискальный документ" };
            return Ok();
        });

        public int endNonfiscalDocument() => Run(k =>
        {
            if (k.Open == null || k.Open.Fiscal)
                return Error(81, "Нефискальный документ не открыт");
            k.Open = null;
            return Print(k, Kkt.CutMark);
        });

        public int printText() => Run(k =>
        {
            var text = Str(Constants.LIBFPTR_PARAM_TEXT);
            if (k.Open != null)
                k.Open.Text.Add(text);
            return k.Open?.Fiscal == true ? Ok() : Print(k, text);
        });

        /// <summary>
        /// Adds a text line to the register's paper instead of printing a barcode image. Only the
        /// barcode text and type parameters are read, and any other barcode parameters the driver
        /// honours, such as scale, are ignored.
        /// </summary>
        public int printBarcode() => Run(k => Print(k, (Int(BarcodeType) == 11 ? "[QR] " : "[ШК] ") + Str(BarcodeText)));

        public int lineFeed() => Run(k => Print(k, ""));

        public int cut() => Run(k => Print(k, Kkt.CutMark));

        public int queryData() => Run(k =>
        {
            if (Int(Constants.LIBFPTR_PARAM_DATA_TYPE) != Constants.LIBFPTR_DT_STATUS)
                return NotSupported();
            _out[Constants.LIBFPTR_PARAM_RECEIPT_PAPER_PRESENT] = k.PaperPresent;
            _out[Constants.LIBFPTR_PARAM_PRINTER_ERROR] = k.PrinterError;
            // Always false here, while the driver reports the device's printhead sensor.
            _out[Constants.LIBFPTR_PARAM_PRINTHEAD_ERROR] = false;
            _out[Constants.LIBFPTR_PARAM_CUTTER_ERROR] = k.CutterError;
            _out[Constants.LIBFPTR_PARAM_IMAGE_LOADING_ERROR] = k.Overheat;
            _out[Constants.LIBFPTR_PARAM_COVER_OPENED] = k.CoverOpened;
            _out[Constants.LIBFPTR_PARAM_SHIFT_STATE] = k.ShiftExpired ? Constants.LIBFPTR_SS_EXPIRED : k.ShiftOpened ? 1 : 0;
            _out[Constants.LIBFPTR_PARAM_SHIFT_NUMBER] = k.ShiftNumber;
            _out[Constants.LIBFPTR_PARAM_RECEIPT_NUMBER] = k.ReceiptNumber;
            _out[Constants.LIBFPTR_PARAM_DOCUMENT_NUMBER] = k.DocumentNumber;
            _out[Constants.LIBFPTR_PARAM_SERIAL_NUMBER] = k.SerialNumber;
            // Gives the host's current time, not the register's clock that the driver reads.
            _out[Constants.LIBFPTR_PARAM_DATE_TIME] = DateTime.Now;
            return Ok();
        });

        /// <summary>
        /// Answers only five data types, and any other type fails as unsupported. For the exchange
        /// status, the count of documents awaiting the operator is always 0 here, while the driver
        /// reads it from the fiscal storage.
        /// </summary>
        public int fnQueryData() => Run(k =>
        {
            var type = Int(Constants.LIBFPTR_PARAM_FN_DATA_TYPE);
            if (type == Constants.LIBFPTR_FNDT_FFD_VERSIONS)
                _out[Constants.LIBFPTR_PARAM_FFD_VERSION] = k.FfdVersion;
            else if (type == Constants.LIBFPTR_FNDT_LAST_DOCUMENT)
            {
                var last = k.Documents.LastOrDefault();
                _out[Constants.LIBFPTR_PARAM_DOCUMENT_NUMBER] = k.DocumentNumber;
                _out[Constants.LIBFPTR_PARAM_FISCAL_SIGN] = last?.FiscalSign ?? "";
                _out[Constants.LIBFPTR_PARAM_DATE_TIME] = last?.DateTime ?? default;
            }
            else if (type == Constants.LIBFPTR_FNDT_FN_INFO)
                _out[Constants.LIBFPTR_PARAM_SERIAL_NUMBER] = k.FnNumber;
            else if (type == Constants.LIBFPTR_FNDT_REG_INFO)
            {
                _out[1018] = k.Inn;
                _out[Constants.LIBFPTR_PARAM_REGISTRATION_NUMBER] = k.RegistrationNumber;
            }
            else if (type == Constants.LIBFPTR_FNDT_OFD_EXCHANGE_STATUS)
                _out[Constants.LIBFPTR_PARAM_DOCUMENTS_COUNT] = 0;
            else
                return NotSupported();
            return Ok();
        });

        public int readDeviceSetting() => Run(k =>
        {
            _out[SettingValue] = k.Settings.TryGetValue(Int(SettingId), out var value) ? value : 0u;
            return Ok();
        });

        /// <summary>Packs the tags set into TLV (tag and length as 2 bytes each, little-endian).</summary>
        public int utilFormTlv()
        {
            _p = new Dictionary<int, object>(_in);
            _in.Clear();
            var tlv = new List<byte>();
            foreach (var tag in _p.Where(p => p.Key < 65536))
            {
                var value = tag.Value as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(tag.Value));
                tlv.AddRange(BitConverter.GetBytes((ushort)tag.Key));
                tlv.AddRange(BitConverter.GetBytes((ushort)value.Length));
                tlv.AddRange(value);
            }
            _out[Constants.LIBFPTR_PARAM_TAG_VALUE] = tlv.ToArray();
            return Ok();
        }

        public int cancelMarkingCodeValidation() => Run(k =>
        {
            _mark = null;
            return Ok();
        });

        public int declineMarkingCode() => Run(k =>
        {
            _mark = null;
            return Ok();
        });

        public int beginMarkingCodeValidation() => Run(k =>
        {
            var code = Str(MarkingCode);
            if (string.IsNullOrEmpty(code))
                return Error(20, "Не указан код маркировки");
            _mark = code;
            k.MarksValidated.Add(code);
            return Ok();
        });

        /// <summary>
        /// A GS1 code (01 GTIN, 21 serial) with its crypto tail (91, 92) passes both the FN and the
        /// marking server; any other is refused by both.
        /// </summary>
        public int getMarkingCodeValidationStatus() => Run(k =>
        {
            if (_mark == null)
                return Error(402, "Проверка кода маркировки не начата");
            var valid = Regex.IsMatch(_mark, @"^01\d{14}21[^\u001d]+\u001d91[^\u001d]+\u001d92.+$");
            _out[MarkReady] = true;
            _out[MarkLocalStatus] = valid ? 1 : 0;
            _out[MarkLocalError] = valid ? 0 : 3;
            _out[MarkOnlineStatus] = valid ? 15 : 1;
            _out[MarkOnlineError] = valid ? 0 : 2;
            _out[MarkOnlineText] = valid ? "" : "Код маркировки не найден";
            return Ok();
        });

        public int acceptMarkingCode() => Run(k =>
        {
            if (_mark == null || !getParamBool(MarkReady))
                return Error(402, "Проверка кода маркировки не завершена");
            _accepted = _mark;
            _mark = null;
            return Ok();
        });

        private int Run(Func<Kkt, int> call)
        {
            _p = new Dictionary<int, object>(_in);
            _in.Clear();
            var kkt = _kkt;
            if (!_opened || kkt == null || !kkt.Connected)
                return Error(2, "Нет связи");
            lock (kkt)
                return call(kkt);
        }

        private int Print(Kkt k, params string[] lines)
        {
            if (!k.PaperPresent)
                return Error(44, "Нет бумаги");
            if (k.CoverOpened)
                return Error(43, "Открыта крышка");
            k.Paper.AddRange(lines);
            return Ok();
        }

        private string Str(int id) => _p.TryGetValue(id, out var v) ? Convert.ToString(v) : "";
        private int Int(int id) => _p.TryGetValue(id, out var v) ? Convert.ToInt32(v) : 0;
        private decimal Dec(int id) => _p.TryGetValue(id, out var v) ? Convert.ToDecimal(v) : 0m;
        private bool Flag(int id) => _p.TryGetValue(id, out var v) && Convert.ToBoolean(v);

        private int Ok()
        {
            _errorCode = 0;
            _errorDescription = "Ошибок нет";
            return 0;
        }

        private int Error(int code, string description)
        {
            _errorCode = code;
            _errorDescription = description;
            return -1;
        }

        private int NotSupported() => Error(3, "Не поддерживается");

        // Calls the library forwards but no job makes.
        public int activateLicenses() => NotSupported();
        public int beep() => NotSupported();
        public int beginReadRecords() => NotSupported();
        public int bluetoothRemovePairedDevices() => NotSupported();
        public int cacheUniversalCounters() => NotSupported();
        public int callScript() => NotSupported();
        public int checkMarkingCodeValidationsReady() => NotSupported();
        public int clearPictures() => NotSupported();
        public int clearUniversalCountersCache() => NotSupported();
        public int commitSettings() => NotSupported();
        public int continuePrint() => NotSupported();
        public int devicePoweroff() => NotSupported();
        public int deviceReboot() => NotSupported();
        public int disableOfdChannel() => NotSupported();
        public int downloadPicture() => NotSupported();
        public int downloadPixelBuffer() => NotSupported();
        public int endReadRecords() => NotSupported();
        public int enterKeys() => NotSupported();
        public int enterSerialNumber() => NotSupported();
        public int execDriverScript() => NotSupported();
        public int execDriverScriptById() => NotSupported();
        public int externalDevicePowerOff() => NotSupported();
        public int externalDevicePowerOn() => NotSupported();
        public int externalDeviceReadData() => NotSupported();
        public int externalDeviceWriteData() => NotSupported();
        public int flashFirmware() => NotSupported();
        public int fnOperation() => NotSupported();
        public int fnWriteAttributes() => NotSupported();
        public int getSerialNumberRequest() => NotSupported();
        public int initDevice() => NotSupported();
        public int initMgm() => NotSupported();
        public int initSettings() => NotSupported();
        public int openDrawer() => NotSupported();
        public int parseMarkingCode() => NotSupported();
        public int printCliche() => NotSupported();
        public int printPicture() => NotSupported();
        public int printPictureByNumber() => NotSupported();
        public int printPixelBuffer() => NotSupported();
        public int processJson() => NotSupported();
        public int queryUniversalCountersState() => NotSupported();
        public int readDeviceSettingRaw() => NotSupported();
        public int readModelFlags() => NotSupported();
        public int readNextRecord() => NotSupported();
        public int readUniversalCounterQuantity() => NotSupported();
        public int readUniversalCounterSum() => NotSupported();
        public int readUniversalCountersSettings() => NotSupported();
        public int receiptTax() => NotSupported();
        public int receiptTotal() => NotSupported();
        public int removeLicenses() => NotSupported();
        public int resetSettings() => NotSupported();
        public int resetSummary() => NotSupported();
        public int resetUniversalCounters() => NotSupported();
        public int runCommand() => NotSupported();
        public int setFooterLines() => NotSupported();
        public int setHeaderLines() => NotSupported();
        public int softLockInit() => NotSupported();
        public int softLockQuerySessionCode() => NotSupported();
        public int softLockValidate() => NotSupported();
        public int uploadDriverScript() => NotSupported();
        public int uploadPictureCliche() => NotSupported();
        public int uploadPictureFromFile() => NotSupported();
        public int uploadPictureMemory() => NotSupported();
        public int uploadPixelBuffer() => NotSupported();
        public int uploadPixelBufferCliche() => NotSupported();
        public int uploadPixelBufferMemory() => NotSupported();
        public int userMemoryOperation() => NotSupported();
        public int utilCalcTax() => NotSupported();
        public int utilContainerVersions() => NotSupported();
        public int utilConvertTagValue() => NotSupported();
        public int utilFormNomenclature() => NotSupported();
        public int utilMapping() => NotSupported();
        public int utilTagInfo() => NotSupported();
        public int validateJson() => NotSupported();
        public int validateKeys() => NotSupported();
        public int writeDateTime() => NotSupported();
        public int writeDeviceSetting() => NotSupported();
        public int writeDeviceSettingRaw() => NotSupported();
        public int writeLicense() => NotSupported();
        public int writeUniversalCountersSettings() => NotSupported();
    }
}
