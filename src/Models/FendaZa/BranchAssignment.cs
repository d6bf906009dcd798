/*
 * Links one user to one branch under a ClinicRole, with four separate yes/no grants for charting,
 * billing, scheduling and reporting, all carried as camelCase JSON.
 */
using System;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.FendaZa
{
    public class BranchAssignment
    {
        [JsonProperty("branchAssignmentId")] public Guid? BranchAssignmentId { get; set; }
        [JsonProperty("branchId")] public Guid? BranchId { get; set; }
        [JsonProperty("userId")] public Guid UserId { get; set; }
        [JsonProperty("clinicRole")] public ClinicRole ClinicRole { get; set; }
        /// <summary>
        /// Each access flag stands apart from the others and from ClinicRole, and a flag missing
        /// from the JSON deserializes as false.
        /// </summary>
        [JsonProperty("hasChartingAccess")] public bool HasChartingAccess { get; set; }
        [JsonProperty("hasBillingAccess")] public bool HasBillingAccess { get; set; }
        [JsonProperty("hasSchedulingAccess")] public bool HasSchedulingAccess { get; set; }
        [JsonProperty("hasReportingAccess")] public bool HasReportingAccess { get; set; }
    }
}
