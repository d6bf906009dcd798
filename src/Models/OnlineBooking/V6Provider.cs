/*
 * Provider scheduling entry with an integer id, chair ids, priority, title and names, a start and
 * end time for each weekday from Sunday to Saturday, an overall start and end date, and an hour
 * offset from UTC. Every time and date field is nullable, so any day or bound missing from the
 * JSON stays null.
 */
using Newtonsoft.Json;

namespace GodsEye.Models.OnlineBooking;

public class V6Provider
{
    [JsonProperty("providerId")]
    public int ProviderId { get; set; }

    /// <summary>
    /// The lower-case property name matches the JSON key; with no initializer, the list is null
    /// when chairIds is absent.
    /// </summary>
    [JsonProperty("chairIds")]
    public List<string> chairIds { get; set; }

    [JsonProperty("priority")]
    public int Priority { get; set; }

    [JsonProperty("title")]
    public string? Title { get; set; }

    [JsonProperty("firstName")]
    public string? FirstName { get; set; }

    [JsonProperty("lastName")]
    public string? LastName { get; set; }

    /// <summary>
    /// Each weekday has its own independent start and end pair, so one can be set while the other
    /// stays null.
    /// </summary>
    [JsonProperty("sundayStartTime")]
    public DateTime? SundayStartTime { get; set; }

    [JsonProperty("sundayEndTime")]
    public DateTime? SundayEndTime { get; set; }

    [JsonProperty("mondayStartTime")]
    public DateTime? MondayStartTime { get; set; }

    [JsonProperty("mondayEndTime")]
    public DateTime? MondayEndTime { get; set; }

    [JsonProperty("tuesdayStartTime")]
    public DateTime? TuesdayStartTime { get; set; }

    [JsonProperty("tuesdayEndTime")]
    public DateTime? TuesdayEndTime { get; set; }

    [JsonProperty("wednesdayStartTime")]
    public DateTime? WednesdayStartTime { get; set; }

    [JsonProperty("wednesdayEndTime")]
    public DateTime? WednesdayEndTime { get; set; }

    [JsonProperty("thursdayStartTime")]
    public DateTime? ThursdayStartTime { get; set; }

    [JsonProperty("thursdayEndTime")]
    public DateTime? ThursdayEndTime { get; set; }

    [JsonProperty("fridayStartTime")]
    public DateTime? FridayStartTime { get; set; }

    [JsonProperty("fridayEndTime")]
    public DateTime? FridayEndTime { get; set; }

    [JsonProperty("saturdayStartTime")]
    public DateTime? SaturdayStartTime { get; set; }

    [JsonProperty("saturdayEndTime")]
    public DateTime? SaturdayEndTime { get; set; }

    [JsonProperty("startDate")]
    public DateTime? StartDate { get; set; }

    [JsonProperty("endDate")]
    public DateTime? EndDate { get; set; }

    /// <summary>
    /// Whole hours only; null when absent.
    /// </summary>
    [JsonProperty("utcHourDifference")]
    public int? UtcHourDifference { get; set; }
}
