using GodsEye.Models.API_Communication.TelriLin;
using GodsEye.Models.TelriLin;
using System;

namespace GodsEye.Classes.Communication.TelriLin
{
    /// <summary>
    ///     TELRILIN SPECIFIC 
    ///     Must have a PracticeId (aka Key) for Toretto to find the practice and get the Telrilin Credentials to talk to TelriLin
    /// </summary>
    public class TelrilinRequest : ApiRequest
    {
        /// <summary>
        /// Non-nullable key Toretto uses to find the practice and its TelriLin credentials; an
        /// omitted value becomes Guid.Empty.
        /// </summary>
        public Guid PracticeId { get; set; }
        public Guid? LocationId { get; set; }
        public Enumerations.CommunicationMethod CommunicationMethod { get; set; }
        public string V6LocationId { get; set; }
        public ServiceCredentials ServiceCredentials { get; set; }
        /// <summary>
        /// Typed as object, so its shape depends on the caller and serialises as whatever was
        /// assigned.
        /// </summary>
        public object Location { get; set; }
        public Signature Signature { get; set; } = new Signature();
        public string Hash { get; set; } = string.Empty;
    }
}
