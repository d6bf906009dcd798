/*
 * Recall extends the communication entity with recall type, date, note and comment, and exposes
 * accessors that take a language. The date accessor formats RecallDate with the long date pattern
 * "D" in the en-US culture for English or fr-CA for French.
 */
using System;
using GodsEye.Classes.Enumerations;
using System.Globalization;
using GodsEye.Classes.MiscFunctions;

namespace GodsEye.Models
{
    public class Recall : CommunicationEntity
    {
        [Newtonsoft.Json.JsonProperty("recallType")]
        public string RecallType { get; set; }
        
        [Newtonsoft.Json.JsonProperty("recallDate")]
        public DateTime RecallDate { get; set; }
        
        [Newtonsoft.Json.JsonProperty("recallNote")]
        public string RecallNote { get; set; }
        
        [Newtonsoft.Json.JsonProperty("recallComment")]
        public string RecallComment { get; set; }
        
        #region Methods

        public string RecallTypeFormatted(Language language)
        {
            return RecallType;
        }
        
        public string DateOfRecallFormattedLong(Language language)
        {
            return Format(RecallDate, language);
        }

        public string NoteFormatted(Language language)
        {
            return RecallNote;
        }
        
        public string GetRecallComment(Language language)
        {
            return RecallComment;
        }

         /// <summary>
         /// Returns an empty string when the date is null or the language is neither English nor
         /// French, so callers get text rather than an exception; RecallDate is non-nullable, so
         /// calls from DateOfRecallFormattedLong always reach the switch.
         /// </summary>
         private string Format(DateTime? date, Language language)
        {
            string returnValue = string.Empty;

            if (date != null)
            {
                switch (language)
                {
                    case Language.English:
                        returnValue = ((DateTime)date).ToString("D", CultureInfo.GetCultureInfo("en-US"));
                        break;
                    case Language.French:
                        returnValue = ((DateTime)date).ToString("D", CultureInfo.GetCultureInfo("fr-CA"));
                        break;
                    default:
                        break;
                }
            }

            return returnValue;
        }

        #endregion
    }
}
