using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.FendaZa.Provider
{
    /// <summary>
    /// Provider (doctor or dentist) credentials required to use the insurance software
    /// </summary>
    public class ProviderCredentials
    {
        /// <summary>
        /// Primary key
        /// </summary>
        [JsonProperty("providerCredentialsId")]
        public Guid? ProviderCredentialsId { get; set; } = null!;
        /// <summary>
        /// Foreign key  of Cognito queried UserId
        /// </summary>
        [JsonProperty("cognitoUserId")]
        public Guid? CognitoUserId { get; set; } = null!;
        /// <summary>
        /// Other providers with which the credentials are shared
        /// </summary>
        [JsonProperty("grantedEditAccess")]
        public List<ProviderCredentialsEditAccess> GrantedEditAccess { get; set; } = null!;
        /// <summary>
        /// Dental license numbers (one per province)
        /// </summary>
        [JsonProperty("licenseNumbers")]
        public List<DentalLicenseNumber> LicenseNumbers { get; set; } = null!;
        /// <summary>
        /// CDANET credentials (one Professional, one Facility per province/state)
        /// </summary>
        [JsonProperty("cdanetCredentials")]
        public List<CdanetCredential> CdanetCredentials { get; set; } = null!;
        /// <summary>
        /// ACDQ provider number
        /// </summary>
        [JsonProperty("acdqProviderNumber")]
        public string AcdqProviderNumber { get; set; } = null!;
        /// <summary>
        /// RAMQ (Quebec) provider number. Empty for non-Quebec dentists
        /// </summary>
        [JsonProperty("ramqProviderNumber")]
        public string RamQProviderNumber { get; set; } = null!;
        /// <summary>
        /// RAMQ provider type
        /// </summary>
        [JsonProperty("ramqProviderType")]
        public RamqProviderType? RamqProviderType { get; set; } = null!;
        /// <summary>
        /// PEI provider number
        /// </summary>
        [JsonProperty("peiProviderNumber")]
        public string PeiProviderNumber { get; set; } = null!;
        /// <summary>
        /// PEI location number
        /// </summary>
        [JsonProperty("peiLocationNumber")]
        public string PeiLocationNumber { get; set; } = null!;
        /// <summary>
        /// MCP provider number
        /// </summary>
        [JsonProperty("mcpProviderNumber")]
        public string McpProviderNumber { get; set; } = null!;
        /// <summary>
        /// MCP payee number
        /// </summary>
        [JsonProperty("mcpPayeeNumber")]
        public string McpPayeeNumber { get; set; } = null!;
        /// <summary>
        /// Social security number
        /// </summary>
        [JsonProperty("ssn")]
        public string Ssn { get; set; } = null!;
        /// <summary>
        /// The provider's tax id
        /// </summary>
        [JsonProperty("tin")]
        public string Tin { get; set; } = null!;
        /// <summary>
        /// Individual National Provider Identifier
        /// </summary>
        [JsonProperty("individualNpi")]
        public string IndividualNpi { get; set; } = null!;
        /// <summary>
        /// Group National Provider Identifier
        /// </summary>
        [JsonProperty("groupNpi")]
        public string GroupNpi { get; set; } = null!;
        /// <summary>
        /// Additional provider identifier (free text)
        /// </summary>
        [JsonProperty("additionalProviderId")]
        public string AdditionalProviderId { get; set; } = null!;
        /// <summary>
        /// DEA number
        /// </summary>
        [JsonProperty("deaNumber")]
        public string DeaNumber { get; set; } = null!;
        /// <summary>
        /// Emdeon EDI facility id
        /// </summary>
        [JsonProperty("emdeonFacilityId")]
        public string EmdeonFacilityId { get; set; } = null!;
        /// <summary>
        /// How the provider is identified on Emdeon's side
        /// </summary>
        [JsonProperty("emdeonProviderIdentificationType")]
        public EmdeonProviderIdentificationType? EmdeonProviderIdentificationType { get; set; } = null!;
        /// <summary>
        /// Emdeon non-person entity group name
        /// </summary>
        [JsonProperty("emdeonNonpersonEntityGroupName")]
        public string EmdeonNonpersonEntityGroupName { get; set; } = null!;
        /// <summary>
        /// Emdeon tax id type
        /// </summary>
        [JsonProperty("emdeonTaxIdType")]
        public EmdeonTaxIdType? EmdeonTaxIdType { get; set; } = null!;
    }
}
