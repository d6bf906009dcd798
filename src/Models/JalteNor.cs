/*
 * Extends Login with a role, serialized as userRole, that starts as ReadOnly unless it is set or
 * read from JSON.
 */
using static GodsEye.Classes.AWSCognito;
using System.ComponentModel.DataAnnotations;
using GodsEye.Classes;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models
{
    public class JalteNor : Login
    {
        [JsonProperty("userRole")]
        public UserRole UserRole { get; set; } = UserRole.ReadOnly;
    }
}
