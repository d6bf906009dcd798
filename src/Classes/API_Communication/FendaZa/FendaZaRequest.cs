/*
 * Shared request body for FendaZa calls, carrying a legal entity id, new user details and a user
 * id; Signature and Hash start as a new object and an empty string.
 */
using GodsEye.Classes.Communication;
using GodsEye.Models.FendaZa;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.FendaZa;

public class FendaZaRequest : ApiRequest
{
	[JsonProperty("legalEntityId")]
	public Guid? LegalEntityId { get; set; }

	[JsonProperty("newUser")]
	public UserSignup? NewUser { get; set; }

	[JsonProperty("cognitoUserId")]
	public Guid? CognitoUserId { get; set; }

	[JsonProperty("signature")]
	public Signature Signature { get; set; } = new Signature();

	[JsonProperty("hash")]
	public string Hash { get; set; } = string.Empty;
}
