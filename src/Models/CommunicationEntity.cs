using System;
using Newtonsoft.Json;
using GodsEye.Classes.Communication;
using GodsEye.Classes.Enumerations;
using GodsEye.Classes.MiscFunctions;

namespace GodsEye.Models
{
    /// <summary>
    /// Base record for a message recipient, with location and provider details. Serialization goes
    /// through a custom converter, so the JsonProperty names alone may not decide the JSON shape.
    /// </summary>
    [JsonConverter(typeof(CommunicationEntityJsonConverter))]
    public class CommunicationEntity
    {
        #region Building Blocks

        /// <summary>
        /// Entity ID
        /// </summary>
        [JsonProperty("entityId")]
        public string EntityId { get; set; }

        /// <summary>
        /// Entity Type
        /// </summary>
        [JsonProperty("entityType")]
        public CommunicationEntityType EntityType { get; set; }

        /// <summary>
        /// Recipient ID
        /// </summary>
        [JsonProperty("recipientId")]
        public string RecipientId { get; set; }

        /// <summary>
        /// Location ID
        /// </summary>
        [JsonProperty("locationId")]
        public string LocationId { get; set; }

        /// <summary>
        /// Recipient Language
        /// </summary>
        [JsonProperty("recipientLanguage")]
        public Language RecipientLanguage { get; set; }

        /// <summary>
        /// Recipient Phone
        /// </summary>
        [JsonProperty("recipientPhone")]
        public string RecipientPhone { get; set; }

        /// <summary>
        /// Recipient Email
        /// </summary>
        [JsonProperty("recipientEmail")]
        public string RecipientEmail { get; set; }

        /// <summary>
        /// Recipient wants email
        /// </summary>
        [JsonProperty("recipientWantsEmail")]
        public bool RecipientWantsEmail { get; set; }

        /// <summary>
        /// Recipient wants SMS
        /// </summary>
        [JsonProperty("recipientWantsSMS")]
        public bool RecipientWantsSMS { get; set; }

        /// <summary>
        /// Recipient UDID
        /// </summary>
        [JsonProperty("recipientUDID")]
        public string RecipientUDID { get; set; }

        /// <summary>
        /// Recipient Title
        /// </summary>
        [JsonProperty("recipientTitle")]
        public string RecipientTitle { get; set; }

        /// <summary>
        /// Recipient First Name
        /// </summary>
        [JsonProperty("recipientFirstName")]
        public string RecipientFirstName { get; set; }

        /// <summary>
        /// Recipient Middle Name
        /// </summary>
        [JsonProperty("recipientMiddleName")]
        public string RecipientMiddleName { get; set; }

        /// <summary>
        /// Recipient Last Name
        /// </summary>
        [JsonProperty("recipientLastName")]
        public string RecipientLastName { get; set; }

        /// <summary>
        /// Recipient Preferred Name
        /// </summary>
        [JsonProperty("recipientPreferredName")]
        public string RecipientPreferredName { get; set; }

        /// <summary>
        /// Location Name
        /// </summary>
        [JsonProperty("locationName")]
        public string LocationName { get; set; }

        /// <summary>
        /// Location Address
        /// </summary>
        [JsonProperty("locationAddress")]
        public string LocationAddress { get; set; }

        /// <summary>
        /// Location Phone
        /// </summary>
        [JsonProperty("locationPhone")]
        public string LocationPhone { get; set; }

        /// <summary>
        /// Location Fax
        /// </summary>
        [JsonProperty("locationFax")]
        public string LocationFax { get; set; }

        /// <summary>
        /// Location Email
        /// </summary>
        [JsonProperty("locationEmail")]
        public string LocationEmail { get; set; }

        /// <summary>
        /// Provider Billing Title
        /// </summary>
        [JsonProperty("providerBillingTitle")]
        public string ProviderBillingTitle { get; set; }

        /// <summary>
        /// Provider Billing First Name
        /// </summary>
        [JsonProperty("providerBillingFirstName")]
        public string ProviderBillingFirstName { get; set; }

        /// <summary>
        /// Provider Billing Last Name
        /// </summary>
        [JsonProperty("providerBillingLastName")]
        public string ProviderBillingLastName { get; set; }

        /// <summary>
        /// Provider Treatment Title
        /// </summary>
        [JsonProperty("providerTreatmentTitle")]
        public string ProviderTreatmentTitle { get; set; }

        /// <summary>
        /// Provider Treatment First Name
        /// </summary>
        [JsonProperty("providerTreatmentFirstName")]
        public string ProviderTreatmentFirstName { get; set; }

        /// <summary>
        /// Provider Treatment Last Name
        /// </summary>
        [JsonProperty("providerTreatmentLastName")]
        public string ProviderTreatmentLastName { get; set; }

        /// <summary>
        /// Recipient Birth Date
        /// </summary>
        [JsonProperty("recipientBirthDate")]
        public DateTime? RecipientBirthDate { get; set; }

        /// <summary>
        /// Confirmation Link
        /// </summary>
        public string ConfirmationLink { get; set; }

        /// <summary>
        /// Blast Filter ID
        /// </summary>
        [JsonProperty("blastFilterId")]
        public Guid? BlastFilterId { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the communication entity type
        /// </summary>
        /// <returns>Communication entity type</returns>
        public CommunicationEntityType GetCommunicationEntityType()
        {
            // Returns the stored type as is.
            return EntityType;
        }

        /// <summary>
        /// Gets the UDID in a formatted format
        /// </summary>
        /// <returns>Formatted UDID</returns>
        public string UDIDFormatted()
        {
            return RecipientUDID;
        }

        /// <summary>
        /// Gets the title in a formatted format
        /// </summary>
        /// <returns>Formatted title</returns>
        public string TitleFormatted()
        {
            return RecipientTitle;
        }

        /// <summary>
        /// Gets the first name in a formatted format
        /// </summary>
        /// <returns>Formatted first name</returns>
        public string FirstNameFormatted()
        {
            return RecipientFirstName;
        }

        /// <summary>
        /// Gets the middle name in a formatted format
        /// </summary>
        /// <returns>Formatted middle name</returns>
        public string MiddleNameFormatted()
        {
            return RecipientMiddleName;
        }

        /// <summary>
        /// Gets the last name in a formatted format
        /// </summary>
        /// <returns>Formatted last name</returns>
        public string LastNameFormatted()
        {
            return RecipientLastName;
        }

        /// <summary>
        /// Gets the preferred name in a formatted format
        /// </summary>
        /// <returns>Formatted preferred name</returns>
        public string PreferredNameFormatted()
        {
            // An empty preferred name counts as missing, so the first name is used.
            if (!string.IsNullOrEmpty(RecipientPreferredName))
            {
                return RecipientPreferredName;
            }
            // Can still be null when the first name is null.
            return RecipientFirstName;
        }

        /// <summary>
        /// Gets the full name in a formatted format
        /// </summary>
        /// <returns>Formatted full name</returns>
        public string FullNameFormatted()
        {
            // Uses the recipient's middle name, where the provider versions below pass an empty
            // one.
            return StringFunctions.FormatName(
                string.Empty,
                RecipientTitle,
                RecipientFirstName,
                RecipientMiddleName,
                RecipientLastName,
                true,
                false,
                false,
                StringFunctions.MiddleNameFormat.Full);
        }

        /// <summary>
        /// Gets the family ID
        /// </summary>
        /// <returns>Family ID</returns>
        public string FamilyId()
        {
            // With no dot, the UDID is returned unchanged, null or empty included.
            string returnValue = RecipientUDID;

            if (!string.IsNullOrEmpty(RecipientUDID))
            {
                if (RecipientUDID.Contains("."))
                {
                    // Skips the first character and keeps what lies between it and the first dot,
                    // e.g. "A123.4" gives "123".
                    returnValue = RecipientUDID.Substring(1, RecipientUDID.IndexOf(".") - 1);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the location name in a formatted format
        /// </summary>
        /// <returns>Formatted location name</returns>
        public string LocationNameFormatted()
        {
            return LocationName;
        }

        /// <summary>
        /// Gets the location address in a formatted format
        /// </summary>
        /// <returns>Formatted location address</returns>
        public string LocationAddressFormatted()
        {
            return LocationAddress;
        }

        /// <summary>
        /// Gets the location phone in a formatted format
        /// </summary>
        /// <returns>Formatted location phone</returns>
        public string LocationPhoneFormatted()
        {
            return LocationPhone;
        }

        /// <summary>
        /// Gets the location fax in a formatted format
        /// </summary>
        /// <returns>Formatted location fax</returns>
        public string LocationFaxFormatted()
        {
            return LocationFax;
        }

        /// <summary>
        /// Gets the location email in a formatted format
        /// </summary>
        /// <returns>Formatted location email</returns>
        public string LocationEmailFormatted()
        {
            return LocationEmail;
        }

        /// <summary>
        /// Gets the provider billing title in a formatted format
        /// </summary>
        /// <returns>Formatted provider billing title</returns>
        public string ProviderBillingTitleFormatted()
        {
            return ProviderBillingTitle;
        }

        /// <summary>
        /// Gets the provider billing first name in a formatted format
        /// </summary>
        /// <returns>Formatted provider billing first name</returns>
        public string ProviderBillingFirstNameFormatted()
        {
            return ProviderBillingFirstName;
        }

        /// <summary>
        /// Gets the provider billing last name in a formatted format
        /// </summary>
        /// <returns>Formatted provider billing last name</returns>
        public string ProviderBillingLastNameFormatted()
        {
            return ProviderBillingLastName;
        }

        /// <summary>
        /// Gets the provider billing full name in a formatted format
        /// </summary>
        /// <returns>Formatted provider billing full name</returns>
        public string ProviderBillingFullNameFormatted()
        {
            // The middle name is always empty for providers.
            return StringFunctions.FormatName(
                string.Empty,
                ProviderBillingTitle,
                ProviderBillingFirstName,
                string.Empty,
                ProviderBillingLastName,
                true,
                false,
                false,
                StringFunctions.MiddleNameFormat.Full);
        }

        /// <summary>
        /// Gets the provider treatment title in a formatted format
        /// </summary>
        /// <returns>Formatted provider treatment title</returns>
        public string ProviderTreatmentTitleFormatted()
        {
            return ProviderTreatmentTitle;
        }

        /// <summary>
        /// Gets the provider treatment first name in a formatted format
        /// </summary>
        /// <returns>Formatted provider treatment first name</returns>
        public string ProviderTreatmentFirstNameFormatted()
        {
            return ProviderTreatmentFirstName;
        }

        /// <summary>
        /// Gets the provider treatment last name in a formatted format
        /// </summary>
        /// <returns>Formatted provider treatment last name</returns>
        public string ProviderTreatmentLastNameFormatted()
        {
            return ProviderTreatmentLastName;
        }

        /// <summary>
        /// Gets the provider treatment full name in a formatted format
        /// </summary>
        /// <returns>Formatted provider treatment full name</returns>
        public string ProviderTreatmentFullNameFormatted()
        {
            // Same layout as the billing name, using the treatment provider fields.
            return StringFunctions.FormatName(
                string.Empty,
                ProviderTreatmentTitle,
                ProviderTreatmentFirstName,
                string.Empty,
                ProviderTreatmentLastName,
                true,
                false,
                false,
                StringFunctions.MiddleNameFormat.Full);
        }

        /// <summary>
        /// Gets the confirmation link in a formatted format
        /// </summary>
        /// <returns>Formatted confirmation link</returns>
        public string ConfirmationLinkFormatted()
        {
            // Returned unchanged.
            return ConfirmationLink;
        }

        #endregion
    }
}
