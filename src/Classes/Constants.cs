/*
 * Holds string constants: four environment names, colon-separated configuration key names grouped
 * by service, and an underscore divider for query parameters. Most service groups pair one API key
 * name with one URI key name per environment.
 */
namespace GodsEye.Classes
{
    public class Constants
    {
        public const string ENV_Dev = "Development";
        public const string ENV_Test = "Test";
        public const string ENV_Staging = "Staging";
        public const string ENV_Prod = "Production";
        
        /// <summary>
        /// Each group here follows the pattern Section:API_KEY plus
        /// Section:URI_&lt;environment&gt;, with the dev entries spelled with the mixed-case suffix
        /// URI_Dev while the other environment suffixes are upper case.
        /// </summary>
        public const string KEY_SecureForms_API_Key = "SecureForms:API_KEY";
        public const string KEY_SecureForms_URI_TEST = "SecureForms:URI_TEST";
        public const string KEY_SecureForms_URI_DEV = "SecureForms:URI_Dev";
        public const string KEY_SecureForms_URI_STAGING = "SecureForms:URI_STAGING";
        public const string KEY_SecureForms_URI_PROD = "SecureForms:URI_PROD";

        public const string KEY_ConfirmationWebhook_API_Key = "ConfirmationWebhook:API_KEY";
        public const string KEY_ConfirmationWebhook_URI_TEST = "ConfirmationWebhook:URI_TEST";
		public const string KEY_ConfirmationWebhook_URI_DEV = "ConfirmationWebhook:URI_Dev";
		public const string KEY_ConfirmationWebhook_URI_STAGING = "ConfirmationWebhook:URI_STAGING";
        public const string KEY_ConfirmationWebhook_URI_PROD = "ConfirmationWebhook:URI_PROD";

        public const string QUERY_PARAM_DIVIDER = "_";

        /// <summary>
        /// These keys are named per endpoint rather than per environment, and their API key name
        /// sits beside a bare "API_KEY" name that has no section prefix.
        /// </summary>
        public const string KEY_CodeLog_URI = "Toretto:URI_CodeLog";
        public const string KEY_TelrilinUser_URI = "Toretto:URI_TelrilinUser";
        public const string API_KEY = "API_KEY";
        public const string API_KEY_TORETTO = "Toretto:API_KEY";

        public const string KEY_Spiderman_API_Key = "Spiderman:API_KEY";
        public const string KEY_Spiderman_URI_TEST = "Spiderman:URI_TEST";
        public const string KEY_Spiderman_URI_STAGING = "Spiderman:URI_STAGING";
        public const string KEY_Spiderman_URI_DEV = "Spiderman:URI_Dev";
        public const string KEY_Spiderman_URI_PROD = "Spiderman:URI_PROD";

        /// <summary>
        /// The online booking URI keys come in dev, staging and production variants only, and the
        /// appointments endpoint key sits under the Toretto section instead.
        /// </summary>
        public const string KEY_OnlineBooking_URI_DEV = "OnlineBooking:URI_DEV";
        public const string KEY_OnlineBooking_URI_Staging = "OnlineBooking:URI_STAGING";
        public const string KEY_OnlineBooking_URI_Prod = "OnlineBooking:URI_PROD";
		public const string KEY_Toretto_OnlineBookingAppointments = "Toretto:URI_OnlineBookingAppointment";
	}
}
