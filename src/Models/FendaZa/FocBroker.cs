using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.FendaZa
{
    /// <summary>
    /// Form-of-Contact Broker — joins a FOC (an email/phone method) to its parent owner
    /// </summary>
    public class FocBroker
    {
        /// <summary>
        /// Primary key
        /// </summary>
        [JsonProperty("focBrokerId")]
        public Guid? FocBrokerId { get; set; } = null!;
        /// <summary>
        /// The Form of Contact (email, phone, etc.) this broker row pairs to the owner
        /// </summary>
        [JsonProperty("focId")]
        public Guid? FocId { get; set; } = null!;
        /// <summary>
        /// Set for company/legal-entity-level contacts (support inbox, main line)
        /// </summary>
        [JsonProperty("legalEntityId")]
        public Guid? LegalEntityId { get; set; } = null!;
        /// <summary>
        /// Set for clinic-level contacts (clinic phone)
        /// </summary>
        [JsonProperty("clinicId")]
        public Guid? ClinicId { get; set; } = null!;
        /// <summary>
        /// Set for clinician-level contacts (Work Email, Personal Cell, etc.)
        /// </summary>
        [JsonProperty("ownerId")]
        public Guid? OwnerId { get; set; } = null!;
        /// <summary>
        /// Kind of owner entity this broker row belongs to
        /// </summary>
        [JsonProperty("type")]
        public FocEntityType Type { get; set; }
        /// <summary>
        /// Lower number = higher priority, used to sort contact lists
        /// </summary>
        [JsonProperty("priority")]
        public int Priority { get; set; } = 0;
        /// <summary>
        /// Soft delete flag
        /// </summary>
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; } = false;
        /// <summary>
        /// The joined Foc row
        /// </summary>
        [JsonProperty("formOfContact")]
        public Foc? FormOfContact { get; set; } = null!;
        /// <summary>
        /// Region — shard scoping
        /// </summary>
        [JsonProperty("region")]
        public Region Region { get; set; }
    }
}
