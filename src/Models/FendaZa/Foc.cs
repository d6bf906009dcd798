using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.FendaZa
{
    /// <summary>
    /// Form of Contact (FOC) — A way someone can be contacted: email, personal cell, direct line, pager
    /// </summary>
    public class Foc
    {
        /// <summary>
        /// Primary key and foreign key
        /// </summary>
        [Key]
        [JsonProperty("focId")]
        public Guid? FocId { get; set; } = null!;
        /// <summary>
        /// The kind of contact this is (see FocType)
        /// </summary>
        [JsonProperty("focTypeEnum")]
        public FocType FocTypeEnum { get; set; }
        /// <summary>
        /// Typed json — shape changes per Type
        /// </summary>
        [JsonProperty("data")]
        [Column(TypeName = "jsonb")]
        public string? Data { get; set; } = null!;
        /// <summary>
        /// Soft delete
        /// </summary>
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; } = false;
        /// <summary>
        /// Region — shard scoping
        /// </summary>
        [JsonProperty("region")]
        public Region Region { get; set; }
    }
}
