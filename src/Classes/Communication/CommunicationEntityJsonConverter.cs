/*
 * Picks which CommunicationEntity type a JSON object deserializes into, based on which property
 * key it contains; the returned instance is empty.
 */
using GodsEye.Models;
using GodsEye.Models.SpidermanQuerySystem;
using Newtonsoft.Json.Linq;
using System;

namespace GodsEye.Classes.Communication
{
    public class CommunicationEntityJsonConverter : JsonCreationConverter<CommunicationEntity>
    {
        protected override CommunicationEntity Create(Type objectType, JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var appointmentDateToken = jObject["appointmentDate"];
            // This key is checked first, so an object with both appointmentDate and recallDate
            // becomes an Appointment; a key that is present with a null value still counts.
            if (appointmentDateToken != null)
            {
                return new Appointment();
            }

            var recallDateToken = jObject["recallDate"];
            if (recallDateToken != null)
            {
                return new Recall();
            }

            return new CommunicationEntity();
        }
    }
}
