using Newtonsoft.Json;

namespace GodsEye.Models.FendaZa
{
    /// <summary>
    /// Result reported back by the signup/provision handler. "Succeeded" means the LegalEntity/Clinic/ServiceType rows were inserted.
    /// </summary>
    public class SignupProvisionResult
    {
        /// <summary>
        /// Whether the company/clinic rows were inserted
        /// </summary>
        [JsonProperty("succeeded")]
        public bool Succeeded { get; set; } = false;
        /// <summary>
        /// The generated LegalEntityId for reuse in later provisioning. Null when Succeeded is false
        /// </summary>
        [JsonProperty("legalEntityId")]
        public Guid? LegalEntityId { get; set; } = null!;
        /// <summary>
        /// True when this request matched an existing legal entity and the existing LegalEntityId was returned instead of a new one
        /// </summary>
        [JsonProperty("reusedExistingIdentity")]
        public bool ReusedExistingIdentity { get; set; } = false;
        /// <summary>
        /// Error detail when Succeeded is false
        /// </summary>
        [JsonProperty("error")]
        public string? Error { get; set; } = null!;
    }
}
