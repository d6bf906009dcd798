using Newtonsoft.Json;

namespace GodsEye.Models.Shared
{
    /// <summary>
    /// A model object representing a dentrix appointment status
    /// </summary>
    public class V6AppointmentStatus
    {
        /// <summary>
        /// Nullable, so a status without an id stays null rather than defaulting to zero.
        /// </summary>
        [JsonProperty("appointmentStatusId")]
        public int? AppointmentStatusId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
