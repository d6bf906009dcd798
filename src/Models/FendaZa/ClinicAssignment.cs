/*
 * Links one user to one clinic with a ClinicRole, billing and treatment provider flags, and one
 * access flag for each clinic area such as charting, billing, scheduling, imaging or insurance.
 * The two patient usage counters are serialized to JSON but excluded from the database mapping.
 */
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace GodsEye.Models.FendaZa
{
    public class ClinicAssignment
    {
        [JsonProperty("clinicAssignmentId")]
        public Guid? ClinicAssignmentId { get; set; }

        [JsonProperty("clinicId")]
        public Guid? ClinicId { get; set; }

        /// <summary>
        /// Non-nullable Guid, unlike the two ids above, so a payload without userId yields
        /// Guid.Empty rather than null.
        /// </summary>
        [JsonProperty("userId")]
        public Guid UserId { get; set; }

        [JsonProperty("clinicRole")]
        public ClinicRole ClinicRole { get; set; }

        /// <summary>
        /// This flag and all the access flags below are plain bools, so any flag missing from the
        /// JSON reads as false.
        /// </summary>
        [JsonProperty("isBillingProvider")]
        public bool IsBillingProvider { get; set; }

        [JsonProperty("isTreatmentProvider")]
        public bool IsTreatmentProvider { get; set; }

        [JsonProperty("hasChartingAccess")]
        public bool HasChartingAccess { get; set; }

        [JsonProperty("hasBillingAccess")]
        public bool HasBillingAccess { get; set; }

        [JsonProperty("hasSchedulingAccess")]
        public bool HasSchedulingAccess { get; set; }

        [JsonProperty("hasReportingAccess")]
        public bool HasReportingAccess { get; set; }

        [JsonProperty("hasCommunicationAccess")]
        public bool HasCommunicationAccess { get; set; }

        [JsonProperty("hasTxPlanningAccess")]
        public bool HasTxPlanningAccess { get; set; }

        [JsonProperty("hasImagingAccess")]
        public bool HasImagingAccess { get; set; }

        [JsonProperty("hasInsuranceAccess")]
        public bool HasInsuranceAccess { get; set; }
        
        [JsonProperty("hasCareSharingAccess")]
        public bool HasCareSharingAccess { get; set; }

        /// <summary>
        /// Not stored as a column; like the treatment counter below, it is an int that reads 0 when
        /// absent from the JSON.
        /// </summary>
        [NotMapped]
        [JsonProperty("billingProviderPatientUsage")]
        public int BillingProviderPatientUsage { get; set; }

        [NotMapped]
        [JsonProperty("treatmentProviderPatientUsage")]
        public int TreatmentProviderPatientUsage { get; set; }
    }
}
