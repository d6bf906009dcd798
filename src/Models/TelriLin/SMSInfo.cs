/*
 * Holds an SMS account's credentials as a keyed entity whose four string fields are marked
 * Required, so DataAnnotations validation rejects them when null or empty despite their nullable
 * types.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
    public class SMSInfo : ServiceCredentials
    {
        [Key]
        [JsonProperty("smsInfoId")]
        public Guid? SMSInfoId { get; set; }
        [Required]
        [JsonProperty("sID")]
        public string? SID { get; set; }
        [Required]
        [JsonProperty("authToken")]
        public string? AuthToken { get; set; }
        [Required]
        [JsonProperty("sms")]
        public string? SMS { get; set; }
        [Required]
        [JsonProperty("accountName")]
        public string? AccountName { get; set; }
    }
}
