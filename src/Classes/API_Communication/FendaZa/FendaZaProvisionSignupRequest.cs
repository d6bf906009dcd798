/*
 * Adds a signup payload to the fields inherited from FendaZaRequest.
 */
using GodsEye.Models.FendaZa;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.FendaZa;

public class FendaZaProvisionSignupRequest : FendaZaRequest
{
	[JsonProperty("signupRequest")]
	public SignupRequest? SignupRequest { get; set; }
}
