using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.FendaZa.Provider
{
    /// <summary>
    /// CDANET Credential required to use insurance software
    /// </summary>
    public class CdanetCredential
    {
        /// <summary>
        /// Primary key
        /// </summary>
        [JsonProperty("cdanetCredentialId")]
        public Guid? CdanetCredentialId { get; set; } = null!;
        /// <summary>
        /// Foreign key
        /// </summary>
        [JsonProperty("providerCredentialsId")]
        public Guid ProviderCredentialsId { get; set; } = Guid.Empty;
        /// <summary>
        /// Free text, as written on the CDA provider card
        /// </summary>
        [JsonProperty("providerNumber")]
        public string ProviderNumber { get; set; } = null!;
        /// <summary>
        /// Province/state the provider number is official for
        /// </summary>
        [JsonProperty("provinceOrState")]
        public int ProvinceOrState { get; set; }
        /// <summary>
        /// Professional (dentist) or Facility (clinic)
        /// </summary>
        [JsonProperty("type")]
        public CdanetType Type { get; set; }
    }
}
