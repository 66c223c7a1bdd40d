/*
 * Wraps a COM printer driver behind the IPortWrapper interface, creating the driver at runtime
 * from a registered ProgID. The constructor is private, so instances come only from the static
 * Factory, and it throws PrinterException when the ProgID is not registered. Each method forwards
 * to the late-bound driver. It fills fixed values into driver parameters the interface does not
 * expose and discards out values it does not return. ResultCode and ResultCodeDescription pass
 * through the driver's own result properties.
 */
using System;

namespace Sydatra.Hardware.Printers.PortImpl
{
    internal class PortV3 : IPortWrapper
    {
        static public IPortWrapper Factory()
        {
            return new PortV3();
        }

        /// <summary>
        /// Late-bound COM instance, so member names and argument counts are resolved only at
        /// runtime and a mismatch fails when the call is made rather than at compile time.
        /// </summary>
        dynamic _driver;

        PortV3()
        {
            // This overload of GetTypeFromProgID returns null instead of throwing when the ProgID
            // is not registered, which is why the null check follows.
            var driverType = Type.GetTypeFromProgID("AddIn.DrvFR_KZ");
            if (driverType == null)
            {
                throw new PrinterException(Properties.Resources.UnableToCreatePrinterObjectPleaseInstallPortDriversV3X);
            }
            else
            {
                _driver = Activator.CreateInstance(driverType);
            }
        }

        public int ResultCode { get { return _driver.ResultCode; } }
        public string ResultCodeDescription { get { return _driver.ResultCodeDescription; } }

        public void FiscalTransactionsStatus(out int checkStatus)
        {
            // Of the driver's six out values, only the fifth is handed back, as checkStatus; the
            // rest are discarded.
            _driver.FiscalTransactionsStatus(out byte _, out int _, out double _, out double _, out checkStatus, out int _);
        }

        public void RegisterSale(string pluName, byte taxCode, double price, double quantity,
                                byte discountType, double discountValue, int department)
        {
            // The trailing empty string and two zeros fill driver parameters the interface does
            // not expose, and both out values are dropped.
            _driver.RegisterSale(pluName, taxCode, price, quantity,
                                discountType, discountValue, department, "", 0, 0, out int _, out int _);
        }

        public void OpenFiscalInv(int opCode, string opPwd, int tillNmb, byte receiptType)
        {
            _driver.OpenFiscalInv(opCode, opPwd, tillNmb, receiptType, out int _, out int _, out int _);
        }

        public void ParishOrConsumption(byte type, double amount)
        {
            _driver.ParishOrConsumption(type, amount, out double _, out double _, out double _);
        }

        public void PrintFreeTextInServiceInv(string text, byte align)
        {
            // The four zeros fill driver parameters the interface does not carry; only text and
            // alignment come from the caller.
            _driver.PrintFreeTextInServiceInv(text, 0, 0, 0, 0, align);
        }

        public void PrintFreeTextInFiscalInv(string text, byte align)
        {
            _driver.PrintFreeTextInFiscalInv(text, 0, 0, 0, 0, align);
        }

        public void FiscalTransactionsStatus(out byte status, out int slipNumber, out int slipNumberFiscal)
        {
            // The same driver call as the one-argument overload, but this one returns the first
            // out value and the last two.
            _driver.FiscalTransactionsStatus(out status, out int _, out double _, out double _, out slipNumber, out slipNumberFiscal);
            // A raw status of 53 is rewritten to ServiceTransactionClosed before returning; every
            // other status passes through unchanged.
            if (status == 53)
            {
                // fix bug with return value
                status = (byte)FiscalTransactionStatus.ServiceTransactionClosed;
            }
        }

        public void CloseFiscalInv()
        {
            _driver.CloseFiscalInv(out int _, out string _, out int _, out int _, out int _);
        }

        public void ReadDeviceInfo1(out string serialNumber, out string REGnumber, out string inn)
        {
            _driver.ReadDeviceInfo1(out serialNumber, out REGnumber, out inn, out string _, out string _, out string _, out string _);
        }

        public void OpenServiceInv()
        {
            // Not supports by driver
        }

        public void PrintBarCode(byte type, string data, int qRcodeSize)
        {
            _driver.PrintBarCode(type, data, qRcodeSize);
        }

        public void PrintReport(byte type)
        {
            // The report is only printed; all thirteen out values from the driver are discarded.
            _driver.PrintReport(type, out int _, out double _, out double _, out double _, out double _, out double _, out double _, out double _, out double _, out double _, out double _, out double _, out double _);
        }

        public void CancelFiscalInv()
        {
            _driver.CancelFiscalInv(out int _, out int _);
        }

        public void CloseServiceInv()
        {
            // Closing a service document here feeds three lines and cuts the paper; no driver
            // close call is made.
            _driver.FeedPaper(3);
            _driver.CutPaper();
        }

        public void CheckConnection()
        {
            _driver.CheckConnection();
        }

        public void Disconnect()
        {
            _driver.Disconnect();
        }

        public void Init()
        {
            _driver.Init();
        }

        public void Connect(int portNumber, int baudRate)
        {
            _driver.Connect(portNumber, baudRate);
        }

        public void FeedPaper(int lines)
        {
            _driver.FeedPaper(lines);
        }

        public void GetDateTime(out string DateTime)
        {
            _driver.GetDateTime(out DateTime);
        }

        public void Total(byte paidMode, double amount)
        {
            _driver.Total(paidMode, amount, out byte _, out double _, out int _);
        }
    }
}
