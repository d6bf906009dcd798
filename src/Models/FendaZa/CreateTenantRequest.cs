/*
 * JSON body naming a practice by id and an owner string.
 */
using Newtonsoft.Json;

namespace GodsEye.Models.FendaZa;

public class CreateTenantRequest
{
    [JsonProperty("practiceId")]
    public Guid PracticeId { get; set; }
    
    /// <summary>
    /// Has no initializer, so it is null when owner is absent.
    /// </summary>
    [JsonProperty("owner")]
    public string Owner { get; set; }
}
