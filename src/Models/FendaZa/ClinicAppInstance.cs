/*
 * Application instance attached to a clinic by ClinicId, with an integer app type, a product key,
 * an enabled flag, an optional custom domain, the last modifying user and created, modified and
 * deleted timestamps.
 */
using Newtonsoft.Json;

namespace GodsEye.Models.FendaZa;

public class ClinicAppInstance
{
    [JsonProperty("clinicAppInstanceId")]
    public Guid? ClinicAppInstanceId { get; set; }

    [JsonProperty("clinicId")]
    public Guid? ClinicId { get; set; }

    /// <summary>
    /// Non-nullable, so a missing appType deserializes as 0.
    /// </summary>
    [JsonProperty("appType")]
    public int AppType { get; set; }

    [JsonProperty("productKey")]
    public Guid? ProductKey { get; set; }

    [JsonProperty("isEnabled")]
    public bool IsEnabled { get; set; }
    
    [JsonProperty("customDomain")]
    public string? CustomDomain { get; set; }
    
    [JsonProperty("lastModifiedByUser")]
    public string? LastModifiedByUser { get; set; }

    [JsonProperty("dateCreated")]
    public DateTime? DateCreated { get; set; }

    [JsonProperty("dateLastModified")]
    public DateTime? DateLastModified { get; set; }

    [JsonProperty("dateDeleted")]
    public DateTime? DateDeleted { get; set; }
}
