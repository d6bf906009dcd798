/*
 * Describes whether a location is open on one weekday, with its open and close times, for JSON
 * exchange.
 */
using Newtonsoft.Json;
using System;

namespace GodsEye.Models
{
    public class OfficeHours
    {
        [JsonProperty("officeHoursId")]
        public Guid? OfficeHoursId { get; set; }
        [JsonProperty("locationId")]
        public Guid? LocationId { get; set; }
        [JsonProperty("practiceId")]
        public string PracticeId { get; set; }
        [JsonProperty("isOpened")]
        public bool IsOpened { get; set; }
        /// <summary>
        /// This is System.DayOfWeek, which Newtonsoft writes as a number (Sunday is 0) because no
        /// enum converter is attached.
        /// </summary>
        [JsonProperty("dayOfWeek")]
        public DayOfWeek? DayOfWeek { get; set; }
        [JsonProperty("openTime")]
        public DateTime? OpenTime { get; set; }
        [JsonProperty("closeTime")]
        public DateTime? CloseTime { get; set; }
    }
}
