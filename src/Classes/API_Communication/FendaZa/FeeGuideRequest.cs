/*
 * Request body for fee guide and procedure code calls, whose JSON keys come from each JsonProperty
 * attribute; Signature and Hash start as a new object and an empty string, so neither is null
 * unless reassigned.
 */
using GodsEye.Classes.Communication;
using GodsEye.Models;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.FendaZa;

public class FeeGuideRequest : ApiRequest
{
	[JsonProperty("feeGuides")]
	public List<FeeGuide>? FeeGuides { get; set; }

	[JsonProperty("procedureCodes")]
	public List<ProcedureCode>? ProcedureCodes { get; set; }

	[JsonProperty("modifiedByUsername")]
	public string? ModifiedByUsername { get; set; }

	[JsonProperty("feeGuideFilter")]
	public FeeGuideFilter? FeeGuideFilter { get; set; }

	[JsonProperty("procedureCodeFilter")]
	public ProcedureCodeFilter? ProcedureCodeFilter { get; set; }

	[JsonProperty("signature")]
	public Signature Signature { get; set; } = new();

	[JsonProperty("hash")]
	public string Hash { get; set; } = string.Empty;
}
