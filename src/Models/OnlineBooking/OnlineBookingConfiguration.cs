/*
 * Bundles everything a booking client receives in one JSON payload: whether the product key is
 * valid, the lists of booking appointments and providers, the app theme, clinic data and
 * appointment booking settings. Most member types are named through the fully qualified Godseye
 * namespace, whose casing differs from this file's GodsEye namespace.
 */
using Godseye.Models.OnlineBooking;
using GodsEye.Classes.Enumerations;
using GodsEye.Models.Online_Booking;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GodsEye.Models.OnlineBooking
{
    public class OnlineBookingConfiguration
    {
        [JsonProperty("isValidProductKey")]
        public bool IsValidProductKey { get; set; }

        [JsonProperty("onlineBookingAppointments")]
        public List<Godseye.Models.OnlineBooking.OnlineBookingAppointment> OnlineBookingAppointments { get; set; }

        [JsonProperty("onlineBookingProviders")]
        public List<Godseye.Models.OnlineBooking.OnlineBookingProvider> OnlineBookingProviders { get; set; }

        [JsonProperty("onlineBookingAppTheme")]
        public Godseye.Models.OnlineBooking.OnlineBookingAppTheme OnlineBookingAppTheme { get; set; }

        [JsonProperty("onlineBookingClinicData")]
        public Godseye.Models.OnlineBooking.OnlineBookingClinicData OnlineBookingClinicData { get; set; }

        [JsonProperty("appointmentBooking")]
        public AppointmentBooking AppointmentBooking { get; set; }
    }
}
