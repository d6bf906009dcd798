/*
 * Holds per-product clinic settings for online booking: language, provider booking and
 * notification rules, contact addresses, scheduler unit size, earliest-timeslot rule, preferred
 * billing provider, email/phone rule, patient notification credentials and ASAP-list options.
 * SchedulerTimeUnitsModified is NotMapped, so it travels in JSON but is never stored with the
 * rest.
 */
using GodsEye.Models.OnlineBooking;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Godseye.Models.OnlineBooking
{
    public class OnlineBookingClinicData
    {
        [JsonProperty("onlineBookingClinicDataId")]
        [Key]
        public Guid? OnlineBookingClinicDataId { get; set; }

        [Required]
        [JsonProperty("onlineBookingProductKey")]
        public Guid? OnlineBookingProductKey { get; set; }

        /// <summary>
        /// Required on a non-nullable enum can't fail validation. If JSON omits the field, the
        /// enum's default value is used instead.
        /// </summary>
        [Required]
        [JsonProperty("language")]
        public Language Language { get; set; }

        [Required]
        [JsonProperty("providerBookingRule")]
        public ProviderBookingRule ProviderBookingRule { get; set; }

        [JsonProperty("emailContact")]
        public string EmailContact { get; set; }

        [JsonProperty("smsContact")]
        public string SmsContact { get; set; }

        [Required]
        [JsonProperty("bookingNotificationRule")]
        public BookingNotificationRule BookingNotificationRule { get; set; }

        [JsonProperty("bookingNotificationEmail")]
        public string BookingNotificationEmail { get; set; }

        /// <summary>
        /// Defaults to FifteenMinutes for new objects and for JSON that leaves it out.
        /// </summary>
        [Required]
        [JsonProperty("schedulerTimeUnits")]
        public SchedulerTimeUnits SchedulerTimeUnits { get; set; } = SchedulerTimeUnits.FifteenMinutes;

        [Required]
        [JsonProperty("earliestTimeslotRule")]
        public EarliestTimeslotRule EarliestTimeslotRule { get; set; }

        [JsonProperty("v6PreferredBillingProviderId")]
        public string V6PreferredBillingProviderId { get; set; }

        [JsonProperty("emailPhoneRule")]
        public EmailPhoneRule EmailPhoneRule { get; set; }

        /// <summary>
        /// These nested credential objects have their shape defined in their own classes. Either
        /// one is null when JSON omits it.
        /// </summary>
        [JsonProperty("patientNotificationSmsCredentials")]
        public OnlineBookingCredentialsSms PatientNotificationSmsCredentials { get; set; }

        [JsonProperty("patientNotificationEmailCredentials")]
        public OnlineBookingCredentialsEmail PatientNotificationEmailCredentials { get; set; }

        /// <summary>
        /// Defaults to 14 when absent. It is a plain int with no range check here, so zero or
        /// negative values pass through.
        /// </summary>
        [JsonProperty("asapListDayThreshold")]
        public int AsapListDayThreshold { get; set; } = 14;

        [JsonProperty("enableAsapListCreation")]
        public bool EnableAsapListCreation { get; set; }

        [NotMapped]
        [JsonProperty("schedulerTimeUnitsModified")]
        public bool SchedulerTimeUnitsModified { get; set; }
    }
}
