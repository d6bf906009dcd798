using GodsEye.Models.Grayscale;
using GodsEye.Models.FendaZa.Provider;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.FendaZa
{
    /// <summary>
    /// A staff login tied to one legal entity and, optionally, a home clinic. UserId carries the
    /// same value as CognitoUserId, so keep the two equal when creating a user. Status and
    /// AccessToken are unmapped and never written to the database; they are filled only for
    /// responses. ClinicAssignments, GrayscaleUser and ProviderCredentials are unmapped as well, so
    /// saving a User does not save them and they must be loaded and stored on their own. IsEnabled
    /// defaults to true, so a new user can log in unless it is turned off, while IsDeleted rows are
    /// kept for soft delete but never returned to the client. LoginMethod decides whether Email or
    /// Phone is the field used for authentication, and changing it takes effect the next time the
    /// user logs in. UserSettings is a separate row with one per user, linked through its UserId.
    /// </summary>
    public class User
    {
        /// <summary>
        /// Primary key.  Has the same value as the cognitoUserId, but is renamed to make database readability simpler
        /// </summary>
        [Key]
        [JsonProperty("userId")]
        public Guid? UserId { get; set; } = null!;
        /// <summary>
        /// Foreign key
        /// </summary>
        [JsonProperty("legalEntityId")]
        public Guid? LegalEntityId { get; set; } = null!;
        /// <summary>
        /// Foreign key
        /// </summary>
        [JsonProperty("clinicId")]
        public Guid? ClinicId { get; set; } = null!;
        /// <summary>
        /// Username
        /// </summary>
        [JsonProperty("username")]
        public string? Username { get; set; } = null!;
        /// <summary>
        /// The user's email address. Used for password authentication.
        /// </summary>
        [JsonProperty("email")]
        public string? Email { get; set; } = null!;
        /// <summary>
        /// User's phone number.  Used in SMS only login methods
        /// </summary>
        [JsonProperty("phone")]
        public string? Phone { get; set; } = null!;
        /// <summary>
        /// Usually read-only data.  Not written to database
        /// </summary>
        [JsonProperty("status")]
        [NotMapped]
        public string? Status { get; set; } = null!;
        /// <summary>
        /// Read only.  Not written to database
        /// </summary>
        [JsonProperty("accessToken")]
        [NotMapped]
        public string? AccessToken { get; set; } = null!;
        /// <summary>
        /// First name
        /// </summary>
        [JsonProperty("firstName")]
        public string? FirstName { get; set; } = null!;
        /// <summary>
        /// Last name
        /// </summary>
        [JsonProperty("lastName")]
        public string? LastName { get; set; } = null!;
        /// <summary>
        /// Preferred First name
        /// </summary>
        [JsonProperty("preferredName")]
        public string? PreferredName { get; set; } = null!;
        /// <summary>
        /// Strictly internal notes about the user
        /// </summary>
        [JsonProperty("notes")]
        public string? Notes { get; set; } = null!;
        /// <summary>
        /// Login method. The next time the user logs in the layout is changed to the correct login flow
        /// </summary>
        [JsonProperty("loginMethod")]
        public LoginMethod LoginMethod { get; set; }
        /// <summary>
        /// Clinic assignments of the user
        /// </summary>
        [JsonProperty("clinicAssignments")]
        [NotMapped]
        public List<ClinicAssignment>? ClinicAssignments { get; set; } = null!;
        /// <summary>
        /// PowerLevel of the user
        /// </summary>
        [JsonProperty("powerLevel")]
        public PowerLevel PowerLevel { get; set; }
        /// <summary>
        /// Created timestamp - Always saved as UTC. For easier filtering later
        /// </summary>
        [JsonProperty("dateCreated")]
        public DateTime? DateCreated { get; set; } = null!;
        /// <summary>
        /// Last modified timestamp - Always saved as UTC. For easier filtering later
        /// </summary>
        [JsonProperty("dateLastModified")]
        public DateTime? DateLastModified { get; set; } = null!;
        /// <summary>
        /// User's cognito profile id
        /// </summary>
        [JsonProperty("cognitoUserId")]
        public Guid? CognitoUserId { get; set; } = null!;
        /// <summary>
        /// Soft deleted records. Never returned to the client
        /// </summary>
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; } = false;
        /// <summary>
        /// FormalTitle enumeration. e.g., Dr, Sir, Mr, Mrs, Ms, etc
        /// </summary>
        [JsonProperty("title")]
        public FormalTitle Title { get; set; }
        /// <summary>
        /// Pronoun enumeration. e.g., He, She, Him, Her, Them, Their
        /// </summary>
        [JsonProperty("pronoun")]
        public Pronoun Pronoun { get; set; }
        /// <summary>
        /// Indicates if the user is currently able to login to the service
        /// </summary>
        [JsonProperty("isEnabled")]
        public bool IsEnabled { get; set; } = true;
        /// <summary>
        /// User settings — display preferences synced across devices
        /// </summary>
        [JsonProperty("userSettings")]
        public UserSettings? UserSettings { get; set; } = null!;
        /// <summary>
        /// Scheduling user profile — null if this user isn't linked to a Grayscale scheduling user
        /// </summary>
        [NotMapped]
        [JsonProperty("grayscaleUser")]
        public Models.Grayscale.GrayscaleUser? GrayscaleUser { get; set; } = null!;
        /// <summary>
        /// Provider credentials attached to this user. Usually null unless the user is a Dentist
        /// </summary>
        [JsonProperty("providerCredentials")]
        [NotMapped]
        public ProviderCredentials? ProviderCredentials { get; set; } = null!;
    }
}
