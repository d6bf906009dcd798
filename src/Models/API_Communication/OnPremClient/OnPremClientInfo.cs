using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.API_Communication.OnPremClient
{
    /// <summary>
    /// Information about OnPremClient
    /// </summary>
    public class OnPremClientInfo
    {
        /// <summary>
        /// Surrogate key
        /// </summary>
        [Key]
        [JsonProperty("onPremClientInfoId")]
        public Guid? OnPremClientInfoId { get; set; }
        
        /// <summary>
        /// Id of V5/V6 practice
        /// </summary>
        [JsonProperty("practiceId")]
        public Guid? PracticeId { get; set; }
        
        /// <summary>
        /// Product key for Patient Engagement
        /// </summary>
        [JsonProperty("onlineBookingProductKey")]
        public Guid? OnlineBookingProductKey { get; set; }

        /// <summary>
        /// Name of practice (V5/V6)
        /// </summary>
        [JsonProperty("practiceName")]
        public string? PracticeName { get; set; }

        /// <summary>
        /// OnlineBooking company name
        /// </summary>
        [JsonProperty("onlineBookingCompanyName")]
        public string? OnlineBookingCompanyName { get; set; }

        /// <summary>
        /// OnPremClient version
        /// </summary>
        [JsonProperty("version")]
        public string? Version { get; set; }

        /// <summary>
        /// Connection status to OnPremClient
        /// </summary>
        [JsonProperty("status")]
        public ConnectionStatus Status { get; set; }

        /// <summary>
        /// Connection established time
        /// </summary>
        [JsonProperty("connectionEstablishedTime")]
        public DateTime? ConnectionEstablishedTime { get; set; }

        /// <summary>
        /// Connection lost time
        /// </summary>
        [JsonProperty("connectionLostTime")]
        public DateTime? ConnectionLostTime { get; set; }

        /// <summary>
        /// LastRequestTime from OnPremClient
        /// </summary>
        [NotMapped]
        [JsonProperty("lastRequestTime")]
        public DateTime? LastRequestTime { get; set; }

        /// <summary>
        /// LastResponseTime from OnPremClient
        /// </summary>
        [NotMapped]
        [JsonProperty("lastResponseTime")]
        public DateTime? LastResponseTime { get; set; }

        /// <summary>
        /// Prod or not?
        /// </summary>
        [JsonProperty("isForProd")]
        public bool IsProd { get; set; } = true;
    }
}
