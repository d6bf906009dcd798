using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
        /// <summary>
        /// Store credentials for Email service
        /// </summary>
        public class EmailInfo : ServiceCredentials
        {
                /// <summary>
                /// Surrogate unique key
                /// </summary>
                [Key]
                [JsonProperty("emailInfoId")]
                public Guid? EmailInfoId { get; set; }

                /// <summary>
                /// Mailgun domain
                /// </summary>
                [Required]
                [JsonProperty("domain")]
                public string Domain { get; set; } = null!;

                /// <summary>
                /// Mailgun privateKey
                /// </summary>
                [Required]
                [JsonProperty("privateKey")]
                public string PrivateKey { get; set; } = null!;

                /// <summary>
                /// Mailgun publicKey
                /// </summary>
                [Required]
                [JsonProperty("publicKey")]
                public string PublicKey { get; set; } = null!;
        }
}
