/*
 * Per-tenant clinic settings covering the tooth numbering system, the default dentition view, the
 * image export format, patient age thresholds and feature flags. The main admin and the admin list
 * travel in JSON only.
 */
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.Grayscale;

public class GrayscaleClinicSettings
{
    [JsonProperty("grayscaleClinicSettingsId")]
    public Guid? GrayscaleClinicSettingsId { get; set; }

    [JsonProperty("tenantId")]
    public Guid TenantId { get; set; }

    [JsonProperty("crmId")]
    public string CrmId { get; set; }

    [JsonProperty("name")]
    public string? Name { get; set; }

    /// <summary>
    /// Newtonsoft keeps initializer values for keys absent from the payload, so a missing
    /// teethNumbering stays international and a missing isActive stays true.
    /// </summary>
    [JsonProperty("teethNumbering")]
    public ToothNumberSystem TeethNumbering { get; set; } = ToothNumberSystem.international;

    [JsonProperty("address")]
    public string? Address { get; set; }

    /// <summary>
    /// Non-nullable enum; it takes its zero value when absent.
    /// </summary>
    [JsonProperty("defaultTeethNumberView")]
    public Dentition DefaultTeethNumberView { get; set; }

    [JsonProperty("isActive")]
    public bool IsActive { get; set; } = true;

    /// <summary>
    /// Non-nullable, so an omitted dateCreated leaves DateTime.MinValue.
    /// </summary>
    [JsonProperty("dateCreated")]
    public DateTime DateCreated { get; set; }

    [JsonProperty("dateDeleted")]
    public DateTime? DateDeleted { get; set; }

    [JsonProperty("imageExportFormat")]
    public GrayscaleImageExt ImageExportFormat { get; set; }

    /// <summary>
    /// The initializers survive deserialization when a key is absent. For example, a payload
    /// without pediatricPatientAge or adultPatientAge yields 10 and 23.
    /// </summary>
    [JsonProperty("pediatricPatientAge")]
    public int PediatricPatientAge { get; set; } = 10;

    [JsonProperty("adultPatientAge")]
    public int AdultPatientAge { get; set; } = 23;

    [JsonProperty("hasBetterDiagnostics")]
    public bool HasBetterDiagnostics { get; set; }

    /// <summary>
    /// NotMapped: MainAdmin and Admins are carried in JSON but are not stored with the settings
    /// row.
    /// </summary>
    [NotMapped]
    [JsonProperty("mainAdmin")]
    public GrayscaleUser? MainAdmin { get; set; }

    [NotMapped]
    [JsonProperty("admins")]
    public List<GrayscaleUser>? Admins { get; set; }
}
