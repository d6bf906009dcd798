using Newtonsoft.Json;

namespace GodsEye.Models.FendaZa.Provider
{
    /// <summary>
    /// Dental license number to include in provider insurance reports
    /// </summary>
    public class DentalLicenseNumber
    {
        /// <summary>
        /// Primary key
        /// </summary>
        [JsonProperty("dentalLicenseNumberId")]
        public Guid? DentalLicenseNumberId { get; set; } = null!;
        /// <summary>
        /// Foreign key
        /// </summary>
        [JsonProperty("providerCredentialsId")]
        public Guid? ProviderCredentialsId { get; set; } = null!;
        /// <summary>
        /// License number. Required
        /// </summary>
        [JsonProperty("licenseNumber")]
        public string LicenseNumber { get; set; } = null!;
        /// <summary>
        /// Province the license is listed under. Required
        /// </summary>
        [JsonProperty("provinceOrState")]
        public int ProvinceOrState { get; set; }
    }
}
