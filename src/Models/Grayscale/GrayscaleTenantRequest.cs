/*
 * Tenant request built on ApiRequest with an optional enabled flag, a deleted flag, a tenant id
 * and a full settings object, plus a signature and a hash.
 */
using GodsEye.Classes.Communication;
using Newtonsoft.Json;

namespace GodsEye.Models.Grayscale;

public class GrayscaleTenantRequest : ApiRequest
{
    /// <summary>
    /// Nullable, so a request can leave the enabled state unstated, while IsDeleted always has a
    /// value and is false by default.
    /// </summary>
    [JsonProperty("isEnabled")]
    public bool? IsEnabled { get; set; }
    
    [JsonProperty("isDeleted")]
    public bool IsDeleted { get; set; }
    
    [JsonProperty("tenantId")]
    public Guid? TenantId { get; set; }
    
    [JsonProperty("clinicSettings")]
    public GrayscaleClinicSettings? ClinicSettings { get; set; }
    
    [JsonProperty("signature")]
    public Classes.Signature Signature { get; set; } = new Classes.Signature();
    
    [JsonProperty("hash")]
    public string Hash { get; set; } = string.Empty;
}
