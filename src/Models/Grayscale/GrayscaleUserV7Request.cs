/*
 * ApiRequest body with one user, a tenant id, a signature and a hash.
 */
using GodsEye.Classes.Communication;
using Newtonsoft.Json;

namespace GodsEye.Models.Grayscale;

public class GrayscaleUserV7Request : ApiRequest
{

    [JsonProperty("grayscaleUser")]
    public GrayscaleUser? GrayscaleUser { get; set; }

    [JsonProperty("tenantId")]
    public Guid? TenantId { get; set; }

    /// <summary>
    /// Has no JsonProperty, so Newtonsoft writes this as Signature. Newtonsoft's default
    /// case-insensitive matching still reads a lowercase signature key.
    /// </summary>
    public Classes.Signature Signature { get; set; } = new Classes.Signature();

    [JsonProperty("hash")]
    public string Hash { get; set; } = string.Empty;

}
