/*
 * Stand-in for the constants of the ATOL driver-10 wrapper (Atol.Drivers10.Fptr), which no registry
 * serves: the names the library reads, with the wrapper's numbers where the library mixes them with
 * literal IDs. CASHIER_NAME/INN are the receipt tags 1021/1203; CUTTER_ERROR, FEED_AFTER_CUTTING,
 * IMAGE_LOADING_ERROR, NEED_ANOTHER_PRINT and PRINTHEAD_ERROR have numbers of this stand-in's own.
 */
namespace Atol.Drivers10.Fptr
{
    /// <summary>
    /// Holds the integer constants that the driver code passes to the register for parameter IDs,
    /// tax rates, tax systems, payment, receipt and report types, and port settings. Constants from
    /// different groups can share a number, so LIBFPTR_RT_SELL and LIBFPTR_RT_X are both 1, and
    /// LIBFPTR_OK and LIBFPTR_PT_CASH are both 0; a value only has meaning together with the call
    /// or parameter it is used with.
    /// </summary>
    public static class Constants
    {
        public const int LIBFPTR_DT_STATUS = 0;
        public const int LIBFPTR_FNDT_FFD_VERSIONS = 7;
        public const int LIBFPTR_FNDT_FN_INFO = 2;
        public const int LIBFPTR_FNDT_LAST_DOCUMENT = 5;
        public const int LIBFPTR_FNDT_OFD_EXCHANGE_STATUS = 1;
        public const int LIBFPTR_FNDT_REG_INFO = 9;
        public const int LIBFPTR_OK = 0;
        public const int LIBFPTR_PARAM_ALIGNMENT = 65538;
        public const int LIBFPTR_PARAM_CASHIER_INN = 1203;
        public const int LIBFPTR_PARAM_CASHIER_NAME = 1021;
        public const int LIBFPTR_PARAM_COMMODITY_NAME = 65631;
        public const int LIBFPTR_PARAM_COVER_OPENED = 65595;
        public const int LIBFPTR_PARAM_CUTTER_ERROR = 65607;
        public const int LIBFPTR_PARAM_DATA_TYPE = 65587;
        public const int LIBFPTR_PARAM_DATE_TIME = 65590;
        public const int LIBFPTR_PARAM_DEPARTMENT = 65568;
        public const int LIBFPTR_PARAM_DOCUMENTS_COUNT = 65625;
        public const int LIBFPTR_PARAM_DOCUMENT_CLOSED = 65644;
        public const int LIBFPTR_PARAM_DOCUMENT_NUMBER = 65598;
        public const int LIBFPTR_PARAM_FEED_AFTER_CUTTING = 65901;
        public const int LIBFPTR_PARAM_FFD_VERSION = 65629;
        public const int LIBFPTR_PARAM_FISCAL_SIGN = 65626;
        public const int LIBFPTR_PARAM_FN_DATA_TYPE = 65622;
        public const int LIBFPTR_PARAM_IMAGE_LOADING_ERROR = 65902;
        public const int LIBFPTR_PARAM_NEED_ANOTHER_PRINT = 65903;
        public const int LIBFPTR_PARAM_PAYMENT_SUM = 65565;
        public const int LIBFPTR_PARAM_PAYMENT_TYPE = 65564;
        public const int LIBFPTR_PARAM_POSITION_SUM = 65634;
        public const int LIBFPTR_PARAM_PRICE = 65632;
        public const int LIBFPTR_PARAM_PRINTER_ERROR = 65606;
        public const int LIBFPTR_PARAM_PRINTHEAD_ERROR = 65904;
        public const int LIBFPTR_PARAM_QUANTITY = 65633;
        public const int LIBFPTR_PARAM_RECEIPT_ELECTRONICALLY = 65572;
        public const int LIBFPTR_PARAM_RECEIPT_NUMBER = 65597;
        public const int LIBFPTR_PARAM_RECEIPT_PAPER_PRESENT = 65594;
        public const int LIBFPTR_PARAM_RECEIPT_TYPE = 65545;
        public const int LIBFPTR_PARAM_REGISTRATION_NUMBER = 65756;
        public const int LIBFPTR_PARAM_REPORT_TYPE = 65546;
        public const int LIBFPTR_PARAM_SERIAL_NUMBER = 65559;
        public const int LIBFPTR_PARAM_SHIFT_NUMBER = 65599;
        public const int LIBFPTR_PARAM_SHIFT_STATE = 65592;
        public const int LIBFPTR_PARAM_SUM = 65613;
        public const int LIBFPTR_PARAM_TAG_VALUE = 65624;
        public const int LIBFPTR_PARAM_TAX_TYPE = 65569;
        public const int LIBFPTR_PARAM_TEXT = 65536;
        public const int LIBFPTR_PARAM_TEXT_WRAP = 65537;
        public const int LIBFPTR_PORT_BITS_8 = 8;
        public const int LIBFPTR_PORT_COM = 0;
        public const int LIBFPTR_PORT_PARITY_NO = 0;
        public const int LIBFPTR_PORT_SB_1 = 0;
        public const int LIBFPTR_PORT_TCPIP = 2;
        public const int LIBFPTR_PT_CASH = 0;
        public const int LIBFPTR_PT_CREDIT = 3;
        public const int LIBFPTR_PT_ELECTRONICALLY = 1;
        public const int LIBFPTR_PT_OTHER = 4;
        public const int LIBFPTR_PT_PREPAID = 2;
        public const int LIBFPTR_RT_CLOSE_SHIFT = 0;
        public const int LIBFPTR_RT_SELL = 1;
        public const int LIBFPTR_RT_SELL_RETURN = 2;
        public const int LIBFPTR_RT_X = 1;
        public const int LIBFPTR_SS_EXPIRED = 2;
        public const int LIBFPTR_TAX_NO = 6;
        public const int LIBFPTR_TAX_VAT0 = 5;
        public const int LIBFPTR_TAX_VAT10 = 2;
        public const int LIBFPTR_TAX_VAT110 = 4;
        public const int LIBFPTR_TAX_VAT120 = 8;
        public const int LIBFPTR_TAX_VAT20 = 7;
        public const int LIBFPTR_TT_ENVD = 8;
        public const int LIBFPTR_TT_ESN = 16;
        public const int LIBFPTR_TT_OSN = 1;
        public const int LIBFPTR_TT_PATENT = 32;
        public const int LIBFPTR_TT_USN_INCOME = 2;
        public const int LIBFPTR_TT_USN_INCOME_OUTCOME = 4;
    }
}
