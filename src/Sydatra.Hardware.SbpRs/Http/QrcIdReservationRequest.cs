using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Sydatra.Hardware.SbpRs.Http;

/// <summary>
/// Request to reserve QR code identifiers and static QR code images..
/// </summary>
public class QrcIdReservationRequest : BaseRequest
{
    /// <summary>
    /// Initializes a new instance of the QrcIdReservationRequest class.
    /// </summary>
    /// <param name="sourceId">Source identifier within the trader (order identifier in the store system).</param>
    /// <param name="quantity">Number of QR code identifiers to reserve.</param>
    public QrcIdReservationRequest(string sourceId, int quantity)
        : base(sourceId)
    {
        Quantity = quantity;
    }

    /// <summary>
    /// Gets or sets number of QR code identifiers to reserve.
    /// </summary>
    [JsonProperty("quantity"), MaxLength(5)]
    public int Quantity { get; set; }
}
