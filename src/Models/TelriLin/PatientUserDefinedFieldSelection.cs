using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
    /// <summary>
    /// Patient User defined field
    /// </summary>
    public class PatientUserDefinedFieldSelection
    {
        /// <summary>
        /// Field id
        /// </summary>
        [JsonProperty("patientUserDefinedFieldId")]
        public int PatientUserDefinedFieldId { get; set; }

        /// <summary>
        /// How value should be compared
        /// </summary>
        [JsonProperty("comparison")]
        public UserDefinedFieldComparison Comparison { get; set; }

        /// <summary>
        /// Value stored
        /// </summary>
        [JsonProperty("value")]
        public string? Value { get; set; }
    }
}
