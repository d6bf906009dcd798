using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using Newtonsoft.Json;

namespace GodsEye.Models.API_Communication.TelriLin
{
    /// <summary>
    /// TelriLin user
    /// </summary>
    public class TelrilinUser
    {
        /// <summary>
        /// Surrogate user-defined key
        /// </summary>
        [Key]
        [JsonProperty("TelrilinUserId")]
        public Guid? TelrilinUserId { get; set; }

        /// <summary>
        /// Guid of practice from practice table
        /// </summary>
        [JsonProperty("practiceId")]
        public Guid? PracticeId { get; set; }

        /// <summary>
        /// id of a user from AWS Cognito
        /// </summary>
        [JsonProperty("username")]
        public string? Username { get; set; }

        /// <summary>
        /// email of a user from AWS Cognito
        /// </summary>
        [JsonProperty("email")]
        public string? Email { get; set; }

        /// <summary>
        /// user created date in aws cognito
        /// </summary>
        [JsonProperty("userCreatedDate")]
        public DateTime? UserCreatedDate { get; set; }

        /// <summary>
        /// user modifided date in aws cognito
        /// </summary>
        [JsonProperty("userLastModifiedDate")]
        public DateTime? UserLastModifiedDate { get; set; }

        /// <summary>
        /// is quarantined
        /// </summary>
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Spoofed identifier
        /// </summary>
        [JsonProperty("spoofedPracticeIdentifier")]
        public Guid? SpoofedPracticeIdentifier { get; set; }

        /// <summary>
        /// DateTime when spoofed
        /// </summary>
        [JsonProperty("spoofedPracticeIdentifierOn")]
        public DateTime? SpoofedPracticeIdentifierOn { get; set; }

        /// <summary>
        /// PracticeName of spoofed
        /// </summary>
        [JsonProperty("spoofedPracticeName")]
        public string? SpoofedPracticeName { get; set; }

        /// <summary>
        /// Link to locations
        /// </summary>
        [NotMapped]
        [JsonProperty("locations")]
        public List<Location>? Locations { get; set; }
    }
}
