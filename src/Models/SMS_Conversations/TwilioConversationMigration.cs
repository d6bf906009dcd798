using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System;

namespace GodsEye.Models.SMS_Conversations
{
    /// <summary>
    /// Request naming the practice and location whose Twilio conversations are migrated. Without an
    /// explicit value, the conversion type is TelriLin.
    /// </summary>
    public class TwilioConversationMigration
    {
        [JsonProperty("practiceId")]
        public Guid? PracticeId { get; set; }

        [JsonProperty("locationId")]
        public Guid? LocationId { get; set; }

        [JsonProperty("isForProd")]
        public bool IsForProd { get; set; }

        [JsonProperty("conversionType")]
        public ConversionType ConversionType { get; set; } = ConversionType.TelriLin;
    }
}
