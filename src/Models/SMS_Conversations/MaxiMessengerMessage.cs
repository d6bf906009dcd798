/*
 * One SMS message in a conversation as exchanged in JSON: the number, text and date, a numeric
 * direction, the patient it belongs to, a UDID and a deleted flag.
 */
using Newtonsoft.Json;
using System;

namespace GodsEye.Models.SMS_Conversations
{
    public class MaxiMessengerMessage
    {
        [JsonProperty("smsNumber")]
        public string SMSNumber { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("messageDate")]
        public DateTime? MessageDate { get; set; }

        /// <summary>
        /// The direction is a raw int with no enum attached here, so its meaning comes from the
        /// producer of the data.
        /// </summary>
        [JsonProperty("smsMsgDirection")]
        public int SMSMsgDirection { get; set; }

        [JsonProperty("patientId")]
        public string PatientId { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("udid")]
        public string UDID { get; set; }

        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }
    }
}
