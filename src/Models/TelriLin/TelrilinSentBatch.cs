using System;
using System.Collections.Generic;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
    /// <summary>
    /// A batch of reminders that were sent (campaign, ASAP list, ...)
    /// </summary>
    public class TelrilinSentBatch
    {
        /// <summary>
        /// Surrogate and unique key for batch
        /// </summary>
        [JsonProperty("reminderBatchId")]
        public Guid? ReminderBatchId { get; set; }

        /// <summary>
        /// Practice id
        /// </summary>
        [JsonProperty("practiceId")]
        public Guid? PracticeId { get; set; }

        /// <summary>
        /// Send method of the batch (SMS, email, postcard, ...)
        /// </summary>
        [JsonProperty("sendMethod")]
        public SendMethod? SendMethod { get; set; }

        /// <summary>
        /// The datetime that the batch was generated
        /// </summary>
        [JsonProperty("batchSendDateTime")]
        public DateTime? BatchSendDateTime { get; set; }

        /// <summary>
        /// GE-L for the location that is set to send messages
        /// </summary>
        [JsonProperty("locationId")]
        public Guid? LocationId { get; set; }

        /// <summary>
        /// Practice location name
        /// </summary>
        [JsonProperty("locationName")]
        public string? LocationName { get; set; }

        /// <summary>
        /// Indicates if same-day reminder were grouped together
        /// </summary>
        [JsonProperty("groupSameDayReminders")]
        public bool GroupSameDayReminders { get; set; }

        /// <summary>
        /// The reminders within the batch
        /// </summary>
        [JsonProperty("reminders")]
        public List<TelrilinSentReminder>? Reminders { get; set; }
    }
}
