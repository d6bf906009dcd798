/*
 * Request body holding a list of conversation ids and an account sid; Signature and Hash lack
 * JsonProperty, so they use default naming.
 */
using GodsEye.Classes.Communication;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.TelriLin;

public class PurgeConversationRequest : ApiRequest
{
	[JsonProperty("conversationIds")]
	public List<string>? ConversationIds { get; set; }

	[JsonProperty("accountSid")]
	public string? AccountSid { get; set; }

	public Signature Signature { get; set; } = new Signature();

	public string Hash { get; set; } = string.Empty;
}
