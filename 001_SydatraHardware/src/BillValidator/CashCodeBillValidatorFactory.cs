namespace Sydatra.Hardware.BillValidator
{
    public class CashCodeBillValidatorFactory : BillValidatorFactoryBase
    {
        public override bool CanCreate(IBillValidatorSettings settings) => settings.Type == BillValidatorType.CashCode;

        protected override IBillValidator CreateInternal(IBillValidatorSettings settings)
        {
            return new CashCodeBillValidator(settings.Port, settings.BaudRate);
        }
    }
}
