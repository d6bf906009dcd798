/*
 * Holds one online-booking app's splash, hygiene and dental image URLs and two colors. Each theme
 * has its own key and is tied to a product through OnlineBookingProductKey.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Godseye.Models.OnlineBooking
{
    public class OnlineBookingAppTheme
    {
        [JsonProperty("onlineBookingAppThemeId")]
        [Key]
        public Guid? OnlineBookingAppThemeId { get; set; }

        /// <summary>
        /// The type is nullable, but Required makes data-annotation validation reject a missing
        /// product key.
        /// </summary>
        [Required]
        [JsonProperty("onlineBookingProductKey")]
        public Guid? OnlineBookingProductKey { get; set; }

        [JsonProperty("splashImageUrl")]
        public string SplashImageUrl { get; set; }

        [JsonProperty("hygieneImageUrl")]
        public string HygieneImageUrl { get; set; }

        [JsonProperty("dentalImageUrl")]
        public string DentalImageUrl { get; set; }

        /// <summary>
        /// Both colors are stored as 64-bit integers with fixed defaults, which apply to new
        /// objects and to JSON that omits the field.
        /// </summary>
        [Required]
        [JsonProperty("primaryColor")]
        public Int64 PrimaryColor { get; set; } = 0xFF7D65AB;

        [Required]
        [JsonProperty("secondaryColor")]
        public Int64 SecondaryColor { get; set; } = 0xFF33065C;
    }
}
