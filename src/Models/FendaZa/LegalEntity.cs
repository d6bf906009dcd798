using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.FendaZa
{
    /// <summary>
    /// A company that owns one or more clinics. Its Clinics list holds the child rows, while
    /// company-level contacts are carried in FormsOfContact as FocBroker rows keyed by
    /// LegalEntityId and are not mapped to a column here. AssociatedUserPowerLevel is also
    /// unmapped, so it reflects the requesting user's level for a single response and is never
    /// persisted. The Alt address fields hold a second-language copy of the matching primary field,
    /// and ProvinceOrState is stored as an int rather than an enum, so any province or state code
    /// mapping lives outside this type. Region decides which shard the row lives on, so it has to
    /// be set before the first save and kept the same for every child clinic and contact.
    /// </summary>
    public class LegalEntity
    {
        /// <summary>
        /// Primary key and foreign key
        /// </summary>
        [Key]
        [JsonProperty("legalEntityId")]
        public Guid? LegalEntityId { get; set; } = null!;
        /// <summary>
        /// Legal entity name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; } = null!;
        /// <summary>
        /// Street address line
        /// </summary>
        [JsonProperty("address")]
        public string? Address { get; set; } = null!;
        /// <summary>
        /// Alternative Street address line (French)
        /// </summary>
        [JsonProperty("addressAlt")]
        public string? AddressAlt { get; set; } = null!;
        /// <summary>
        /// City name
        /// </summary>
        [JsonProperty("city")]
        public string? City { get; set; } = null!;
        /// <summary>
        /// Alternative City name (French)
        /// </summary>
        [JsonProperty("cityAlt")]
        public string? CityAlt { get; set; } = null!;
        /// <summary>
        /// Province or U.S. state
        /// </summary>
        [JsonProperty("provinceOrState")]
        public int? ProvinceOrState { get; set; } = null!;
        /// <summary>
        /// Alternative Province or U.S. state (French)
        /// </summary>
        [JsonProperty("provinceOrStateAlt")]
        public int? ProvinceOrStateAlt { get; set; } = null!;
        /// <summary>
        /// Country enum
        /// </summary>
        [JsonProperty("country")]
        public Country? Country { get; set; } = null!;
        /// <summary>
        /// Alternative Country enum (French)
        /// </summary>
        [JsonProperty("countryAlt")]
        public Country? CountryAlt { get; set; } = null!;
        /// <summary>
        /// Zip code or postal code
        /// </summary>
        [JsonProperty("postalOrZipCode")]
        public string? PostalOrZipCode { get; set; } = null!;
        /// <summary>
        /// Alternative postal code or zip code (French)
        /// </summary>
        [JsonProperty("postalOrZipCodeAlt")]
        public string? PostalOrZipCodeAlt { get; set; } = null!;
        /// <summary>
        /// URL to the legal entity's logo image
        /// </summary>
        [JsonProperty("imageUrl")]
        public string? ImageUrl { get; set; } = null!;
        /// <summary>
        /// Freetext
        /// </summary>
        [JsonProperty("notes")]
        public string? Notes { get; set; } = null!;
        /// <summary>
        /// Created timestamp — always saved as UTC for easier filtering
        /// </summary>
        [JsonProperty("dateCreated")]
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// Last modified timestamp — always saved as UTC for easier filtering
        /// </summary>
        [JsonProperty("dateLastModified")]
        public DateTime DateLastModified { get; set; }
        /// <summary>
        /// Soft delete flag
        /// </summary>
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; } = false;
        /// <summary>
        /// Child clinics under this legal entity
        /// </summary>
        [JsonProperty("clinics")]
        public List<Clinic>? Clinics { get; set; } = null!;
        /// <summary>
        /// Company-level Forms of Contact (support inbox, main line) — brokers keyed by LegalEntityId
        /// </summary>
        [JsonProperty("formsOfContact")]
        [NotMapped]
        public List<FocBroker>? FormsOfContact { get; set; } = null!;
        /// <summary>
        /// Read only value. Not saved to database
        /// </summary>
        [JsonProperty("associatedUserPowerLevel")]
        [NotMapped]
        public PowerLevel? AssociatedUserPowerLevel { get; set; } = null!;
        /// <summary>
        /// Region — shard the row belongs to
        /// </summary>
        [JsonProperty("region")]
        public Region Region { get; set; }
        /// <summary>
        /// Subscription/billing level
        /// </summary>
        [JsonProperty("subscriptionType")]
        public ClinicSubscription SubscriptionType { get; set; }
        /// <summary>
        /// GreenRope ID
        /// </summary>
        [JsonProperty("greenRopeId")]
        public string? GreenRopeId { get; set; } = null!;
        /// <summary>
        /// In-house flag
        /// </summary>
        [JsonProperty("isInHouse")]
        public bool IsInHouse { get; set; } = false;
    }
}
