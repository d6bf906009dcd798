using GodsEye.Classes.WebReminder;
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
        /// <summary>
        /// Store credentials for services
        /// </summary>
        [JsonConverter(typeof(ServiceCredentialsJsonConverter))]
        public class ServiceCredentials
        {
                /// <summary>
                /// Practice id
                /// </summary>
                [Required]
                [JsonProperty("practiceId")]
                public Guid PracticeId { get; set; }

                /// <summary>
                /// Location id
                /// </summary>
                [Required]
                [JsonProperty("locationId")]
                public Guid LocationId { get; set; }
        }
}
