/*
 * ApiRequest body carrying one GrayscaleUser plus an optional CRM id and company name. Signature
 * and Hash start as a new object and an empty string, so they are not null by default.
 */
using GodsEye.Classes.Communication;
using Newtonsoft.Json;

namespace GodsEye.Models.Grayscale;

public class CreateGrayscaleUserRequest : ApiRequest
{
    [JsonProperty("grayscaleUser")]
    public GrayscaleUser? GrayscaleUser { get; set; }

    [JsonProperty("signature")]
    public Classes.Signature Signature { get; set; } = new Classes.Signature();

    [JsonProperty("hash")]
    public string Hash { get; set; } = string.Empty;

    [JsonProperty("crmId")]
    public string? CrmId { get; set; }

    [JsonProperty("crmCompanyName")]
    public string? CrmCompanyName { get; set; }
}
