/*
 * Wraps one Atol driver object behind IFptr and forwards each call to the driver method of the
 * same name, returning the driver's result unchanged without catching or translating anything. The
 * driver object is created with the wrapper and owned by it for its whole life: Dispose closes and
 * then destroys it, and no flag stops later calls. Only three members add behaviour. Dispose
 * combines close and destroy. Cut first sets driver parameter 65552 to 1.
 * CancelMarkingCodeValidation skips the driver call for driver versions below 10.10. Cut shows the
 * calling pattern the rest relies on: set parameters on the shared driver object, then invoke the
 * operation.
 */
using System;

namespace Sydatra.Hardware.Printers
{
  public class Fptr : IFptr, IDisposable
  {
    /// <summary>
    /// Created with the wrapper and never replaced, so every call on one Fptr reaches the same
    /// driver instance and whatever state it keeps.
    /// </summary>
    private readonly Atol.Drivers10.Fptr.Fptr _fptr = new Atol.Drivers10.Fptr.Fptr();
    /// <summary>
    /// Close runs before destroy, so the connection is shut while the driver object still exists.
    /// SuppressFinalize is applied to the wrapped driver object, not to this wrapper.
    /// </summary>
    public void Dispose()
    {
      _fptr.close();
      _fptr.destroy();
      GC.SuppressFinalize(_fptr);
    }

    /// <summary>
    /// Like most members below, this is a one-line forward: the driver's int result is returned as
    /// is, and callers must inspect it because nothing is checked here.
    /// </summary>
    public int AcceptMarkingCode()
    {
      return _fptr.acceptMarkingCode();
    }

    public int ActivateLicenses()
    {
      return _fptr.activateLicenses();
    }

    public int ApplySingleSettings()
    {
      return _fptr.applySingleSettings();
    }

    public int Beep()
    {
      return _fptr.beep();
    }

    public int BeginMarkingCodeValidation()
    {
      return _fptr.beginMarkingCodeValidation();
    }

    public int BeginNonfiscalDocument()
    {
      return _fptr.beginNonfiscalDocument();
    }

    public int BeginReadRecords()
    {
      return _fptr.beginReadRecords();
    }

    public int BluetoothRemovePairedDevices()
    {
      return _fptr.bluetoothRemovePairedDevices();
    }

    public int CacheUniversalCounters()
    {
      return _fptr.cacheUniversalCounters();
    }

    public int CallScript()
    {
      return _fptr.callScript();
    }

    /// <summary>
    /// The only forward guarded by the driver's version. Older drivers are never asked to cancel,
    /// and the method reports 0 for them.
    /// </summary>
    public int CancelMarkingCodeValidation()
    {
      // The TryParse result is ignored. An unparsable string leaves version null, and a null
      // Version does not compare as at least 10.10, so 0 is returned without a driver call.
      System.Version.TryParse(Version(), out var version);
      if (version >= new System.Version(10, 10, 0, 0))
        return _fptr.cancelMarkingCodeValidation();
      return 0;
    }

    public int CancelReceipt()
    {
      return _fptr.cancelReceipt();
    }

    public int CashIncome()
    {
      return _fptr.cashIncome();
    }

    public int CashOutcome()
    {
      return _fptr.cashOutcome();
    }

    public int CheckDocumentClosed()
    {
      return _fptr.checkDocumentClosed();
    }

    public int CheckMarkingCodeValidationsReady()
    {
      return _fptr.checkMarkingCodeValidationsReady();
    }

    public int ClearPictures()
    {
      return _fptr.clearPictures();
    }

    public int ClearUniversalCountersCache()
    {
      return _fptr.clearUniversalCountersCache();
    }

    /// <summary>
    /// Calls only the driver's close; the driver object itself lives on until Destroy or Dispose.
    /// </summary>
    public int Close()
    {
      return _fptr.close();
    }

    public int CloseReceipt()
    {
      return _fptr.closeReceipt();
    }

    public int CommitSettings()
    {
      return _fptr.commitSettings();
    }

    public int ContinuePrint()
    {
      return _fptr.continuePrint();
    }

    public int Cut()
    {
      // Every cut through this wrapper sets parameter 65552 to 1 just before cut, overriding any
      // value a caller set for it earlier. The U suffix selects the uint overload of SetParam.
      SetParam(65552, 1U);
      return _fptr.cut();
    }

    public int DeclineMarkingCode()
    {
      return _fptr.declineMarkingCode();
    }

    /// <summary>
    /// Destroys the driver without closing it first, unlike Dispose, which closes before
    /// destroying.
    /// </summary>
    public void Destroy()
    {
      _fptr.destroy();
    }

    public int DevicePoweroff()
    {
      return _fptr.devicePoweroff();
    }

    public int DeviceReboot()
    {
      return _fptr.deviceReboot();
    }

    public int DisableOfdChannel()
    {
      return _fptr.disableOfdChannel();
    }

    public int DownloadPicture()
    {
      return _fptr.downloadPicture();
    }

    public int DownloadPixelBuffer()
    {
      return _fptr.downloadPixelBuffer();
    }

    public int EnableOfdChannel()
    {
      return _fptr.enableOfdChannel();
    }

    public int EndNonfiscalDocument()
    {
      return _fptr.endNonfiscalDocument();
    }

    public int EndReadRecords()
    {
      return _fptr.endReadRecords();
    }

    public int EnterKeys()
    {
      return _fptr.enterKeys();
    }

    public int EnterSerialNumber()
    {
      return _fptr.enterSerialNumber();
    }

    /// <summary>
    /// ErrorCode and ErrorDescription read from the same shared driver object as every other
    /// member, so they reflect that object's current state.
    /// </summary>
    public int ErrorCode()
    {
      return _fptr.errorCode();
    }

    public string ErrorDescription()
    {
      return _fptr.errorDescription();
    }

    public int ExecDriverScript()
    {
      return _fptr.execDriverScript();
    }

    public int ExecDriverScriptById()
    {
      return _fptr.execDriverScriptById();
    }

    public int ExternalDevicePowerOff()
    {
      return _fptr.externalDevicePowerOff();
    }

    public int ExternalDevicePowerOn()
    {
      return _fptr.externalDevicePowerOn();
    }

    public int ExternalDeviceReadData()
    {
      return _fptr.externalDeviceReadData();
    }

    public int ExternalDeviceWriteData()
    {
      return _fptr.externalDeviceWriteData();
    }

    public int FlashFirmware()
    {
      return _fptr.flashFirmware();
    }

    public int FnOperation()
    {
      return _fptr.fnOperation();
    }

    public int FnQueryData()
    {
      return _fptr.fnQueryData();
    }

    public int FnWriteAttributes()
    {
      return _fptr.fnWriteAttributes();
    }

    public int GetMarkingCodeValidationStatus()
    {
      return _fptr.getMarkingCodeValidationStatus();
    }

    /// <summary>
    /// The GetParam family reads values back from the shared driver by numeric id, which is passed
    /// through unchecked. GetParamInt returns the driver's uint despite its name.
    /// </summary>
    public bool GetParamBool(int paramID)
    {
      return _fptr.getParamBool(paramID);
    }

    public byte[] GetParamByteArray(int paramID)
    {
      return _fptr.getParamByteArray(paramID);
    }

    public DateTime GetParamDateTime(int paramID)
    {
      return _fptr.getParamDateTime(paramID);
    }

    public double GetParamDouble(int paramID)
    {
      return _fptr.getParamDouble(paramID);
    }

    public uint GetParamInt(int paramID)
    {
      return _fptr.getParamInt(paramID);
    }

    public string GetParamString(int paramID)
    {
      return _fptr.getParamString(paramID);
    }

    public int GetSerialNumberRequest()
    {
      return _fptr.getSerialNumberRequest();
    }

    /// <summary>
    /// GetSettings returns all settings as one string, while GetSingleSetting reads a single entry
    /// by key. Both pass the driver's value through unchanged.
    /// </summary>
    public string GetSettings()
    {
      return _fptr.getSettings();
    }

    public string GetSingleSetting(string key)
    {
      return _fptr.getSingleSetting(key);
    }

    public int InitDevice()
    {
      return _fptr.initDevice();
    }

    public int InitMgm()
    {
      return _fptr.initMgm();
    }

    public int InitSettings()
    {
      return _fptr.initSettings();
    }

    /// <summary>
    /// Returns the driver's bool directly rather than an int code.
    /// </summary>
    public bool IsOpened()
    {
      return _fptr.isOpened();
    }

    public int LineFeed()
    {
      return _fptr.lineFeed();
    }

    /// <summary>
    /// Tag, level and message go straight to the driver's log call, and level is not range-checked
    /// here.
    /// </summary>
    public int LogWrite(string tag, int level, string message)
    {
      return _fptr.logWrite(tag, level, message);
    }

    /// <summary>
    /// No retry and no IsOpened check precede the driver call; its int result is the only sign of
    /// the outcome.
    /// </summary>
    public int Open()
    {
      return _fptr.open();
    }

    public int OpenDrawer()
    {
      return _fptr.openDrawer();
    }

    public int OpenReceipt()
    {
      return _fptr.openReceipt();
    }

    public int OpenShift()
    {
      return _fptr.openShift();
    }

    public int OperatorLogin()
    {
      return _fptr.operatorLogin();
    }

    public int ParseMarkingCode()
    {
      return _fptr.parseMarkingCode();
    }

    public int Payment()
    {
      return _fptr.payment();
    }

    public int PrintBarcode()
    {
      return _fptr.printBarcode();
    }

    public int PrintCliche()
    {
      return _fptr.printCliche();
    }

    public int PrintPicture()
    {
      return _fptr.printPicture();
    }

    public int PrintPictureByNumber()
    {
      return _fptr.printPictureByNumber();
    }

    public int PrintPixelBuffer()
    {
      return _fptr.printPixelBuffer();
    }

    public int PrintText()
    {
      return _fptr.printText();
    }

    public int ProcessJson()
    {
      return _fptr.processJson();
    }

    public int QueryData()
    {
      return _fptr.queryData();
    }

    public int QueryUniversalCountersState()
    {
      return _fptr.queryUniversalCountersState();
    }

    public int ReadDeviceSetting()
    {
      return _fptr.readDeviceSetting();
    }

    public int ReadDeviceSettingRaw()
    {
      return _fptr.readDeviceSettingRaw();
    }

    public int ReadModelFlags()
    {
      return _fptr.readModelFlags();
    }

    public int ReadNextRecord()
    {
      return _fptr.readNextRecord();
    }

    public int ReadUniversalCounterQuantity()
    {
      return _fptr.readUniversalCounterQuantity();
    }

    public int ReadUniversalCountersSettings()
    {
      return _fptr.readUniversalCountersSettings();
    }

    public int ReadUniversalCounterSum()
    {
      return _fptr.readUniversalCounterSum();
    }

    public int ReceiptTax()
    {
      return _fptr.receiptTax();
    }

    public int ReceiptTotal()
    {
      return _fptr.receiptTotal();
    }

    public int Registration()
    {
      return _fptr.registration();
    }

    public int RemoveLicenses()
    {
      return _fptr.removeLicenses();
    }

    public int Report()
    {
      return _fptr.report();
    }

    /// <summary>
    /// One of the few void members: nothing is returned, so callers have no result to check from
    /// this call.
    /// </summary>
    public void ResetError()
    {
      _fptr.resetError();
    }

    public int ResetParams()
    {
      return _fptr.resetParams();
    }

    public int ResetSettings()
    {
      return _fptr.resetSettings();
    }

    public int ResetSummary()
    {
      return _fptr.resetSummary();
    }

    public int ResetUniversalCounters()
    {
      return _fptr.resetUniversalCounters();
    }

    public int RunCommand()
    {
      return _fptr.runCommand();
    }

    public int SetFooterLines()
    {
      return _fptr.setFooterLines();
    }

    public int SetHeaderLines()
    {
      return _fptr.setHeaderLines();
    }

    /// <summary>
    /// SetNonPrintableParam, SetParam and SetUserParam each come in six overloads: DateTime,
    /// double, uint, byte[], bool and string. The static type of the value picks which driver
    /// setter runs.
    /// </summary>
    public void SetNonPrintableParam(int paramID, DateTime value)
    {
      _fptr.setNonPrintableParam(paramID, value);
    }

    public void SetNonPrintableParam(int paramID, double value)
    {
      _fptr.setNonPrintableParam(paramID, value);
    }

    public void SetNonPrintableParam(int paramID, uint value)
    {
      _fptr.setNonPrintableParam(paramID, value);
    }

    public void SetNonPrintableParam(int paramID, byte[] value)
    {
      _fptr.setNonPrintableParam(paramID, value);
    }

    public void SetNonPrintableParam(int paramID, bool value)
    {
      _fptr.setNonPrintableParam(paramID, value);
    }

    public void SetNonPrintableParam(int paramID, string value)
    {
      _fptr.setNonPrintableParam(paramID, value);
    }

    /// <summary>
    /// Cut uses the uint overload of this group. The other overloads forward in the same way, with
    /// no conversion between value types.
    /// </summary>
    public void SetParam(int paramID, bool value)
    {
      _fptr.setParam(paramID, value);
    }

    public void SetParam(int paramID, double value)
    {
      _fptr.setParam(paramID, value);
    }

    public void SetParam(int paramID, byte[] value)
    {
      _fptr.setParam(paramID, value);
    }

    public void SetParam(int paramID, DateTime value)
    {
      _fptr.setParam(paramID, value);
    }

    public void SetParam(int paramID, string value)
    {
      _fptr.setParam(paramID, value);
    }

    public void SetParam(int paramID, uint value)
    {
      _fptr.setParam(paramID, value);
    }

    /// <summary>
    /// Returns the driver's int code, while SetSingleSetting below is void, so only the bulk form
    /// gives a result here.
    /// </summary>
    public int SetSettings(string settings)
    {
      return _fptr.setSettings(settings);
    }

    public void SetSingleSetting(string key, string setting)
    {
      _fptr.setSingleSetting(key, setting);
    }

    /// <summary>
    /// SetUserParam mirrors the other setter groups overload for overload and adds no checks.
    /// </summary>
    public void SetUserParam(int paramID, string value)
    {
      _fptr.setUserParam(paramID, value);
    }

    public void SetUserParam(int paramID, DateTime value)
    {
      _fptr.setUserParam(paramID, value);
    }

    public void SetUserParam(int paramID, byte[] value)
    {
      _fptr.setUserParam(paramID, value);
    }

    public void SetUserParam(int paramID, double value)
    {
      _fptr.setUserParam(paramID, value);
    }

    public void SetUserParam(int paramID, bool value)
    {
      _fptr.setUserParam(paramID, value);
    }

    public void SetUserParam(int paramID, uint value)
    {
      _fptr.setUserParam(paramID, value);
    }

    /// <summary>
    /// The parent type and handle reach the driver unchanged; this wrapper neither creates nor
    /// frees the handle.
    /// </summary>
    public int ShowProperties(int parentType, IntPtr parent)
    {
      return _fptr.showProperties(parentType, parent);
    }

    public int SoftLockInit()
    {
      return _fptr.softLockInit();
    }

    public int SoftLockQuerySessionCode()
    {
      return _fptr.softLockQuerySessionCode();
    }

    public int SoftLockValidate()
    {
      return _fptr.softLockValidate();
    }

    public int UploadDriverScript()
    {
      return _fptr.uploadDriverScript();
    }

    public int UploadPictureCliche()
    {
      return _fptr.uploadPictureCliche();
    }

    public int UploadPictureFromFile()
    {
      return _fptr.uploadPictureFromFile();
    }

    public int UploadPictureMemory()
    {
      return _fptr.uploadPictureMemory();
    }

    public int UploadPixelBuffer()
    {
      return _fptr.uploadPixelBuffer();
    }

    public int UploadPixelBufferCliche()
    {
      return _fptr.uploadPixelBufferCliche();
    }

    public int UploadPixelBufferMemory()
    {
      return _fptr.uploadPixelBufferMemory();
    }

    public int UserMemoryOperation()
    {
      return _fptr.userMemoryOperation();
    }

    public int UtilCalcTax()
    {
      return _fptr.utilCalcTax();
    }

    public int UtilContainerVersions()
    {
      return _fptr.utilContainerVersions();
    }

    public int UtilConvertTagValue()
    {
      return _fptr.utilConvertTagValue();
    }

    public int UtilFormNomenclature()
    {
      return _fptr.utilFormNomenclature();
    }

    public int UtilFormTlv()
    {
      return _fptr.utilFormTlv();
    }

    public int UtilMapping()
    {
      return _fptr.utilMapping();
    }

    public int UtilTagInfo()
    {
      return _fptr.utilTagInfo();
    }

    public int ValidateJson()
    {
      return _fptr.validateJson();
    }

    public int ValidateKeys()
    {
      return _fptr.validateKeys();
    }

    /// <summary>
    /// CancelMarkingCodeValidation parses this string on every call, because nothing caches it.
    /// </summary>
    public string Version()
    {
      return _fptr.version();
    }

    public int WriteDateTime()
    {
      return _fptr.writeDateTime();
    }

    public int WriteDeviceSetting()
    {
      return _fptr.writeDeviceSetting();
    }

    public int WriteDeviceSettingRaw()
    {
      return _fptr.writeDeviceSettingRaw();
    }

    public int WriteLicense()
    {
      return _fptr.writeLicense();
    }

    /// <summary>
    /// The last plain forward; like the others it returns the driver's code without checking it.
    /// </summary>
    public int WriteUniversalCountersSettings()
    {
      return _fptr.writeUniversalCountersSettings();
    }
  }
}
