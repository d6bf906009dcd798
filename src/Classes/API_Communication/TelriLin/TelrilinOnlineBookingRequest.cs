/*
 * Online booking request body; no property has a JsonProperty attribute, so every key follows the
 * serializer's default naming.
 */
using GodsEye.Classes.Communication;

namespace GodsEye.Classes.API_Communication.TelriLin;

public class TelrilinOnlineBookingRequest : ApiRequest
{
	public Guid? PracticeId { get; set; }

	public Guid? OnlineBookingProductKey { get; set; }

	public string? TokenName { get; set; }

	public Signature Signature { get; set; } = new Signature();

	public string Hash { get; set; } = string.Empty;
}
