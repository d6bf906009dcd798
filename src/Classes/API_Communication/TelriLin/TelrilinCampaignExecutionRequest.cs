/*
 * Request body wrapping one filter, serialized under the key campaignExecutionFiler, so renaming
 * that attribute changes what the receiving service sees.
 */
using GodsEye.Classes.Communication;
using GodsEye.Models.API_Communication.TelriLin;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.TelriLin;

public class TelrilinCampaignExecutionRequest : ApiRequest
{
	[JsonProperty("campaignExecutionFiler")]
	public CampaignExecutionFilter? CampaignExecutionFiler { get; set; }

	public Signature Signature { get; set; } = new Signature();

	public string Hash { get; set; } = string.Empty;
}
