/*
 * User of one tenant, holding a CognitoUserId, login method, title, role, contact details,
 * favourite template ids and display preferences. It also has a block of NotMapped fields that
 * only travel in JSON: tokens, device keys, MFA codes, session, challenge type, status, error text
 * and failure flags. The string fields in that block start as empty strings, so they are not null
 * unless a payload sends null or code assigns it.
 */
using static GodsEye.Classes.AWSCognito;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.Grayscale;

public class GrayscaleUser
{
    [JsonProperty("grayscaleUserId")]
    public Guid? GrayscaleUserId { get; set; }

    [JsonProperty("cognitoUserId")]
    public Guid? CognitoUserId { get; set; }

    [JsonProperty("loginMethod")]
    public LoginMethod LoginMethod { get; set; }

    /// <summary>
    /// Non-nullable, so a missing tenantId reads as Guid.Empty.
    /// </summary>
    [JsonProperty("tenantId")]
    public Guid TenantId { get; set; }

    [JsonProperty("username")]
    public string? Username { get; set; }

    /// <summary>
    /// No initializer, so FirstName and LastName are null when absent despite their non-nullable
    /// declarations.
    /// </summary>
    [JsonProperty("firstName")]
    public string FirstName { get; set; }

    [JsonProperty("lastName")]
    public string LastName { get; set; }

    [JsonProperty("title")]
    public FormalTitle Title { get; set; }

    [JsonProperty("role")]
    public GrayscaleUserRole Role { get; set; }

    [JsonProperty("email")]
    public string? Email { get; set; }

    [JsonProperty("phone")]
    public string? Phone { get; set; }

    /// <summary>
    /// Starts as an empty list that Newtonsoft fills when the key is present; it becomes null only
    /// if null is sent or assigned.
    /// </summary>
    [JsonProperty("favouriteTemplateIds")]
    public List<Guid> FavouriteTemplateIds { get; set; } = new List<Guid>();

    /// <summary>
    /// Defaults to true when isEnabled is absent.
    /// </summary>
    [JsonProperty("isEnabled")]
    public bool IsEnabled { get; set; } = true;

    [JsonProperty("dateDeleted")]
    public DateTime? DateDeleted { get; set; }

    [JsonProperty("dateCreated")]
    public DateTime DateCreated { get; set; }

    [JsonProperty("dateLastModified")]
    public DateTime DateLastModified { get; set; }

    [JsonProperty("magnifyImages")]
    public bool MagnifyImages { get; set; }

    [JsonProperty("darkMode")]
    public bool DarkMode { get; set; }

    [JsonProperty("evberexUserId")]
    public Guid? EvberexUserId { get; set; }

    [JsonProperty("clinicId")]
    public Guid? ClinicId { get; set; }

    [NotMapped]
    [JsonProperty("accessToken")]
    public string AccessToken { get; set; } = string.Empty;

    [NotMapped]
    [JsonProperty("refreshToken")]
    public string RefreshToken { get; set; } = string.Empty;

    [NotMapped]
    [JsonProperty("deviceKey")]
    public string DeviceKey { get; set; } = string.Empty;

    [NotMapped]
    [JsonProperty("deviceGroupKey")]
    public string DeviceGroupKey { get; set; } = string.Empty;

    [NotMapped]
    [JsonProperty("mfaSecretCode")]
    public string MfaSecretCode { get; set; } = string.Empty;

    [NotMapped]
    [JsonProperty("desktopMfaSecretCode")]
    public string DesktopMfaSecretCode { get; set; } = string.Empty;

    [NotMapped]
    [JsonProperty("mfaValidationCode")]
    public string MfaValidationCode { get; set; } = string.Empty;

    [NotMapped]
    [JsonProperty("session")]
    public string Session { get; set; } = string.Empty;

    /// <summary>
    /// Enum from the statically imported AWSCognito class; its zero value applies when absent.
    /// </summary>
    [NotMapped]
    [JsonProperty("authChallenge")]
    public AWSChallengeType AuthChallenge { get; set; }

    [NotMapped]
    [JsonProperty("status")]
    public string Status { get; set; } = string.Empty;

    [NotMapped]
    [JsonProperty("errorMessage")]
    public string ErrorMessage { get; set; } = string.Empty;

    /// <summary>
    /// Nullable yet initialized to false, so null appears only when it is sent or set explicitly.
    /// </summary>
    [NotMapped]
    [JsonProperty("wasDisabled")]
    public bool? WasDisabled { get; set; } = false;

    [NotMapped]
    [JsonProperty("tooManyFailedAttempts")]
    public bool TooManyFailedAttempts { get; set; }

    [NotMapped]
    [JsonProperty("spoofedClinicName")]
    public string? SpoofedClinicName { get; set; }
}
