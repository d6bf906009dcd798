/*
 * Describes one appointment type offered through online booking for a product key. It carries
 * bilingual names and descriptions, a length in units, provider and timeslot lists, buffer and
 * blockout settings, Telrilin flags, and the status and category set on bookings for new and
 * existing patients. The stored lists are plain strings. ForTheseV6ProviderIds and
 * ForTheseTimeslots are NotMapped lists that travel only in JSON, so anything put in them is lost
 * on save unless it is copied into the string fields.
 */
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Godseye.Models.OnlineBooking
{
    public class OnlineBookingAppointment
    {
        [JsonProperty("onlineBookingAppointmentId")]
        [Key]
        public Guid? OnlineBookingAppointmentId { get; set; }

        [Required]
        [JsonProperty("onlineBookingProductKey")]
        public Guid? OnlineBookingProductKey { get; set; }

        [JsonProperty("appointmentNameEnglish")]
        public string AppointmentNameEnglish { get; set; }

        [JsonProperty("appointmentNameFrench")]
        public string AppointmentNameFrench { get; set; }

        /// <summary>
        /// This is a non-nullable int with no default, so JSON that omits it yields 0; nothing here
        /// checks the range.
        /// </summary>
        [JsonProperty("requiredUnits")]
        public int RequiredUnits { get; set; }

        [JsonProperty("appointmentType")]
        public AppointmentType AppointmentType { get; set; }

        /// <summary>
        /// All provider ids are held in one string, and no separator is fixed in this class;
        /// ForTheseV6ProviderIds is the list form carried in JSON.
        /// </summary>
        [JsonProperty("v6ProviderIds")]
        public string V6ProviderIds { get; set; }

        [JsonProperty("priority")]
        public int Priority { get; set; }

        [JsonProperty("appointmentBuffer")]
        public int AppointmentBuffer { get; set; }

        [JsonProperty("appointmentBufferPosition")]
        public AppointmentBufferPosition AppointmentBufferPosition { get; set; }

        [JsonProperty("appointmentDescEnglish")]
        public string AppointmentDescEnglish { get; set; }

        [JsonProperty("appointmentDescFrench")]
        public string AppointmentDescFrench { get; set; }

        /// <summary>
        /// These four are nullable, so null means no status or category is supplied. Priority and
        /// the buffer ints, by contrast, fall back to 0.
        /// </summary>
        [JsonProperty("bookedNewPatientAppointmentStatus")]
        public int? BookedNewPatientAppointmentStatus { get; set; }

        [JsonProperty("bookedNewPatientAppointmentCategory")]
        public int? BookedNewPatientAppointmentCategory { get; set; }

        [JsonProperty("bookedExistingPatientAppointmentStatus")]
        public int? BookedExistingPatientAppointmentStatus { get; set; }

        [JsonProperty("bookedExistingPatientAppointmentCategory")]
        public int? BookedExistingPatientAppointmentCategory { get; set; }

        [JsonProperty("timeslots")]
        public string Timeslots { get; set; }

        [JsonProperty("usedByTelrilinBlast")]
        public bool UsedByTelrilinBlast { get; set; }

        [JsonProperty("telrilinLinkId")]
        public int? TelrilinLinkId { get; set; }

        /// <summary>
        /// The blockout defaults apply to new instances and to JSON that omits the field. An
        /// explicit JSON null still overwrites them with null under Newtonsoft's default settings.
        /// </summary>
        [JsonProperty("appointmentBufferBlockoutName")]
        public string AppointmentBufferBlockoutName { get; set; } = "Online Booking Buffer";

        /// <summary>
        /// This color is a comma-separated string of three numbers, unlike the theme classes, which
        /// keep colors as integers.
        /// </summary>
        [JsonProperty("appointmentBufferBlockoutColor")]
        public string AppointmentBufferBlockoutColor { get; set; } = "121,85,72";

        [JsonProperty("appointmentBufferBlockoutTextColor")]
        public string AppointmentBufferBlockoutTextColor { get; set; } = "255,255,255";

        [JsonProperty("recallBookingBuffer")]
        public int RecallBookingBuffer { get; set; }

        [JsonProperty("isUsedByTelrilinTemplate")]
        public bool IsUsedByTelrilinTemplate { get; set; }

        /// <summary>
        /// Defaults to true, so leaving it out of JSON turns fragment reduction on; only an
        /// explicit false turns it off.
        /// </summary>
        [JsonProperty("reduceFragmentedTimeslots")]
        public bool ReduceFragmentedTimeslots { get; set; } = true;

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// NotMapped keeps this list out of persistence; it exists only on the object and in its
        /// JSON.
        /// </summary>
        [JsonProperty("forTheseV6ProviderIds")]
        [NotMapped] public List<string> ForTheseV6ProviderIds { get; set; }

        [JsonProperty("forTheseTimeslots")]
        [NotMapped] public List<string> ForTheseTimeslots { get; set; }
    }
}
