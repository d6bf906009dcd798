/*
 * Request body naming one clinic; Signature and Hash carry no JsonProperty, so the serializer's
 * default naming sets their keys.
 */
using Newtonsoft.Json;
using GodsEye.Classes.Communication;

namespace GodsEye.Classes.API_Communication.FendaZa;

public class FendaZaDeletePracticeRequest : ApiRequest
{
	[JsonProperty("clinicId")]
	public Guid? ClinicId { get; set; }

	public Signature Signature { get; set; } = new Signature();

	public string Hash { get; set; } = string.Empty;

}
