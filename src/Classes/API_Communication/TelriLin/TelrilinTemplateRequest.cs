/*
 * Request body with a nullable template list plus Signature and Hash, all keyed by the
 * serializer's default naming.
 */
using GodsEye.Classes.Communication;
using GodsEye.Models.TelriLin;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.TelriLin;

public class TelrilinTemplateRequest : ApiRequest
{
	public List<TelrilinTemplate>? Templates { get; set; }

	public Signature Signature { get; set; } = new Signature();

	public string Hash { get; set; } = string.Empty;
}
