/*
 * Request body built on ApiRequest that names a clinic and an optional app type or carries a whole
 * instance, along with the modifying user, a signature and a hash.
 */
using GodsEye.Classes.Communication;
using Newtonsoft.Json;

namespace GodsEye.Models.FendaZa;

public class ClinicAppInstanceRequest : ApiRequest
{
    [JsonProperty("clinicId")]
    public Guid? ClinicId { get; set; }

    /// <summary>
    /// Nullable, unlike ClinicAppInstance.AppType, so a request can leave the type out.
    /// </summary>
    [JsonProperty("appType")]
    public int? AppType { get; set; }

    [JsonProperty("instance")]
    public ClinicAppInstance? Instance { get; set; }

    [JsonProperty("lastModifiedByUser")]
    public string? LastModifiedByUser { get; set; }
    
    /// <summary>
    /// Signature starts as a new object and Hash as an empty string, so neither is null unless it
    /// is set to null.
    /// </summary>
    [JsonProperty("signature")]
    public Classes.Signature Signature { get; set; } = new Classes.Signature();
    
    [JsonProperty("hash")]
    public string Hash { get; set; } = string.Empty;
}
