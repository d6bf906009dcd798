using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using System;

namespace GodsEye.Models.FendaZa.Provider
{
    /// <summary>
    /// To transfer information about edit access to ProviderCredentials by its id
    /// </summary>
    public class ProviderCredentialsEditAccess
    {
        /// <summary>
        /// identifier
        /// </summary>
        [JsonProperty("providerCredentialsEditAccessId")]
        public Guid? ProviderCredentialsEditAccessId { get; set; }

        /// <summary>
        /// link to provider credentials
        /// </summary>
        [JsonProperty("providerCredentialsId")]
        public Guid? ProviderCredentialsId { get; set; }

        /// <summary>
        /// link to legal entity
        /// </summary>
        [JsonProperty("legalEntityId")]
        public Guid? LegalEntityId { get; set; }

        /// <summary>
        /// link to legal entity
        /// </summary>
        [JsonProperty("legalEntity")] [NotMapped] public LegalEntity LegalEntity { get; set; }
    }
}
