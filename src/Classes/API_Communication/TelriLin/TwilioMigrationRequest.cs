/*
 * Request body wrapping one conversation migration record; unlike Signature and Hash, that record
 * is not initialised and stays null until a caller sets it.
 */
using GodsEye.Classes.Communication;
using GodsEye.Models.SMS_Conversations;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.TelriLin;

public class TwilioMigrationRequest : ApiRequest
{
	[JsonProperty("twilioConversationMigration")]
	public TwilioConversationMigration TwilioConversationMigration { get; set; }

	public Signature Signature { get; set; } = new Signature();

	public string Hash { get; set; } = string.Empty;
}
