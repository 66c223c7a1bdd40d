/*
 * Adapts a COM driver, located by ProgID and called late-bound through a dynamic reference, to the
 * IPortWrapper interface. Instances come only from Factory, and each one creates its own driver
 * object that all of its methods forward to. Arguments are passed through, sometimes reordered or
 * padded with fixed zeros, and most extra out values from the driver are discarded. Status after a
 * call is read back through ResultCode and ResultCodeDescription, which query the driver each
 * time.
 */
using System;

namespace Sydatra.Hardware.Printers.PortImpl
{
	internal class PortV1 : IPortWrapper
	{
		/// <summary>
		/// Member names and signatures are resolved at run time, so a mismatch with the installed
		/// driver fails only when that member is called.
		/// </summary>
		private dynamic _driver;

		public static IPortWrapper Factory()
        {
            return new PortV1();
        }

        private PortV1()
        {
			// The single-argument GetTypeFromProgID returns null rather than throwing when the
			// ProgID is not registered, which is why the null check follows.
			var driverType = Type.GetTypeFromProgID("AddIn.NewtonPortFPGKZ");

			if (driverType == null)
			{
				throw new PrinterException(Properties.Resources.UnableToCreatePrinterObjectPleaseInstallPortDrivers);
			}

			_driver = Activator.CreateInstance(driverType);
        }

		public int ResultCode => _driver.ResultCode;

		public string ResultCodeDescription => _driver.ResultCodeDescription;

		public void FiscalTransactionsStatus(out int checkStatus)
		{
			// Only the status is kept; the driver's other outputs, including the check amount, are
			// dropped.
			_driver.FiscalTransactionsStatus(out checkStatus, out int _, out double checkAmount, out double _);
		}

		public void RegisterSale(string pluName, byte taxCode, double price, double quantity, byte discountType, double discountValue, int department)
		{
			// Department goes before the discount arguments, unlike this method's own parameter
			// order, and the trailing 0 fills an argument the interface does not expose.
			_driver.RegisterSale(
				pluName,
				taxCode,
				price,
				quantity,
				department,
				discountType,
				discountValue,
				0,
				out int _);
		}

		public void OpenFiscalInv(int opCode, string opPwd, int tillNmb, byte receiptType)
		{
			_driver.OpenFiscalInv(opCode, opPwd, tillNmb, receiptType, out int _);
		}

		public void ParishOrConsumption(byte type, double amount)
		{
			_driver.ParishOrConsumption(type, amount, out double numberCheck, out double checkAmount, out double checkAmountAll);
		}

		public void PrintFreeTextInServiceInv(string text, byte align)
		{
			// The four zeros fill driver arguments this interface does not expose, so only text
			// and alignment vary.
			_driver.PrintFreeTextInServiceInvV2(text, 0, 0, 0, 0, align);
		}

		public void PrintFreeTextInFiscalInv(string text, byte align)
		{
			_driver.PrintFreeTextInFiscalInvV2(text, 0, 0, 0, 0, align);
		}

		public void FiscalTransactionsStatus(out byte status, out int slipNumber, out int slipNumberFiscal)
		{
			// The V2 call adds the slip numbers passed out here; the amounts are discarded.
			_driver.FiscalTransactionsStatusV2(out status, out int _, out double checkAmount, out double _, out slipNumber, out slipNumberFiscal);
		}

		public void CloseFiscalInv()
        {
			_driver.CloseFiscalInv(out int _);
        }

		public void ReadDeviceInfo1(out string serialNumber, out string REGnumber, out string inn)
		{
			_driver.ReadDeviceInfo1(out serialNumber, out string autonom, out string fiscalNumber, out REGnumber, out inn);
		}

		public void OpenServiceInv()
		{
			_driver.OpenServiceInv(out int _);
		}

		public void PrintBarCode(byte type, string data, int qRcodeSize)
		{
			_driver.PrintBarCodeV2(type, data, qRcodeSize);
		}

		public void PrintReport(byte type)
		{
			// All report totals from the driver are discarded, so callers get no figures back from
			// this method.
			_driver.PrintReport(type, out int ResultOfPrint, out double SumReceipt, out double SumReturnReceipt, out double TotalCash, out double SumAdditional, out double SumFromCash, out double SumCancel);
		}

		public void CancelFiscalInv()
		{
			_driver.CancelFiscalInv(out int _);
		}

		public void CloseServiceInv()
		{
			_driver.CloseServiceInv(out int _);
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
			_driver.Total(paidMode, amount, out byte numberCheck, out double checkAmountAll, out int _);
		}
	}
}
