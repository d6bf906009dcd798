/*
 * Extends Login with nullable user, legal-entity and clinic ids, plus a spoofed tenant id and
 * clinic name. Newtonsoft serializes each one under the camel-case name in its JsonProperty
 * attribute.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models
{
    public class BrisanixLogin : Login
    {
        [JsonProperty("userId")]
        public Guid? UserId { get; set; }

        [JsonProperty("legalEntityId")]
        public Guid? LegalEntityId { get; set; }

        [JsonProperty("clinicId")]
        public Guid? ClinicId { get; set; }

        [JsonProperty("spoofedTenantId")]
        public Guid? SpoofedTenantId { get; set; }

        [JsonProperty("spoofedClinicName")]
        public string SpoofedClinicName { get; set; }
    }
}
