/*
 * Declares, as an internal interface, the commands a receipt printer port must offer: connecting,
 * fiscal and service receipts, sale lines, payment totals, barcodes, reports and device queries.
 * Every command returns void, so apart from out parameters the only outcome it exposes is
 * ResultCode and ResultCodeDescription.
 */
namespace Sydatra.Hardware.Printers.PortImpl;

interface IPortWrapper
{
		int ResultCode { get; }
		string ResultCodeDescription { get; }

		void CheckConnection();
		void Disconnect();
		void Init();
		void Connect(int portNumber, int baudRate);
		void FeedPaper(int lines);
		void CancelFiscalInv();
		void CloseFiscalInv();
		void CloseServiceInv();
		void FiscalTransactionsStatus(out int checkStatus);
		void RegisterSale(string pluName, byte taxCode, double price, double quantity, byte discountType, double discountValue, int department);
		void FiscalTransactionsStatus(out byte status, out int slipNumber, out int slipNumberFiscal);
		void GetDateTime(out string DateTime);
		void OpenFiscalInv(int opCode, string opPwd, int tillNmb, byte receiptType);
		void OpenServiceInv();
		void ParishOrConsumption(byte type, double amount);
		void PrintBarCode(byte type, string data, int qRcodeSize);
		void PrintFreeTextInServiceInv(string text, byte align);
		void PrintFreeTextInFiscalInv(string text, byte align);
		void ReadDeviceInfo1(out string serialNumber, out string REGnumber, out string inn);
		void Total(byte paidMode, double amount);
		void PrintReport(byte type);
}
