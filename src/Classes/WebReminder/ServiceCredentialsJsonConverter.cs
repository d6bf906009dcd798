/*
 * Chooses the concrete ServiceCredentials subtype for JSON deserialization by which id property is
 * present; the base converter then populates that instance.
 */
using GodsEye.Models.TelriLin;
using Newtonsoft.Json.Linq;
using System;

namespace GodsEye.Classes.WebReminder
{
    public class ServiceCredentialsJsonConverter : JsonCreationConverter<ServiceCredentials>
    {
        // This is based on the discriminator property
        protected override ServiceCredentials Create(Type objectType, JObject jObject)
        {
            if (jObject == null) throw new ArgumentNullException("jObject");
            // emailInfoId is checked first, so JSON carrying both ids becomes EmailInfo; neither
            // id yields the base type.
            if (jObject["emailInfoId"] != null)
            {
                return new EmailInfo();
            }
            else if (jObject["smsInfoId"] != null)
            {
                return new SMSInfo();
            }
            else
            {
                return new ServiceCredentials();
            }
        }
    }
}
