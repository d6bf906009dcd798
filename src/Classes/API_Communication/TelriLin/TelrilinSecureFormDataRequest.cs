/*
 * Request body with a nullable secure form filter and a nullable list of secure forms; Signature
 * and Hash start non-null and use default naming.
 */
using GodsEye.Classes.Communication;
using GodsEye.Models.TelriLin;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.TelriLin;

public class TelrilinSecureFormDataRequest : ApiRequest
{
	[JsonProperty("secureFormGetFilter")]
	public SecureFormGetFilter? SecureFormGetFilter { get; set; }

	[JsonProperty("secureForms")]
	public List<SecureForm>? SecureForms { get; set; }

	public Signature Signature { get; set; } = new Signature();

	public string Hash { get; set; } = string.Empty;
}
