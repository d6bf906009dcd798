/*
 * Bundles a patient's next and most recent hygiene and dental appointments with the patient's
 * balances into one JSON object. The wrapper only references the two parts, which are separate
 * classes, so either reference may be null.
 */
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System;

namespace GodsEye.Models
{
    public class PatientAppointmentBalanceInfo
    {
        [JsonProperty("patientAppointmentInfo")]
        public PatientAppointmentInfo PatientAppointmentInfo { get; set; }
        [JsonProperty("patientBalanceInfo")]
        public PatientBalanceInfo PatientBalanceInfo { get; set; }
    }

    public class PatientAppointmentInfo
    {
        [JsonProperty("nextHygieneAppointmentId")]
        public int? NextHygieneAppointmentId { get; set; }
        [JsonProperty("nextHygieneAppointmentDate")]
        public DateTime? NextHygieneAppointmentDate { get; set; }
        [JsonProperty("nextHygieneAppointmentLength")]
        public int? NextHygieneAppointmentLength { get; set; }
        /// <summary>
        /// Only the hygiene appointment carries a type; the dental one has none.
        /// </summary>
        [JsonProperty("nextHygieneAppointmentType")]
        public CommunicationEntityType NextHygieneAppointmentType { get; set; }
        /// <summary>
        /// Non-nullable, so a missing JSON value reads as false, the same as unconfirmed.
        /// </summary>
        [JsonProperty("nextHygieneAppointmentConfirmed")]
        public bool NextHygieneAppointmentConfirmed { get; set; }
        [JsonProperty("pastHygieneAppointmentDate")]
        public DateTime? PastHygieneAppointmentDate { get; set; }

        [JsonProperty("nextDentalAppointmentId")]
        public int? NextDentalAppointmentId { get; set; }
        [JsonProperty("nextDentalAppointmentDate")]
        public DateTime? NextDentalAppointmentDate { get; set; }
        [JsonProperty("nextDentalAppointmentLength")]
        public int? NextDentalAppointmentLength { get; set; }
        [JsonProperty("nextDentalAppointmentConfirmed")]
        public bool NextDentalAppointmentConfirmed { get; set; }
        [JsonProperty("pastDentalAppointmentDate")]
        public DateTime? PastDentalAppointmentDate { get; set; }
    }

    public class PatientBalanceInfo
    {
        /// <summary>
        /// Nullable doubles let an absent balance be told apart from a zero balance. TotalBalance
        /// is carried as sent and is not computed from the other three here.
        /// </summary>
        [JsonProperty("patientBalance")]
        public double? PatientBalance { get; set; }
        [JsonProperty("insuranceBalance")]
        public double? InsuranceBalance { get; set; }
        [JsonProperty("serviceChargeBalance")]
        public double? ServiceChargeBalance { get; set; }
        [JsonProperty("totalBalance")]
        public double? TotalBalance { get; set; }
    }
}
