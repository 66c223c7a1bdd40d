/*
 * Selects which sector key ICardReader.Authorization checks; KeyA is 0.
 */
namespace Sydatra.Hardware.CardReader
{
    public enum KeyType
    {
        /// <summary>
        /// Ключ А
        /// </summary>
        KeyA,
        /// <summary>
        /// Ключ В
        /// </summary>
        KeyB
    }
}
