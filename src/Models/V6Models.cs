/*
 * Migration shapes that read fee guides, fees, procedure codes and procedure descriptions keyed by
 * int IDs, using Newtonsoft.Json names that often differ from the C# names. They link by those
 * ints: fees and procedure codes share Procedures_ID, fees point at FeeGuide_ID, and descriptions
 * point at Procedures_ID with a Language_ID.
 */
namespace GodsEye.Models
{
    public class V6FeeGuideMigration
    {
        [Newtonsoft.Json.JsonProperty("feeGuideId")]
        public int FeeGuide_ID { get; set; }
        
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }
        
        [Newtonsoft.Json.JsonProperty("description")]
        public string Description { get; set; }
        
        [Newtonsoft.Json.JsonProperty("requiresDACCredentials")]
        public bool? RequiresDACCredentials { get; set; }
        
        [Newtonsoft.Json.JsonProperty("year")]
        public int? Year { get; set; }
        
        /// <summary>
        /// Country and Province are nullable ints here, not the Country enum used by FeeGuide, so
        /// any mapping between them happens outside this class.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("country")]
        public int? Country { get; set; }
        
        [Newtonsoft.Json.JsonProperty("province")]
        public int? Province { get; set; }
        
        [Newtonsoft.Json.JsonProperty("fullName")]
        public string FullName { get; set; }
    }
    
    public class V6FeeMigration
    {
        [Newtonsoft.Json.JsonProperty("feeId")]
        public int Fee_ID { get; set; }
        
        [Newtonsoft.Json.JsonProperty("procedureId")]
        public int Procedures_ID { get; set; }
        
        [Newtonsoft.Json.JsonProperty("feeGuideId")]
        public int FeeGuide_ID { get; set; }
        
        [Newtonsoft.Json.JsonProperty("coverageTypeId")]
        public int CoverageType_ID { get; set; }
        
        /// <summary>
        /// Amounts are double, whereas ProcedureCode stores decimal, so converting them can carry
        /// binary rounding into the decimal values.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("charge")]
        public double Charge { get; set; }
        
        [Newtonsoft.Json.JsonProperty("chargeIncludesLabCharge")]
        public bool ChargeIncludesLabCharge { get; set; }
        
        /// <summary>
        /// Read from the JSON name labFee despite the C# name RecommendedLabCharge1.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("labFee")]
        public double RecommendedLabCharge1 { get; set; }
        
        [Newtonsoft.Json.JsonProperty("existsForGuide")]
        public int ExistsForGuide { get; set; }
    }
    
    public class V6ProcedureCodeDescriptionMigration
    {
        [Newtonsoft.Json.JsonProperty("procedureDescription_ID")]
        public int ProcedureDescription_ID { get; set; }
        
        /// <summary>
        /// The JSON names here, procedures_ID and Language_ID, keep the underscore form, unlike the
        /// camelCase procedureId used in the other classes.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("procedures_ID")]
        public int Procedures_ID { get; set; }
        
        [Newtonsoft.Json.JsonProperty("description")]
        public string Description { get; set; }
        
        [Newtonsoft.Json.JsonProperty("extendedDescription")]
        public string ExtendedDescription { get; set; }
        
        [Newtonsoft.Json.JsonProperty("Language_ID")]
        public int Language_ID { get; set; }
    }
    
    public class V6ProcedureCodeMigration
    {
        [Newtonsoft.Json.JsonProperty("procedureId")]
        public int Procedures_ID { get; set; }
        
        [Newtonsoft.Json.JsonProperty("officialCode")]
        public string OfficialCode { get; set; }
        
        [Newtonsoft.Json.JsonProperty("defaultCoverageTypeId")]
        public int DefaultCoverageType_ID { get; set; }
        
        [Newtonsoft.Json.JsonProperty("procedureTypeId")]
        public int ProcedureType_ID { get; set; }
        
        /// <summary>
        /// TimeUnits has no counterpart in ProcedureCode.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("timeUnits")]
        public double TimeUnits { get; set; }
    }
}
