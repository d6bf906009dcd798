/*
 * Clinic record that is mapped to a database table through data annotations and to JSON through
 * Newtonsoft names. It carries a primary and an alternate address, several external clinic
 * identifiers, web links, brand colours, contact forms and user assignments. The ClinicAssignment
 * list holds per-user roles and access flags, and each entry also carries a ClinicId.
 * FormsOfContact travels only in JSON. Nullable properties stay null when a payload omits them,
 * while the non-nullable IsDeleted, Specialization and Region fall back to false and to their
 * enums' zero values.
 */
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.FendaZa
{
    public class Clinic
    {
        /// <summary>
        /// Primary key; it is nullable, so a newly built instance has no key until one is assigned.
        /// </summary>
        [Key]
        [JsonProperty("clinicId")]
        public Guid? ClinicId { get; set; }

        [JsonProperty("legalEntityId")]
        public Guid? LegalEntityId { get; set; }

        [JsonProperty("name")]
        public string? Name { get; set; }

        [JsonProperty("address")]
        public string? Address { get; set; }

        [JsonProperty("addressAlt")]
        public string? AddressAlt { get; set; }

        [JsonProperty("city")]
        public string? City { get; set; }

        [JsonProperty("cityAlt")]
        public string? CityAlt { get; set; }

        /// <summary>
        /// Province or state is a plain integer code, whereas Country uses the Country enum; each
        /// Alt property mirrors the matching primary address property field for field.
        /// </summary>
        [JsonProperty("provinceOrState")]
        public int? ProvinceOrState { get; set; }

        [JsonProperty("provinceOrStateAlt")]
        public int? ProvinceOrStateAlt { get; set; }

        [JsonProperty("country")]
        public Country? Country { get; set; }

        [JsonProperty("countryAlt")]
        public Country? CountryAlt { get; set; }

        [JsonProperty("postalOrZipCode")]
        public string? PostalOrZipCode { get; set; }

        [JsonProperty("postalOrZipCodeAlt")]
        public string? PostalOrZipCodeAlt { get; set; }

        [JsonProperty("imageUrl")]
        public string? ImageUrl { get; set; }

        [JsonProperty("notes")]
        public string? Notes { get; set; }

        /// <summary>
        /// Plain bool, so a payload without isDeleted deserializes as false.
        /// </summary>
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }

        [JsonProperty("dateCreated")]
        public DateTime? DateCreated { get; set; }

        [JsonProperty("dateLastModified")]
        public DateTime? DateLastModified { get; set; }

        [JsonProperty("specialization")]
        public DentalSpecialization Specialization { get; set; }

        [JsonProperty("preferredFeeGuideId")]
        public Guid? PreferredFeeGuideId { get; set; }
        
        [JsonProperty("cdanetClinicId")]
        public string? CdanetClinicId { get; set; }

        [JsonProperty("cdhanetOfficeNumber")]
        public string? CdhanetOfficeNumber { get; set; }

        [JsonProperty("dacnetClinicId")]
        public string? DacnetClinicId { get; set; }

        [JsonProperty("acdqClinicId")]
        public string? AcdqClinicId { get; set; }

        [JsonProperty("websiteUrl")]
        public string? WebsiteUrl { get; set; }

        [JsonProperty("facebookUrl")]
        public string? FacebookUrl { get; set; }

        [JsonProperty("instagramUrl")]
        public string? InstagramUrl { get; set; }

        [JsonProperty("xUrl")]
        public string? XUrl { get; set; }

        [JsonProperty("youTubeUrl")]
        public string? YouTubeUrl { get; set; }

        [JsonProperty("primaryBrandColor")]
        public string? PrimaryBrandColor { get; set; }

        [JsonProperty("secondaryBrandColor")]
        public string? SecondaryBrandColor { get; set; }

        [JsonProperty("primaryBrandTextColor")]
        public string? PrimaryBrandTextColor { get; set; }

        /// <summary>
        /// NotMapped excludes this list from the database mapping, but Newtonsoft still reads and
        /// writes it under formsOfContact.
        /// </summary>
        [JsonProperty("formsOfContact")]
        [NotMapped]
        public List<FocBroker>? FormsOfContact { get; set; }

        /// <summary>
        /// Mapped collection of user assignments for this clinic; each ClinicAssignment also holds
        /// its own ClinicId.
        /// </summary>
        [JsonProperty("clinicAssignments")]
        public List<ClinicAssignment>? ClinicAssignments { get; set; }

        /// <summary>
        /// Non-nullable enum, so an omitted region reads as the enum's zero value.
        /// </summary>
        [JsonProperty("region")]
        public Region Region { get; set; }
    }
}
