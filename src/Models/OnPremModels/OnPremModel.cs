/*
 * Plain data holders for on-premises records: a location's contact and address fields, a provider
 * with role flags and an identifier formatter, and a recall type with recurrence fields. Only the
 * provider carries behaviour; the other classes are settable properties with no validation.
 */
using System;

namespace GodsEye.Models.OnPremModels
{
    public class OnPremLocation
    {
        public string LocationId { get; set; }

        public string LocationName { get; set; }

        public string LocationAddress { get; set; }

        public string LocationEmail { get; set; }

        public string LocationFax { get; set; }

        public string LocationPhone { get; set; }

        public string PostalCode { get; set; }

        public string City { get; set; }
    }

    public class OnPremProvider
    {
        /// <summary>
        /// This is the provider number of the provider in V6
        /// </summary>
        public int ProviderId { get; set; }

        public string ProviderUdid { get; set; }

        public string ProviderFirstName { get; set; }

        public string ProviderLastName { get; set; }

        public string ProviderTitle { get; set; }

        /// <summary>
        /// The role flags are separate booleans, and nothing here stops more than one of them from
        /// being true at once.
        /// </summary>
        public bool IsDentist { get; set; }

        public bool IsDenturist { get; set; }

        public bool IsHygienist { get; set; }

        /// <summary>
        /// Returns the UDID wrapped in exactly one pair of square brackets. Every existing '[' and
        /// ']' is stripped first, so 'A1' and '[A1]' both give '[A1]', and 'A]1' gives '[A1]'. A
        /// null or empty UDID yields an empty string, not '[]'.
        /// </summary>
        public string FormattedProviderUDID()
        {
            string formattedProviderUDID = string.Empty;

            try
            {
                if(ProviderUdid != null && ProviderUdid != string.Empty)
                {
                    formattedProviderUDID = ProviderUdid;

                    formattedProviderUDID = formattedProviderUDID.Replace("[", "").Replace("]", "");

                    formattedProviderUDID = "[" + formattedProviderUDID + "]";
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return formattedProviderUDID;
        }
    }

    public class OnPremRecallType
    {
        public string RecallTypeId { get; set; }

        public string Name { get; set; }

        public int RecurMonth { get; set; }

        public int RecurDay { get; set; }
    }
}
