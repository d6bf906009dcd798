/*
 * Wraps one patient booking in a Toretto request; PatientBooking starts null, so senders must
 * assign it.
 */
using GodsEye.Classes.Communication.Toretto;
using GodsEye.Models.OnlineBooking;
using Newtonsoft.Json;

namespace GodsEye.Classes.API_Communication.Toretto
{
    public class TorettoOnlineBookingBookingRequest : TorettoRequest
    {
        public OnlineBookingPatientBooking PatientBooking { get; set; } = null!;
    }
}
