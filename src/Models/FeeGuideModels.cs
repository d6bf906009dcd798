/*
 * Data shapes for fee guides that Newtonsoft.Json reads and writes under the camelCase names given
 * in each JsonProperty attribute. A FeeGuide carries its own fields, a nested activation record
 * and a list of ProcedureCode entries, while FeeGuideFilter describes a query over fee guides.
 * Properties marked NotMapped are excluded from the Entity Framework database mapping, so they
 * travel in JSON only.
 */
using System;
using System.Collections.Generic;
using GodsEye.Classes.Enumerations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models
{
    public class FeeGuide
    {
        [Newtonsoft.Json.JsonProperty("feeGuideId")]
        public Guid? FeeGuideId { get; set; }
        
        [Newtonsoft.Json.JsonProperty("legalEntityId")]
        public Guid? LegalEntityId { get; set; }
        
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }
        
        [Newtonsoft.Json.JsonProperty("description")]
        public string Description { get; set; }
        
        [Newtonsoft.Json.JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }
        
        [Newtonsoft.Json.JsonProperty("type")]
        public FeeGuideType Type { get; set; }
        
        /// <summary>
        /// Stored as a plain int, unlike Country, which uses an enum; no range is enforced here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("provinceOrState")]
        public int ProvinceOrState { get; set; }
        
        [Newtonsoft.Json.JsonProperty("country")]
        public Country Country { get; set; }
        
        [Newtonsoft.Json.JsonProperty("feeGuideYear")]
        public int FeeGuideYear { get; set; }
        
        /// <summary>
        /// Nullable, so a guide that was never deleted can leave it null; nothing in this class
        /// sets it together with IsDeleted.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dateDeleted")]
        public DateTime? DateDeleted { get; set; }
        
        [Newtonsoft.Json.JsonProperty("dateLastModified")]
        public DateTime? DateLastModified { get; set; }
        
        [Newtonsoft.Json.JsonProperty("lastModifiedByUser")]
        public string LastModifiedByUser { get; set; }
        
        /// <summary>
        /// VisibleOn, ActiveOn and ExpiresOn are each nullable, so any of them may be absent; the
        /// model does not order or check them against each other.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("visibleOn")]
        public DateTime? VisibleOn { get; set; }
        
        [Newtonsoft.Json.JsonProperty("activeOn")]
        public DateTime? ActiveOn { get; set; }
        
        [Newtonsoft.Json.JsonProperty("expiresOn")]
        public DateTime? ExpiresOn { get; set; }
        
        [Newtonsoft.Json.JsonProperty("requiresActivation")]
        public bool RequiresActivation { get; set; }
        
        [Newtonsoft.Json.JsonProperty("sourceFeeGuideId")]
        public Guid? SourceFeeGuideId { get; set; }
        
        [Newtonsoft.Json.JsonProperty("specialization")]
        public DentalSpecialization Specialization { get; set; }
        
        /// <summary>
        /// Counts excluded from the database mapping, so they hold a value only when some code
        /// assigns one; otherwise they serialize as 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("countPatientsUsingFeeGuide")]
        [NotMapped]
        public int CountPatientsUsingFeeGuide { get; set; }
        
        [Newtonsoft.Json.JsonProperty("countInsurancePoliciesUsingFeeGuide")]
        [NotMapped]
        public int CountInsurancePoliciesUsingFeeGuide { get; set; }
        
        [Newtonsoft.Json.JsonProperty("activation")]
        [NotMapped]
        public FeeGuideActivation Activation { get; set; }

        /// <summary>
        /// The class does not create this list, so it stays null until assigned.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("procedureCodes")]
        public List<ProcedureCode> ProcedureCodes { get; set; }
    }
    
    /// <summary>
    /// Activation record with no JsonProperty attributes, so its JSON names follow the serializer's
    /// default handling of property names. ActivatedOn is a non-nullable DateTime, so an unset
    /// instance holds DateTime.MinValue.
    /// </summary>
    public class FeeGuideActivation
    {
        public Guid? FeeGuideActivationId { get; set; }
        public Guid? FeeGuideId { get; set; }
        public Guid? LegalEntityId { get; set; }
        public DateTime ActivatedOn { get; set; }
    }

    public class FeeGuideFilter
    {
        [Newtonsoft.Json.JsonProperty("legalEntityId")]
        public Guid? LegalEntityId { get; set; }
        
        [Newtonsoft.Json.JsonProperty("includeDeleted")]
        public bool IncludeDeleted { get; set; }
        
        [Newtonsoft.Json.JsonProperty("feeGuideId")]
        public Guid? FeeGuideId { get; set; }
        
        /// <summary>
        /// Provinces and Years are single strings rather than lists, so any multi-value format is
        /// up to the code that reads the filter.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("provinces")]
        public string Provinces { get; set; }
        
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }
        
        /// <summary>
        /// Nullable enums and booleans let a filter leave a criterion unset, which is distinct from
        /// any enum value or false; IncludeDeleted and IncludeProcedures default to false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("type")]
        public FeeGuideType? Type { get; set; }
        
        [Newtonsoft.Json.JsonProperty("country")]
        public Country? Country { get; set; }
        
        [Newtonsoft.Json.JsonProperty("years")]
        public string Years { get; set; }
        
        [Newtonsoft.Json.JsonProperty("includeProcedures")]
        public bool IncludeProcedures { get; set; }
        
        [Newtonsoft.Json.JsonProperty("isVisible")]
        public bool? IsVisible { get; set; }
        
        [Newtonsoft.Json.JsonProperty("isActive")]
        public bool? IsActive { get; set; }
        
        [Newtonsoft.Json.JsonProperty("specialization")]
        public DentalSpecialization? Specialization { get; set; }
    }
}
