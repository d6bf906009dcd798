using Newtonsoft.Json;

namespace GodsEye.Models.Shared
{
    /// <summary>
    /// Name/id pair for an appointment category.
    /// </summary>
    public class V6AppointmentCategory
    {
        /// <summary>
        /// Must convert this value first
        /// </summary>
        [JsonProperty("appointmentCategoryId")]
        public int? AppointmentCategoryId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
