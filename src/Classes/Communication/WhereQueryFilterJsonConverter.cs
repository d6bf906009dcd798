/*
 * Chooses the WhereQueryFilter subtype for incoming JSON by key: appointmentStartTime gives an
 * appointment filter, recallDateStart gives a recall filter, and anything else gives the base
 * filter.
 */
using GodsEye.Models.SpidermanQuerySystem;
using Newtonsoft.Json.Linq;
using System;

namespace GodsEye.Classes.Communication
{
    public class WhereQueryFilterJsonConverter : JsonCreationConverter<WhereQueryFilter>
    {
        protected override WhereQueryFilter Create(Type objectType, JObject jObject)
        {
            if (jObject == null)
            {
                throw new ArgumentNullException(nameof(jObject));
            }

            var appointmentStartTimeToken = jObject["appointmentStartTime"];
            // This key is tested before the recall key, so JSON holding both becomes an
            // AppointmentWhereQueryFilter; key matching is case-sensitive.
            if (appointmentStartTimeToken != null)
            {
                return new AppointmentWhereQueryFilter();
            }

            var recallDateStart = jObject["recallDateStart"];
            if (recallDateStart != null)
            {
                return new RecallWhereQueryFilter();
            }

            return new WhereQueryFilter();
        }
    }
}
