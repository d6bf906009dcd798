/*
 * Turns appointment data read from JSON into display strings for English or French messages. Each
 * Appointment holds a list of time-and-treatment details, provider names and, optionally, other
 * appointments on the same day. Most single-value formatters read only the first detail. The All*
 * methods merge the appointment with its same-day list, drop any without details, sort them by
 * start time and join one entry per appointment. The separator between entries is chosen by send
 * method: HTML breaks for email and newlines otherwise. All time text comes from one private
 * helper that formats the clock time in the en-US or fr-CA culture and returns an empty string for
 * any other language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Enumerations = GodsEye.Classes.Enumerations;

namespace GodsEye.Models
{
    /// <summary>
    /// Every language switch in this class handles only English and French, so any other language
    /// value produces empty date and time text rather than falling back to some default culture.
    /// </summary>
    public class Appointment: CommunicationEntity
    {
        /// <summary>
        /// One timed block of the appointment; the single-value and All* formatters read only the
        /// first entry of AppointmentInfo, while FullAppointmentInfo walks every entry.
        /// </summary>
        public class AppointmentDetails
        {
            /// <summary>
            /// Both times keep their own offset, and the formatters print the clock time in that
            /// offset without converting it to local time.
            /// </summary>
            [JsonProperty("appointmentStartTime")]
            public DateTimeOffset? AppointmentStartTime { get; set; }

            [JsonProperty("appointmentEndTime")]
            public DateTimeOffset? AppointmentEndTime { get; set; }

            /// <summary>
            /// Defaults to an empty string so a detail read from JSON without a treatment gives no
            /// treatment text; the three-argument constructor can still store null, which the
            /// formatters also treat as absent because they test with IsNullOrEmpty.
            /// </summary>
            [JsonProperty("appointmentTreatment")]
            public string AppointmentTreatment { get; set; } = string.Empty;

            [JsonProperty("appointmentStatusName")]
            public string? AppointmentStatusName { get; set; }

            [JsonProperty("appointmentCategory")]
            public string? AppointmentCategory { get; set; }

            /// <summary>
            /// Parameterless constructor that Json.NET uses when building details from JSON, since
            /// a public default constructor is preferred over the parameterised one.
            /// </summary>
            public AppointmentDetails()
            { }

            public AppointmentDetails(DateTime? startTime, DateTime? endTime, string treatment)
            {
                // new DateTimeOffset(DateTime) takes the offset from the value's Kind: zero for
                // Utc, and the machine's local offset for Local or Unspecified, so an Unspecified
                // 9:00 on a UTC-5 machine becomes 9:00 -05:00.
                AppointmentStartTime = (startTime != null) ? new DateTimeOffset((DateTime)startTime) : null;
                AppointmentEndTime = (endTime != null) ? new DateTimeOffset((DateTime)endTime) : null;
                AppointmentTreatment = treatment;
            }
        }

        /// <summary>
        /// Starts as an empty list so an appointment built in code has no details rather than a
        /// null list; JSON can still set it to null, which every reader below except
        /// FullAppointmentInfo checks for.
        /// </summary>
        [JsonProperty("appointmentInfo")]
        public List<AppointmentDetails> AppointmentInfo { get; set; } = new List<AppointmentDetails>();

        /// <summary>
        /// Only the date part is shown, through the long date pattern; start and end clock times
        /// come from the details, not from this value.
        /// </summary>
        [JsonProperty("appointmentDate")]
        public DateTime AppointmentDate { get; set; }

        [JsonProperty("appointmentProviderId")]
        public int AppointmentProviderId { get; set; }

        [JsonProperty("appointmentProviderTitle")]
        public string? AppointmentProviderTitle { get; set; }

        [JsonProperty("appointmentProviderFirstName")]
        public string? AppointmentProviderFirstName { get; set; }

        [JsonProperty("appointmentProviderLastName")]
        public string? AppointmentProviderLastName { get; set; }

        /// <summary>
        /// Other appointments merged into the All* outputs; only one level is read, so their own
        /// SameDayAppointments are ignored, and if this list contains this same appointment it is
        /// printed twice.
        /// </summary>
        [JsonProperty("sameDayAppointments")]
        public List<Appointment>? SameDayAppointments { get; set; }

        /// <summary>
        /// Two spaces between the date, time range and treatment in FullAppointmentInfo; TEXT_RANGE
        /// sits between the start and end times in every ranged output.
        /// </summary>
        private const string TEXT_DELIMITER = "  ";
        private const string TEXT_RANGE = " - ";

        /// <summary>
        /// Returns the first detail, or null when the list is null or empty; the All* methods use
        /// that null to drop appointments that have no details.
        /// </summary>
        public AppointmentDetails GetAppointmentInfo()
        {
            AppointmentDetails? result = null;

            if (this.AppointmentInfo != null && this.AppointmentInfo.Count > 0)
            {
                result = this.AppointmentInfo[0];
            }

            return result;
        }

        /// <summary>
        /// The "D" long date pattern prints the date in the culture's long form with the month
        /// written out and no time of day; any language other than English or French returns an
        /// empty string.
        /// </summary>
        public string DateOfAppointmentFormattedLong(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            string result = string.Empty;

            switch (language)
            {
                case Enumerations.Language.English:
                    result = this.AppointmentDate.ToString("D", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                    break;
                case Enumerations.Language.French:
                    result = this.AppointmentDate.ToString("D", System.Globalization.CultureInfo.GetCultureInfo("fr-CA"));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Start clock time of the first detail only; empty when there are no details, no start
        /// time, or the language is not supported.
        /// </summary>
        public string StartTimeFormattedShort(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            string result = string.Empty;

            if (this.AppointmentInfo != null && this.AppointmentInfo.Count > 0)
            {
                result = FormatShortTime(this.AppointmentInfo[0].AppointmentStartTime, language);
            }

            return result;
        }

        /// <summary>
        /// Mirrors StartTimeFormattedShort for the end time; Count &gt;= 1 is the same test as
        /// Count &gt; 0.
        /// </summary>
        public string EndTimeFormattedShort(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            string result = string.Empty;

            if (this.AppointmentInfo != null && this.AppointmentInfo.Count >= 1)
            {
                result = FormatShortTime(this.AppointmentInfo[0].AppointmentEndTime, language);
            }

            return result;
        }

        /// <summary>
        /// Subtracts start from end and prints TotalMinutes with the current culture's number
        /// format. For example, 9:00 to 9:45 gives "45", 9:00 to 9:30:30 gives "30.5", and an end
        /// before the start gives a negative number. Both times must be set or the result is empty;
        /// different offsets are handled because DateTimeOffset subtraction compares instants.
        /// </summary>
        public string DurationFormatted(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            string result = string.Empty;

            if (this.AppointmentInfo != null && this.AppointmentInfo.Count >= 1)
            {
                if (this.AppointmentInfo[0].AppointmentStartTime != null)
                {
                    if (this.AppointmentInfo[0].AppointmentEndTime != null)
                    {
                        result = (this.AppointmentInfo[0].AppointmentEndTime.Value - this.AppointmentInfo[0].AppointmentStartTime.Value).TotalMinutes.ToString();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first detail's treatment as stored, which is null if that detail was built
        /// with a null treatment.
        /// </summary>
        public string TreatmentFormatted(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            string result = string.Empty;

            if (this.AppointmentInfo != null && this.AppointmentInfo.Count >= 1)
            {
                result = this.AppointmentInfo[0].AppointmentTreatment;
            }

            return result;
        }

        /// <summary>
        /// Lists every detail with its treatment; FullAppointmentDateFormatted below builds the
        /// same lines without treatments.
        /// </summary>
        public string FullAppointmentInfoFormatted(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            return FullAppointmentInfo(true, language, sendMethod);
        }

        public string FullAppointmentDateFormatted(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            return FullAppointmentInfo(false, language, sendMethod);
        }

        public string ProviderAppointmentTitleFormatted(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            return this.AppointmentProviderTitle;
        }

        public string ProviderAppointmentFirstNameFormatted(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            return this.AppointmentProviderFirstName;
        }

        public string ProviderAppointmentLastNameFormatted(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            return this.AppointmentProviderLastName;
        }

        /// <summary>
        /// Passes empty strings for the first and fourth name parts and lets
        /// StringFunctions.FormatName assemble the title, first and last names; the All* methods
        /// add " with " or " avec " only when this result is non-empty.
        /// </summary>
        public string ProviderAppointmentFullNameFormatted(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            return Classes.MiscFunctions.StringFunctions.FormatName(string.Empty, this.AppointmentProviderTitle, this.AppointmentProviderFirstName, string.Empty, this.AppointmentProviderLastName);
        }

        /// <summary>
        /// Lists each merged appointment as "start - end (N minutes)" in start-time order. For
        /// example, English over SMS with 9:00-9:30 and 10:00-10:45 gives "9:00 AM - 9:30 AM (30
        /// minutes)\n10:00 AM - 10:45 AM (45 minutes)". Email uses a single "&lt;br&gt;" instead,
        /// and the word "minutes" is the same in both languages.
        /// </summary>
        public string AllAppointmentTime(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            string result = string.Empty;
            string startTime = string.Empty;
            string endTime = string.Empty;
            string seperater = string.Empty;
            bool hasData = true;

            // Email gets an HTML break; SMS and any other send method get a newline.
            switch(sendMethod)
            {
                case Enumerations.SendMethod.Email:
                    seperater = "<br>";
                    break;
                case Enumerations.SendMethod.SMS:
                    seperater = "\n";
                    break;
                default:
                    seperater = "\n";
                    break;
            }

            // The appointment itself is the first candidate in the list, and OrderBy is a stable
            // sort, so with equal start times it stays ahead of the same-day ones.
            List<Appointment> listOfAppts = new List<Appointment>
            {
                this
            };

            if (this.SameDayAppointments != null)
            {
                listOfAppts.AddRange(this.SameDayAppointments);
            }

            // Appointments without details, this one included, are left out. A null start time
            // sorts before any set start time.
            listOfAppts = listOfAppts.Where(a => a.GetAppointmentInfo() != null).OrderBy(a => a.GetAppointmentInfo().AppointmentStartTime).ToList();

            // hasData starts true and is cleared on the first pass, so the separator goes only
            // between entries and never before the first or after the last; an empty list returns
            // an empty string.
            foreach (var appointment in listOfAppts)
            {
                startTime = appointment.StartTimeFormattedShort(language, sendMethod);
                endTime = appointment.EndTimeFormattedShort(language, sendMethod);

                if (hasData==false)
                {
                    result += seperater;
                }
                else
                {
                    hasData = false;
                }

                result += $"{startTime}{TEXT_RANGE}{endTime} ({appointment.DurationFormatted(language, sendMethod)} minutes)" ;
            }

            return result;
        }

        /// <summary>
        /// Joins only the start times of the merged, sorted appointments, for example "9:00
        /// AM&lt;br&gt;10:00 AM" for email, with one separator between each pair.
        /// </summary>
        public string AllAppointmentStartTime(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            string result = string.Empty;
            string startTime = string.Empty;
            string treatment = string.Empty;
            string seperater = string.Empty;

            bool hasData = true;

            switch(sendMethod)
            {
                case Enumerations.SendMethod.Email:
                    seperater = "<br>";
                    break;
                case Enumerations.SendMethod.SMS:
                    seperater = "\n";
                    break;
                default:
                    seperater = "\n";
                    break;
            }

            List<Appointment> listOfAppts = new List<Appointment>
            {
                this
            };

            if (this.SameDayAppointments != null)
            {
                listOfAppts.AddRange(this.SameDayAppointments);
            }

            listOfAppts = listOfAppts.Where(a => a.GetAppointmentInfo() != null).OrderBy(a => a.GetAppointmentInfo().AppointmentStartTime).ToList();

            foreach (var appointment in listOfAppts)
            {
                startTime = appointment.StartTimeFormattedShort(language, sendMethod);

                if (hasData==false)
                {
                    result += seperater;
                }
                else
                {
                    hasData = false;
                }

                result += startTime;
            }

            return result;
        }

        /// <summary>
        /// Same merge and order as AllAppointmentTime, but entries are split by a blank line
        /// ("&lt;br&gt;&lt;br&gt;" or two newlines) and the treatment follows the time range.
        /// </summary>
        public string AllAppointmentInfoWithTreatment(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            string result = string.Empty;
            string startTime = string.Empty;
            string endTime = string.Empty;
            string treatment = string.Empty;
            List<Appointment> listOfAppts = new List<Appointment>
            {
                this
            };

            bool hasData = true;
            string seperater = string.Empty;

            switch(sendMethod)
            {
                case Enumerations.SendMethod.Email:
                    seperater = "<br><br>";
                    break;
                case Enumerations.SendMethod.SMS:
                    seperater = "\n\n";
                    break;
                default:
                    seperater = "\n\n";
                    break;
            }

            if (this.SameDayAppointments != null)
            {
                listOfAppts.AddRange(this.SameDayAppointments);
            }

            listOfAppts = listOfAppts.Where(a => a.GetAppointmentInfo() != null).OrderBy(a => a.GetAppointmentInfo().AppointmentStartTime).ToList();

            foreach (var appointment in listOfAppts)
            {
                startTime = appointment.StartTimeFormattedShort(language, sendMethod);
                endTime = appointment.EndTimeFormattedShort(language, sendMethod);
                treatment = appointment.TreatmentFormatted(language, sendMethod);

                // The connective is added only for a non-empty treatment, so an entry without one
                // reads "9:00 AM - 9:30 AM (30 minutes)"; for a language other than English or
                // French the treatment is appended with no leading word or space.
                if (!string.IsNullOrEmpty(treatment))
                {
                    switch (language)
                    {
                        case Enumerations.Language.English:
                            treatment = " for " + treatment;
                            break;
                        case Enumerations.Language.French:
                            treatment = " pour " + treatment;
                            break;
                    }
                }

                if (hasData==false)
                {
                    result += seperater;
                }
                else
                {
                    hasData = false;
                }

                // Example in English: "9:00 AM - 9:30 AM for Cleaning (30 minutes)".
                result += $"{startTime}{TEXT_RANGE}{endTime}{treatment} ({appointment.DurationFormatted(language, sendMethod)} minutes)";
            }

            return result;
        }

        /// <summary>
        /// Same layout as AllAppointmentInfoWithTreatment, with the provider's full name in place
        /// of the treatment.
        /// </summary>
        public string AllAppointmentInfoWithProvider(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            string result = string.Empty;
            string startTime = string.Empty;
            string endTime = string.Empty;
            string provider = string.Empty;
            List<Appointment> listOfAppts = new List<Appointment>
            {
                this
            };

            bool hasData = true;
            string seperater = string.Empty;

            switch(sendMethod)
            {
                case Enumerations.SendMethod.Email:
                    seperater = "<br><br>";
                    break;
                case Enumerations.SendMethod.SMS:
                    seperater = "\n\n";
                    break;
                default:
                    seperater = "\n\n";
                    break;
            }

            if (this.SameDayAppointments != null)
            {
                listOfAppts.AddRange(this.SameDayAppointments);
            }

            listOfAppts = listOfAppts.Where(a => a.GetAppointmentInfo() != null).OrderBy(a => a.GetAppointmentInfo().AppointmentStartTime).ToList();

            foreach (var appointment in listOfAppts)
            {
                startTime = appointment.StartTimeFormattedShort(language, sendMethod);
                endTime = appointment.EndTimeFormattedShort(language, sendMethod);
                provider = appointment.ProviderAppointmentFullNameFormatted(language, sendMethod);

                // An empty name gets no " with " or " avec " prefix, so the entry shrinks to the
                // plain range and duration.
                if (!string.IsNullOrEmpty(provider))
                {
                    switch (language)
                    {
                        case Enumerations.Language.English:
                            provider = " with " + provider;
                            break;
                        case Enumerations.Language.French:
                            provider = " avec " + provider;
                            break;
                    }
                }

                if (hasData==false)
                {
                    result += seperater;
                }
                else
                {
                    hasData = false;
                }

                result += $"{startTime}{TEXT_RANGE}{endTime}{provider} ({appointment.DurationFormatted(language, sendMethod)} minutes)";
            }

            return result;
        }

        /// <summary>
        /// Combines both previous layouts, with the provider placed before the treatment in each
        /// entry.
        /// </summary>
        public string AllAppointmentInfoFullInfo(Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            string result = string.Empty;
            string startTime = string.Empty;
            string endTime = string.Empty;
            string treatment = string.Empty;
            string provider = string.Empty;
            List<Appointment> listOfAppts = new List<Appointment>
            {
                this
            };

            bool hasData = true;
            string seperater = string.Empty;

            switch(sendMethod)
            {
                case Enumerations.SendMethod.Email:
                    seperater = "<br><br>";
                    break;
                case Enumerations.SendMethod.SMS:
                    seperater = "\n\n";
                    break;
                default:
                    seperater = "\n\n";
                    break;
            }

            if (this.SameDayAppointments != null)
            {
                listOfAppts.AddRange(this.SameDayAppointments);
            }

            listOfAppts = listOfAppts.Where(a => a.GetAppointmentInfo() != null).OrderBy(a => a.GetAppointmentInfo().AppointmentStartTime).ToList();

            foreach (var appointment in listOfAppts)
            {
                startTime = appointment.StartTimeFormattedShort(language, sendMethod);
                endTime = appointment.EndTimeFormattedShort(language, sendMethod);
                treatment = appointment.TreatmentFormatted(language, sendMethod);

                if (!string.IsNullOrEmpty(treatment))
                {
                    switch (language)
                    {
                        case Enumerations.Language.English:
                            treatment = " for " + treatment;
                            break;
                        case Enumerations.Language.French:
                            treatment = " pour " + treatment;
                            break;
                    }
                }

                provider = appointment.ProviderAppointmentFullNameFormatted(language, sendMethod);

                if (!string.IsNullOrEmpty(provider))
                {
                    switch (language)
                    {
                        case Enumerations.Language.English:
                            provider = " with " + provider;
                            break;
                        case Enumerations.Language.French:
                            provider = " avec " + provider;
                            break;
                    }
                }

                if (hasData==false)
                {
                    result += seperater;
                }
                else
                {
                    hasData = false;
                }

                // Example in English: "9:00 AM - 9:30 AM with <full name> for Cleaning (30
                // minutes)".
                result += $"{startTime}{TEXT_RANGE}{endTime}{provider}{treatment} ({appointment.DurationFormatted(language, sendMethod)} minutes)";
            }

            return result;
        }

        /// <summary>
        /// Formats the offset's own clock time (its DateTime property) with "h:mm tt": a 12-hour
        /// clock, no leading zero on the hour, two-digit minutes and the culture's AM/PM
        /// designator, so 14:05 becomes "2:05 PM" in en-US. A null value or an unsupported language
        /// gives an empty string.
        /// </summary>
        private string FormatShortTime(DateTimeOffset? data, Enumerations.Language language)
        {
            string result = string.Empty;

            if (data.HasValue)
            {
                switch(language)
                {
                    case Enumerations.Language.English:
                        result = data.Value.DateTime.ToString("h:mm tt", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                        break;
                    case Enumerations.Language.French:
                        result = data.Value.DateTime.ToString("h:mm tt", System.Globalization.CultureInfo.GetCultureInfo("fr-CA"));
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds one line per detail: the long date, two spaces, the start time, then " - end"
        /// only when an end time exists, then two spaces and the treatment when includeTreatment is
        /// set and the treatment is non-empty. Every line shows AppointmentDate rather than the
        /// date of its own start time, for example "&lt;long date&gt;  9:00 AM - 9:30 AM
        /// Cleaning".
        /// </summary>
        private string FullAppointmentInfo(bool includeTreatment, Enumerations.Language language, Enumerations.SendMethod sendMethod)
        {
            string result = string.Empty;

            for (int i = 0; i < this.AppointmentInfo.Count; i++)
            {
                // A newline goes before an entry only once earlier text exists, so the result
                // never starts with one; if earlier entries produced no text at all, none is
                // added.
                if (!string.IsNullOrEmpty(result))
                {
                    result += System.Environment.NewLine;
                }

                result += this.DateOfAppointmentFormattedLong(language, sendMethod);
                result += TEXT_DELIMITER;
                result += FormatShortTime(this.AppointmentInfo[i].AppointmentStartTime, language);

                if (this.AppointmentInfo[i].AppointmentEndTime != null)
                {
                    result += TEXT_RANGE + FormatShortTime(this.AppointmentInfo[i].AppointmentEndTime, language);
                }

                if (includeTreatment && !string.IsNullOrEmpty(this.AppointmentInfo[i].AppointmentTreatment))
                {
                    result += TEXT_DELIMITER + this.AppointmentInfo[i].AppointmentTreatment;
                }
            }

            return result;
        }
    }
}
