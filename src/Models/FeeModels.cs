/*
 * Shapes for procedure codes and their per-language descriptions, serialized by Newtonsoft.Json
 * under the camelCase names in the attributes. A ProcedureCode points to its fee guide through
 * FeeGuideId and carries a list of ProcedureCodeDescription entries, each pointing back through
 * ProcedureCodeId; ProcedureCodeFilter selects codes by guide.
 */
using System;
using System.Collections.Generic;
using GodsEye.Classes.Enumerations;

namespace GodsEye.Models
{
    public class ProcedureCode
    {
        [Newtonsoft.Json.JsonProperty("procedureCodeId")]
        public Guid? ProcedureCodeId { get; set; }
        
        [Newtonsoft.Json.JsonProperty("feeGuideId")]
        public Guid? FeeGuideId { get; set; }
        
        [Newtonsoft.Json.JsonProperty("officialCode")]
        public string OfficialCode { get; set; }
        
        /// <summary>
        /// Money amounts use decimal, so values such as 0.10 are kept exactly rather than rounded
        /// as binary floating point would.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("charge")]
        public decimal Charge { get; set; }

        [Newtonsoft.Json.JsonProperty("labFee1")]
        public decimal LabFee1 { get; set; }

        [Newtonsoft.Json.JsonProperty("labFee2")]
        public decimal LabFee2 { get; set; }

        [Newtonsoft.Json.JsonProperty("coverageType")]
        public CoverageType CoverageType { get; set; }
        
        [Newtonsoft.Json.JsonProperty("procedureType")]
        public ProcedureType ProcedureType { get; set; }
        
        [Newtonsoft.Json.JsonProperty("isCustomProcedureCode")]
        public bool IsCustomProcedureCode { get; set; }
        
        [Newtonsoft.Json.JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }
        
        [Newtonsoft.Json.JsonProperty("isLabCode")]
        public bool IsLabCode { get; set; }
        
        /// <summary>
        /// One entry per description, each tagged with a Language; nothing here prevents two
        /// entries for the same language, and the list is null until assigned.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("descriptions")]
        public List<ProcedureCodeDescription> Descriptions { get; set; }
    }
    
    public class ProcedureCodeDescription
    {
        [Newtonsoft.Json.JsonProperty("procedureCodeDescriptionId")]
        public Guid? ProcedureCodeDescriptionId { get; set; }
        
        [Newtonsoft.Json.JsonProperty("procedureCodeId")]
        public Guid? ProcedureCodeId { get; set; }
        
        [Newtonsoft.Json.JsonProperty("description")]
        public string Description { get; set; }
        
        [Newtonsoft.Json.JsonProperty("friendlyDescription")]
        public string FriendlyDescription { get; set; }
        
        [Newtonsoft.Json.JsonProperty("language")]
        public Language Language { get; set; }
    }
    
    public class ProcedureCodeFilter
    {
        [Newtonsoft.Json.JsonProperty("includeDeleted")]
        public bool IncludeDeleted { get; set; }
        
        /// <summary>
        /// Nullable so a filter may omit the guide; IncludeDeleted defaults to false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("feeGuideId")]
        public Guid? FeeGuideId { get; set; }
    }
}
