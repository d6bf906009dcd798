/*
 * Defines two JSON shapes for patient data. PatientInfo holds identity fields and an optional
 * photo. RawPatientAppointmentData holds appointment details as they arrive, with separate date,
 * start time and end time values for the next and previous hygiene and dental appointments, plus a
 * recall date. Unlike PatientAppointmentInfo, it keeps end times instead of lengths, and its
 * confirmed flags are nullable.
 */
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System;

namespace GodsEye.Models
{
    public class PatientInfo
    {
        [JsonProperty("patientId")]
        public string PatientId { get; set; }
        /// <summary>
        /// The JSON name is lower-case "udid" here but "UDID" in Contact. Newtonsoft matches names
        /// case-insensitively when reading but writes them exactly as declared.
        /// </summary>
        [JsonProperty("udid")]
        public string UDID { get; set; }
        [JsonProperty("firstName")]
        public string FirstName { get; set; }
        [JsonProperty("middleName")]
        public string MiddleName { get; set; }
        [JsonProperty("lastName")]
        public string LastName { get; set; }
        [JsonProperty("preferredName")]
        public string PreferredName { get; set; }
        [JsonProperty("birthDate")]
        public DateTime? BirthDate { get; set; }
        /// <summary>
        /// Newtonsoft writes a byte array as a base64 string and reads it back the same way.
        /// </summary>
        [JsonProperty("photo")]
        public byte[] Photo { get; set; }

    }

    public class RawPatientAppointmentData
    {
        [JsonProperty("nextHygieneAppointmentId")]
        public int? NextHygieneAppointmentId { get; set; }
        [JsonProperty("nextHygieneDate")]
        public DateTime? NextHygieneDate { get; set; }
        [JsonProperty("nextHygieneTime")]
        public DateTime? NextHygieneTime { get; set; }
        [JsonProperty("nextHygieneEndTime")]
        public DateTime? NextHygieneEndTime { get; set; }
        [JsonProperty("nextHygieneConfirmed")]
        public bool? NextHygieneConfirmed { get; set; }

        /// <summary>
        /// The previous hygiene appointment has no confirmed flag, unlike the next one.
        /// </summary>
        [JsonProperty("prevHygieneAppointmentId")]
        public int? PrevHygieneAppointmentId { get; set; }
        [JsonProperty("prevHygieneDate")]
        public DateTime? PrevHygieneDate { get; set; }
        [JsonProperty("prevHygieneTime")]
        public DateTime? PrevHygieneTime { get; set; }
        [JsonProperty("prevHygieneEndTime")]
        public DateTime? prevHygieneEndTime { get; set; }

        [JsonProperty("nextDentalAppointmentId")]
        public int? NextDentalAppointmentId { get; set; }
        [JsonProperty("nextDentalDate")]
        public DateTime? NextDentalDate { get; set; }
        [JsonProperty("nextDentalTime")]
        public DateTime? NextDentalTime { get; set; }
        [JsonProperty("nextDentalEndTime")]
        public DateTime? NextDentalEndTime { get; set; }
        [JsonProperty("nextDentalConfirmed")]
        public bool? NextDentalConfirmed { get; set; }

        [JsonProperty("prevDentalAppointmentId")]
        public int? PrevDentalAppointmentId { get; set; }
        [JsonProperty("prevDentalDate")]
        public DateTime? PrevDentalDate { get; set; }
        [JsonProperty("prevDentalTime")]
        public DateTime? PrevDentalTime { get; set; }
        [JsonProperty("prevDentalEndTime")]
        public DateTime? PrevDentalEndTime { get; set; }

        /// <summary>
        /// Unlike its siblings, this JSON name starts with a capital letter.
        /// </summary>
        [JsonProperty("RecallDate")]
        public DateTime? RecallDate { get; set; }
    }
}
