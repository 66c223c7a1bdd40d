/*
 * Creates a CashCode bill validator from the settings' port and baud rate, and only accepts
 * settings whose driver is CashCode.
 */
namespace Sydatra.Hardware.BillValidator
{
    public class CashCodeBillValidatorFactory : BillValidatorFactoryBase
    {
        public override bool CanCreate(IBillValidatorSettings settings) => settings.Driver == BillValidatorDriver.CashCode;

        protected override IBillValidator CreateInternal(IBillValidatorSettings settings)
        {
            return new CashCodeBillValidator(settings.Port, settings.BaudRate);
        }
    }
}
