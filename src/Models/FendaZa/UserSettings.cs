using Newtonsoft.Json;

namespace GodsEye.Models.FendaZa
{
    /// <summary>
    /// Per-user settings — synced across devices, unlike per-browser localStorage values
    /// </summary>
    public class UserSettings
    {
        /// <summary>
        /// Primary key
        /// </summary>
        [JsonProperty("userSettingsId")]
        public Guid? UserSettingsId { get; set; } = null!;
        /// <summary>
        /// Foreign key — one UserSettings row per User
        /// </summary>
        [JsonProperty("userId")]
        public Guid? UserId { get; set; } = null!;
        /// <summary>
        /// Whether the device/status columns are shown in the calendar
        /// </summary>
        [JsonProperty("showDeviceColumns")]
        public bool ShowDeviceColumns { get; set; } = false;
        /// <summary>
        /// Calendar zoom/font scale multiplier (1.0 = 100%)
        /// </summary>
        [JsonProperty("calendarScale")]
        public double CalendarScale { get; set; } = 1.0;
        /// <summary>
        /// Calendar brightness multiplier for light theme (1.0 = full bright)
        /// </summary>
        [JsonProperty("calendarBrightnessLightTheme")]
        public double CalendarBrightnessLightTheme { get; set; } = 1.0;
        /// <summary>
        /// Calendar brightness multiplier for dark theme (0.2 = dimmed)
        /// </summary>
        [JsonProperty("calendarBrightnessDarkTheme")]
        public double CalendarBrightnessDarkTheme { get; set; } = 0.2;
        /// <summary>
        /// Dashboard calendar brightness multiplier for light theme (0.5 = dimmed by default)
        /// </summary>
        [JsonProperty("calendarDashBrightnessLightTheme")]
        public double CalendarDashBrightnessLightTheme { get; set; } = 0.5;
        /// <summary>
        /// Dashboard calendar brightness multiplier for dark theme (0.9 = nearly full bright)
        /// </summary>
        [JsonProperty("calendarDashBrightnessDarkTheme")]
        public double CalendarDashBrightnessDarkTheme { get; set; } = 0.9;
    }
}
