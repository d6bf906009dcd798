using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.FendaZa
{
    /// <summary>
    /// Result of relaying a signup request to Nexus
    /// </summary>
    public class SignupRelayResult
    {
        /// <summary>
        /// Did Nexus accept the hand-off
        /// </summary>
        [JsonProperty("succeeded")]
        public bool Succeeded { get; set; } = false;
        /// <summary>
        /// Nexus's own SignupRequest ID, for later correlation
        /// </summary>
        [JsonProperty("signupRequestId")]
        public Guid? SignupRequestId { get; set; } = null!;
        /// <summary>
        /// Nexus's own status for that row
        /// </summary>
        [JsonProperty("status")]
        public SignupRequestStatus? Status { get; set; } = null!;
        /// <summary>
        /// Error detail on failure
        /// </summary>
        [JsonProperty("error")]
        public string? Error { get; set; } = null!;
    }
}
