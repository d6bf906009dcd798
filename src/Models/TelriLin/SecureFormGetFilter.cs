using System;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
    /// <summary>
    /// Filter for api
    /// </summary>
    public class SecureFormGetFilter
    {
        /// <summary>
        /// Practice id from app
        /// </summary>
        [JsonProperty("practiceId")]
        public Guid? PracticeId { get; set; } //null only for isForProd true

        /// <summary>
        /// Location id from app
        /// </summary>
        [JsonProperty("locationId")]
        public Guid? LocationId { get; set; }

        /// <summary>
        /// Date from
        /// </summary>
        [JsonProperty("dateFrom")]
        public DateTime? DateFrom { get; set; }

        /// <summary>
        /// Date to
        /// </summary>
        [JsonProperty("dateTo")]
        public DateTime? DateTo { get; set; }

        /// <summary>
        /// Search criteria
        /// </summary>
        [JsonProperty("searchCriteria")]
        public string? SearchCriteria { get; set; }

        /// <summary> Prod</summary>
        [JsonProperty("isForProd")]
        public bool IsForProd { get; set; }
    }
}
