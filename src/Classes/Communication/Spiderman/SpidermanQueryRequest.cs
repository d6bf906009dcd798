/*
 * Request body for one Spiderman query: QueryID selects the query, and the optional filters, value
 * data and booking product key supply what it needs, alongside Signature and Hash.
 */
using GodsEye.Classes.Enumerations;
using GodsEye.Models.TelriLin;
using GodsEye.Models.SpidermanQuerySystem;
using System;

namespace GodsEye.Classes.Communication.Spiderman
{
    public class SpidermanQueryRequest : ApiRequest
    {
        public Guid? ClientId { get; set; }
        public Guid? OnlineBookingProductKey { get; set; }
        public QueryRequestQueryMethod QueryID { get; set; }
        public WhereQueryFilter? QueryFilter { get; set; }
        public UpdateQueryFilter? UpdateQueryFilter { get; set; }
        public BookAppointmentQueryFilter? BookAppointmentQueryFilter { get; set; }
        public string? ValueData { get; set; }
        /// <summary>
        /// Signature has no initializer here, so it is null until assigned.
        /// </summary>
        public Signature Signature { get; set; }
        public BlastModeFilter? BlastModeFilter { get; set; }
        public string Hash { get; set; } = string.Empty;
    }
}
