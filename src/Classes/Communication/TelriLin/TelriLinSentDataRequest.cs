/*
 * Request body holding a reminder filter, which is written to JSON as sendReminderFilter;
 * Signature starts as a new instance and Hash as an empty string.
 */
using GodsEye.Models.TelriLin;
using Newtonsoft.Json;

namespace GodsEye.Classes.Communication.TelriLin
{
    public class TelrilinSentDataRequest : ApiRequest
    {
        [JsonProperty("sendReminderFilter")]
        public SendReminderFilter SendReminderFilter { get; set; }
        public Signature Signature { get; set; } = new Signature();
        public string Hash { get; set; } = string.Empty;
    }
}
