using System;

namespace Sydatra.Hardware.Printers
{
    #region DLL features
    /// <summary>
    /// Interface of driver
    /// </summary>
    public interface IFptr : IDisposable
    {
        #region Driver
        /// <summary>
        /// Driver version
        /// </summary>
        /// <returns>Returns driver version</returns>
        string Version();

        /// <summary>
        /// Release the driver instance
        /// </summary>
        void Destroy();
        #endregion // Driver

        #region Device sessions
        /// <summary>
        /// Open connection to fiscal register
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int Open();

        /// <summary>
        /// Check for connection to fiscal register
        /// </summary>
        bool IsOpened();

        /// <summary>
        /// Close connection to fiscal register
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int Close();
        #endregion // Device sessions

        #region Errors handling
        /// <summary>
        /// Clear last error
        /// </summary>
        void ResetError();

        /// <summary>
        /// Method returns last error code
        /// </summary>
        int ErrorCode();

        /// <summary>
        /// Method returns last error code description
        /// </summary>
        string ErrorDescription();
        #endregion // Errors handling

        #region Settings
        /// <summary>
        /// Method loads driver configuration
        /// </summary>
        int InitSettings();

        /// <summary>
        /// Get all driver settings in a JSON string
        /// </summary>
        string GetSettings();

        /// <summary>
        /// Set all driver settings in a JSON string
        /// </summary>
        int SetSettings(string settings);

        /// <summary>
        /// Method saves non-default driver parameters to configuration file
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int CommitSettings();

        /// <summary>
        /// Get driver setting by key
        /// </summary>
        string GetSingleSetting(string key);

        /// <summary>
        /// Set driver setting by key
        /// </summary>
        void SetSingleSetting(string key, string setting);

        /// <summary>
        /// Apply current driver settings
        /// </summary>
        int ApplySingleSettings();
        #endregion // Settings

        #region Set/Get common params value
        /// <summary>
        /// Set a driver parameter of type string
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetParam(int paramID, string value);

        /// <summary>
        /// Set a driver parameter of type array of bytes
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetParam(int paramID, byte[] value);

        /// <summary>
        /// Set a driver parameter of type double
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetParam(int paramID, double value);

        /// <summary>
        /// Set a driver parameter of type bool
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetParam(int paramID, bool value);


        /// <summary>
        /// Set a non-printable driver parameter of type string
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetNonPrintableParam(int paramID, string value);

        /// <summary>
        /// Set a driver parameter of type array of bytes
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetNonPrintableParam(int paramID, byte[] value);

        /// <summary>
        /// Set a driver parameter of type double
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetNonPrintableParam(int paramID, double value);

        /// <summary>
        /// Set a driver parameter of type bool
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetNonPrintableParam(int paramID, bool value);


        /// <summary>
        /// Set a user's driver parameter of type string
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetUserParam(int paramID, string value);

        /// <summary>
        /// Set a user's driver parameter of type array of bytes
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetUserParam(int paramID, byte[] value);

        /// <summary>
        /// Set a user's driver parameter of type double
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetUserParam(int paramID, double value);

        /// <summary>
        /// Set a user's driver parameter of type bool
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        /// <param name="value">Parameter value</param>
        void SetUserParam(int paramID, bool value);


        /// <summary>
        /// Get a driver parameter of type string
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        string GetParamString(int paramID);

        /// <summary>
        /// Get a driver parameter of type array of bytes
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        byte[] GetParamByteArray(int paramID);

        /// <summary>
        /// Get a driver parameter of type double
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        double GetParamDouble(int paramID);

        /// <summary>
        /// Get a driver parameter of type uint32
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        uint GetParamInt(int paramID);

        /// <summary>
        /// Get a driver parameter of type bool
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        bool GetParamBool(int paramID);

        /// <summary>
        /// Get a driver parameter of type DateTime
        /// </summary>
        /// <param name="paramID">Parameter ID</param>
        DateTime GetParamDateTime(int paramID);
        #endregion // Set/Get common params value

        #region Fiscal command methods
        /// <summary>
        /// Open new receipt
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int OpenReceipt();

        /// <summary>
        /// Cancel current receipt
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int CancelReceipt();

        /// <summary>
        /// Register position
        /// </summary>
        int Registration();

        /// <summary>
        /// Register payment
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int Payment();

        /// <summary>
        /// Register receipt total
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int ReceiptTotal();

        /// <summary>
        /// Register receipt taxes
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int ReceiptTax();

        /// <summary>
        /// Close current receipt
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int CloseReceipt();

        /// <summary>
        /// Check if receipt is closed
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int CheckDocumentClosed();

        /// <summary>
        /// Accept marking code
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int AcceptMarkingCode();

        /// <summary>
        /// Decline marking code
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int DeclineMarkingCode();

        /// <summary>
        /// Cancel marking code validation
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int CancelMarkingCodeValidation();

        /// <summary>
        /// Open working shift
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int OpenShift();

        /// <summary>
        /// Print report
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int Report();

        /// <summary>
        /// Print nonfiscal document
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int PrintText();

        /// <summary>
        /// Print a picture from image file
        /// </summary>
        int PrintPicture();

        /// <summary>
        /// Print a picture with specified index (graphical cliché)
        /// </summary>
        int PrintPictureByNumber();

        /// <summary>
        /// Print a picture from PixelBuffer
        /// </summary>
        int PrintPixelBuffer();

        /// <summary>
        /// Print graphical cliché from file
        /// </summary>
        int PrintCliche();

        /// <summary>
        /// Download picture to device memory
        /// </summary>
        int DownloadPicture();

        /// <summary>
        /// Download picture from PixelBuffer to device memory
        /// </summary>
        int DownloadPixelBuffer();

        /// <summary>
        /// Read record from ECJ with start and end report number parameters
        /// </summary>
        int BeginReadRecords();

        /// <summary>
        /// Read record from ECJ with start record number parameter
        /// </summary>
        int ReadNextRecord();

        /// <summary>
        /// Stop read records from ECJ
        /// </summary>
        int EndReadRecords();

        /// <summary>
        /// Operations with validation codes for goods
        /// </summary>
        int BeginMarkingCodeValidation();

        /// <summary>
        /// Check for readiness of good validation code
        /// </summary>
        int CheckMarkingCodeValidationsReady();

        /// <summary>
        /// Get information about good validation code
        /// </summary>
        int GetMarkingCodeValidationStatus();

        /// <summary>
        /// Parsing validation code
        /// </summary>
        int ParseMarkingCode();

        /// <summary>
        /// Formation of a document with a barcode
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int PrintBarcode();

        /// <summary>
        /// Begin nonfiscal document
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int BeginNonfiscalDocument();

        /// <summary>
        /// Close nonfiscal document
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int EndNonfiscalDocument();

        /// <summary>
        /// Continue document printing
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int ContinuePrint();

        /// <summary>
        /// Deposit
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int CashIncome();

        /// <summary>
        /// Withdraw from device cash register
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int CashOutcome();

        /// <summary>
        /// Direct write data to external device
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int ExternalDeviceWriteData();

        /// <summary>
        /// Direct read data from external device
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int ExternalDeviceReadData();

        /// <summary>
        /// Power on external device
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int ExternalDevicePowerOn();

        /// <summary>
        /// Power off external device
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int ExternalDevicePowerOff();

        /// <summary>
        /// Enter keys
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int EnterKeys();

        /// <summary>
        /// Enter serial number of a fiscal register
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int EnterSerialNumber();

        /// <summary>
        /// Request serial number of fiscal register
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int GetSerialNumberRequest();
        #endregion // Fiscal command methods

        #region Additional methods
        /// <summary>
        /// Set footer lines
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int SetFooterLines();

        /// <summary>
        /// Set header lines
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int SetHeaderLines();

        /// <summary>
        /// Format TLV-structures
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int UtilFormTlv();

        /// <summary>
        /// Form goods/services information 
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int UtilFormNomenclature();

        /// <summary>
        /// Calculate taxes
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int UtilCalcTax();

        /// <summary>
        /// Query container versions
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int UtilContainerVersions();

        /// <summary>
        /// Query tag information
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int UtilTagInfo();

        /// <summary>
        /// Activate license
        /// </summary>
        int WriteLicense();

        /// <summary>
        /// Remove all licenses from device
        /// </summary>
        int RemoveLicenses();

        /// <summary>
        /// Activate all licenses from device
        /// </summary>
        int ActivateLicenses();

        /// <summary>
        /// Operator login
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int OperatorLogin();

        /// <summary>
        /// Soft lock access initialization
        /// </summary>
        int SoftLockInit();

        /// <summary>
        /// Check password validity
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int SoftLockValidate();

        /// <summary>
        /// Obtain seed-code for restore-code generating
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int SoftLockQuerySessionCode();

        /// <summary>
        /// Download picture from file
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int UploadPictureFromFile();

        /// <summary>
        /// Download picture from memory
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int UploadPictureMemory();

        /// <summary>
        /// Download picture as graphical cliché from file
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int UploadPictureCliche();

        /// <summary>
        /// Download picture from PixelBuffer as graphical cliché
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int UploadPixelBufferCliche();

        /// <summary>
        /// Download picture from PixelBuffer 
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int UploadPixelBuffer();

        /// <summary>
        /// Download picture from PixelBuffer to memory
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int UploadPixelBufferMemory();

        /// <summary>
        /// Clear downloaded pictures
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int ClearPictures();

        /// <summary>
        /// Reset profile to factory defaults
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int ResetParams();

        /// <summary>
        /// Validate JSON with settings
        /// </summary>
        int ValidateJson();

        /// <summary>
        /// Request device status and settings
        /// </summary>
        /// <returns>Returns result of the command</returns>
        int QueryData();

        /// <summary>
        /// Run driver command in JSON-format
        /// </summary>
        int ProcessJson();

        /// <summary>
        /// Run composite command sequence in JSON-format
        /// </summary>
        int RunCommand();
        #endregion // Additional methods

        #region Driver script
        /// <summary>
        /// Execute specified script in driver memory
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int ExecDriverScript();

        /// <summary>
        /// Validate keys
        /// </summary>
        /// <returns>If check passed then zero value returns, otherwise error code</returns>
        int ValidateKeys();

        /// <summary>
        /// Call script
        /// </summary>
        int CallScript();

        /// <summary>
        /// Execute specified script by script name or number
        /// </summary>
        /// <returns>If OK then zero value returns, otherwise error code</returns>
        int ExecDriverScriptById();

        /// <summary>
        /// Upload script to driver memory
        /// </summary>
        int UploadDriverScript();
        #endregion // Driver script

        #region Universal counters
        /// <summary>
        /// Reset all universal counters in device
        /// </summary>
        /// <returns>Returns operation status</returns>
        int ResetUniversalCounters();

        /// <summary>
        /// Write counter settings in device
        /// </summary>
        /// <returns>Returns operation status</returns>
        int WriteUniversalCountersSettings();

        /// <summary>
        /// Read universal counters settings from device
        /// </summary>
        /// <returns>Returns operation status</returns>
        int ReadUniversalCountersSettings();

        /// <summary>
        /// Query universal counters state
        /// </summary>
        /// <returns>Returns operation status</returns>
        int QueryUniversalCountersState();

        /// <summary>
        /// Read the accumulated value from the universal counter
        /// </summary>
        /// <returns>Returns operation status</returns>
        int ReadUniversalCounterSum();

        /// <summary>
        /// Read the quantity from the universal counter
        /// </summary>
        /// <returns>Returns operation status</returns>
        int ReadUniversalCounterQuantity();

        /// <summary>
        /// Cache universal counters
        /// </summary>
        /// <returns>Returns operation status</returns>
        int CacheUniversalCounters();

        /// <summary>
        /// Reset universal counters cache
        /// </summary>
        /// <returns>Returns operation status</returns>
        int ClearUniversalCountersCache();
        #endregion // Universal counters

        #region Devices only
        /// <summary>
        /// Device global configuration
        /// </summary>
        int InitDevice();

        /// <summary>
        /// Switch off the device
        /// </summary>
        int DevicePoweroff();

        /// <summary>
        /// Reboot the device
        /// </summary>
        int DeviceReboot();

        /// <summary>
        /// Perform operation with FN
        /// </summary>
        int FnOperation();

        /// <summary>
        /// Request information from FN
        /// </summary>
        int FnQueryData();

        /// <summary>
        /// Write attributes to FN
        /// </summary>
        int FnWriteAttributes();

        /// <summary>
        /// Write date/time in device
        /// </summary>
        int WriteDateTime();

        /// <summary>
        /// Cut receipt
        /// </summary>
        int Cut();

        /// <summary>
        /// Execute sound signalization
        /// </summary>
        int Beep();

        /// <summary>
        /// Print blank lines
        /// </summary>
        int LineFeed();

        /// <summary>
        /// Open cash drawer
        /// </summary>
        int OpenDrawer();

        /// <summary>
        /// Reset summary
        /// </summary>
        int ResetSummary();

        /// <summary>
        /// Reset profile to factory defaults
        /// </summary>
        int ResetSettings();

        /// <summary>
        /// User memory read/write operation
        /// </summary>
        int UserMemoryOperation();

        /// <summary>
        /// Firmware update
        /// </summary>
        int FlashFirmware();

        /// <summary>
        /// Map logical and physical parameter id
        /// </summary>
        /// <returns>Check for error using method <b>ErrorCode</b></returns>
        int UtilMapping();

        /// <summary>
        /// Convert TLV-tags data to string
        /// </summary>
        /// <returns>Check for error using method <b>ErrorCode</b></returns>
        int UtilConvertTagValue();

        /// <summary>
        /// User config read
        /// </summary>
        /// <returns>Check for error using method <b>ErrorCode</b></returns>
        int ReadDeviceSetting();

        /// <summary>
        /// User config write
        /// </summary>
        /// <returns>Check for error using method <b>ErrorCode</b></returns>
        int WriteDeviceSetting();

        /// <summary>
        /// Raw config read
        /// </summary>
        int ReadDeviceSettingRaw();

        /// <summary>
        /// Raw config write
        /// </summary>
        int WriteDeviceSettingRaw();

        /// <summary>
        /// Receive flags of model capabilities
        /// </summary>
        int ReadModelFlags();

        /// <summary>
        /// Initialize module
        /// </summary>
        int InitMgm();

        /// <summary>
        /// Enable or disable OFD channel
        /// </summary>
        /// <returns>Check for error using method <b>ErrorCode</b></returns>
        int EnableOfdChannel();
        int DisableOfdChannel();
        #endregion // Devices only

        #region Bluetooth only
        /// <summary>
        /// Clears records about paired devices
        /// </summary>
        /// <returns>Check for error using method <b>ErrorCode</b></returns>
        int BluetoothRemovePairedDevices();
        #endregion // Bluetooth only

        #region Logging
        /// <summary>
        /// Write a message to the driver log
        /// </summary>
        int LogWrite(string tag, int level, string message);
        #endregion // Logging
    }
    #endregion
}
