/*
 * Picks and builds the ICardDispenser for a settings object by its Type. CanCreate names the five
 * supported types, and CreateInternal builds the matching dispenser. Only the Crt type uses the
 * injected card reader factories, to give that dispenser an optional reader.
 */
using Sydatra.Hardware.CardReader;

namespace Sydatra.Hardware.CardDispenser;

public class CardDispenserFactory : CardDispenserFactoryBase
{
    /// <summary>
    /// Card reader factories from the caller. They are only enumerated when a Crt dispenser with a
    /// reader is built.
    /// </summary>
    private readonly IEnumerable<ICardReaderFactory> _cardReaderFactorys;

    public CardDispenserFactory(IEnumerable<ICardReaderFactory> cardReaderFactorys)
    {
        _cardReaderFactorys = cardReaderFactorys;
    }

    /// <summary>
    /// Keep this list in step with the switch in CreateInternal. A type accepted here but not
    /// handled there lands in the InvalidOperationException branch.
    /// </summary>
    public override bool CanCreate(ICardDispenserSettings settings)
    {
        return settings.Type switch
        {
            CardDispenserType.Virtual => true,
            CardDispenserType.CardVending => true,
            CardDispenserType.Pointman => true,
            CardDispenserType.Crt => true,
            CardDispenserType.Crt571 => true,
            _ => false
        };
    }

    protected override ICardDispenser CreateInternal(ICardDispenserSettings settings)
    {
        if (settings == null)
        {
            throw new ArgumentNullException(nameof(settings));
        }

        switch (settings.Type)
        {
            case CardDispenserType.Virtual:
                return new VirtualCardDispenser();
            case CardDispenserType.CardVending:
                return new CardVendingDispenser(settings);
            case CardDispenserType.Pointman:
                return new PointmanCardDispenser(settings);
            case CardDispenserType.Crt:
            {
                // The reader comes from the first factory whose CanCreate accepts the reader
                // settings, and LINQ First throws InvalidOperationException if none does. If
                // HasCardReader is false or the reader settings are null, the dispenser gets a
                // null reader.
                var cardReader = settings.HasCardReader && settings.CardReader != null
                    ? _cardReaderFactorys.First(b => b.CanCreate(settings.CardReader)).Create(settings.CardReader)
                    : null;

                return new CrtCardDispenser(settings, cardReader);
            }
            case CardDispenserType.Crt571:
                return new Crt571CardDispenser(settings);
            default:
                throw new InvalidOperationException(
                    string.Format(Properties.Resources.Unknown_card_dispenser_type_0, settings.Type));
        }
    }
}
