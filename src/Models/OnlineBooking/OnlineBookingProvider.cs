/*
 * Describes one provider offered for online booking under a product key: image, V6 id, title and
 * names, provider type, chair ids kept as one stored string, and a priority. ForTheseV6ChairIds is
 * the NotMapped list form of the chairs; it is serialized to JSON but not persisted.
 */
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Godseye.Models.OnlineBooking
{
    public class OnlineBookingProvider
    {
        [JsonProperty("onlineBookingProviderId")]
        [Key]
        public Guid? OnlineBookingProviderId { get; set; }

        [Required]
        [JsonProperty("onlineBookingProductKey")]
        public Guid? OnlineBookingProductKey { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        [JsonProperty("v6ProviderId")]
        public string V6ProviderId { get; set; }

        [JsonProperty("v6ProviderTitle")]
        public string V6ProviderTitle { get; set; }

        [JsonProperty("v6ProviderFirstName")]
        public string V6ProviderFirstName { get; set; }

        [JsonProperty("v6ProviderLastName")]
        public string V6ProviderLastName { get; set; }

        [JsonProperty("v6ChairIds")]
        public string V6ChairIds { get; set; }

        [JsonProperty("v6ProviderType")]
        public ProviderType V6ProviderType { get; set; }

        /// <summary>
        /// Defaults to 99 when not supplied, whereas Priority on appointments defaults to 0.
        /// </summary>
        [JsonProperty("priority")]
        public int Priority { get; set; } = 99;

        /// <summary>
        /// This is a public field rather than a property. Newtonsoft still reads and writes it
        /// under the JsonProperty name.
        /// </summary>
        [JsonProperty("forTheseV6ChairIds")]
        [NotMapped] public List<string> ForTheseV6ChairIds;
    }
}
