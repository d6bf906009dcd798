/*
 * Fills reminder message templates by replacing $$-delimited token names with values drawn from an
 * appointment, recall, recipient, location or provider entity, or with generated links. Toke
 * drives the flow: GetDistinctTokensInString splits the text on the delimiter, resolves each
 * segment against the token lists built in the constructor and, for online booking segments that
 * carry a numeric link id, fetches booking options over HTTP into a field. Each resolved token is
 * then turned into text: ordinary ones through the token's GetValue, and special-case ones through
 * GetSpecialTokenData. GetSpecialTokenData builds signed confirmation webhook URLs, secure form
 * links and online booking URLs, shortening some through ShortUrlService. The fetched booking
 * options stay on the instance between the scan and the resolution, so the scan has to run first
 * for the same message. Errors at each step are logged and yield empty text or a partly replaced
 * message rather than an exception.
 */
using Godseye.Models.OnlineBooking;
using GodsEye.Classes.API_Communication.UrlServices;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Threading.Tasks;
using GodsEye.Classes.Enumerations;

namespace GodsEye.Classes.Communication
{
	/// <summary>
	/// Holds one set of token lists per instance, built once in the constructor, plus the booking
	/// options fetched for the most recently scanned message.
	/// </summary>
	public class CommunicationTokenService
	{ 
		//Appointment Tokens
		private const string TOKEN_APPOINTMENT_Date = "AppointmentDate";
		/// <summary>
		/// Each token name pairs with a _Description constant; the name is what a template writes
		/// between the $$ delimiters and what GetCommunicationToken compares against, ignoring
		/// case.
		/// </summary>
		private const string TOKEN_APPOINTMENT_Date_Description = "The date of the Appointment";
		private const string TOKEN_APPOINTMENT_StartTime = "AppointmentStartTime";
		private const string TOKEN_APPOINTMENT_StartTime_Description = "The start time of the Appointment";
		private const string TOKEN_APPOINTMENT_EndTime = "AppointmentEndTime";
		private const string TOKEN_APPOINTMENT_EndTime_Description = "The end time of the Appointment";
		private const string TOKEN_APPOINTMENT_Duration = "AppointmentDuration";
		private const string TOKEN_APPOINTMENT_Duration_Description = "The duration of the Appointment in minutes";
		private const string TOKEN_APPOINTMENT_Treatment = "AppointmentTreatment";
		private const string TOKEN_APPOINTMENT_Treatment_Description = "The Appointment treatment description";
		private const string TOKEN_APPOINTMENT_FullDate = "FullAppointmentDate";
		private const string TOKEN_APPOINTMENT_FullDate_Description = "The Appointment's complete Date,Start Time and End Time information";
		private const string TOKEN_APPOINTMENT_FullInfo = "FullAppointmentInfo";
		private const string TOKEN_APPOINTMENT_FullInfo_Description = "The Appointment's full information, including the Start Time, End Time, and Treatment";
		private const string TOKEN_APPOINTMENT_AppointmentProvider_Title = "AppointmentProviderTitle";
		private const string TOKEN_APPOINTMENT_AppointmentProvider_Title_Description = "The title of the Appointment's Provider";
		private const string TOKEN_APPOINTMENT_AppointmentProvider_FirstName = "AppointmentProviderFirstName";
		private const string TOKEN_APPOINTMENT_AppointmentProvider_FirstName_Description = "The first name of the Appointment's Provider";
		private const string TOKEN_APPOINTMENT_AppointmentProvider_LastName = "AppointmentProviderLastName";
		private const string TOKEN_APPOINTMENT_AppointmentProvider_LastName_Description = "The last name of the Appointment's Provider";
		private const string TOKEN_APPOINTMENT_AppointmentProvider_FullName = "AppointmentProviderFullName";
		private const string TOKEN_APPOINTMENT_AppointmentProvider_FullName_Description = "The full name of the Appointment's Provider";
		private const string TOKEN_APPOINTMENT_AllAppointmentTime = "AllAppointmentTime";
		private const string TOKEN_APPOINTMENT_AllAppointmentTime_Description = "The list of all appointment times";
		private const string TOKEN_APPOINTMENT_AllAppointmentInfoWithTreatment = "AllAppointmentInfoWithTreatment";
		private const string TOKEN_APPOINTMENT_AllAppointmentInfoWithTreatment_Description = "The list of all appointment times with treatment included ";
		private const string TOKEN_APPOINTMENT_AllAppointmentInfoWithProvider = "AllAppointmentInfoWithProvider";
		private const string TOKEN_APPOINTMENT_AllAppointmentInfoWithProvider_Description = "The list of all appointment times with provider included";
		private const string TOKEN_APPOINTMENT_AllAppointmentInfoFullInfo = "AllAppointmentInfoFullInfo";
		private const string TOKEN_APPOINTMENT_AllAppointmentInfoFullInfo_Description = "The list of all appointment times with provider and treatment included";
		private const string TOKEN_APPOINTMENT_FirstAppointmentStartTime = "FirstAppointmentStartTime";
		private const string TOKEN_APPOINTMENT_FirstAppointmentStartTime_Description = "The start time of the first appointment";
		private const string TOKEN_APPOINTMENT_AllAppointmentStartTime = "AllAppointmentStartTime";
		private const string TOKEN_APPOINTMENT_AllAppointmentStartTime_Description = "The list of all appointment start times";
		//Recall Tokens
		private const string TOKEN_RECALL_Type = "RecallType";
		private const string TOKEN_RECALL_Type_Description = "The type of Recall";
		private const string TOKEN_RECALL_Note = "RecallNote";
		private const string TOKEN_RECALL_Note_Description = "The reminder note for the Recall";
		private const string TOKEN_RECALL_Date = "RecallDate";
		private const string TOKEN_RECALL_Date_Description = "The date the Recall is to be done";
		private const string TOKEN_RECALL_Comment = "RecallComment";
		private const string TOKEN_RECALL_Comment_Description = "The comment for the Recall";
		//Recipient Tokens
		private const string TOKEN_RECIPIENT_FullName = "RecipientFullName";
		private const string TOKEN_RECIPIENT_FullName_Description = "The full name of the Recipient";
		private const string TOKEN_RECIPIENT_Title = "RecipientTitle";
		private const string TOKEN_RECIPIENT_Title_Description = "The title of the Recipient";
		private const string TOKEN_RECIPIENT_FirstName = "RecipientFirstName";
		private const string TOKEN_RECIPIENT_FirstName_Description = "The first name of the Recipient";
		private const string TOKEN_RECIPIENT_MiddleName = "RecipientMiddleName";
		private const string TOKEN_RECIPIENT_MiddleName_Description = "The middle name of the Recipient";
		private const string TOKEN_RECIPIENT_LastName = "RecipientLastName";
		private const string TOKEN_RECIPIENT_LastName_Description = "The last name of the Recipient";
		private const string TOKEN_RECIPIENT_PreferredName = "RecipientPreferredName";
		private const string TOKEN_RECIPIENT_PreferredName_Description = "The preferred name of the Recipient";
		private const string TOKEN_RECIPIENT_Number = "RecipientNumber";
		private const string TOKEN_RECIPIENT_Number_Description = "The User Defined Family and Recipient ID of the Recipient";
		//Provider Tokens
		private const string TOKEN_PROVIDER_BillingProviderFullName = "BillingProviderFullName";
		private const string TOKEN_PROVIDER_BillingProviderFullName_Description = "The full name of the Billing Provider";
		private const string TOKEN_PROVIDER_BillingProviderTitle = "BillingProviderTitle";
		private const string TOKEN_PROVIDER_BillingProviderTitle_Description = "The title of the Billing Provider";
		private const string TOKEN_PROVIDER_BillingProviderFirstName = "BillingProviderFirstName";
		private const string TOKEN_PROVIDER_BillingProviderFirstName_Description = "The first name of the Billing Provider";
		private const string TOKEN_PROVIDER_BillingProviderLastName = "BillingProviderLastName";
		private const string TOKEN_PROVIDER_BillingProviderLastName_Description = "The last name of the Billing Provider";
		private const string TOKEN_PROVIDER_TreatmentProviderFullName = "TreatmentProviderFullName";
		private const string TOKEN_PROVIDER_TreatmentProviderFullName_Description = "The full name of the Treatment Provider";
		private const string TOKEN_PROVIDER_TreatmentProviderTitle = "TreatmentProviderTitle";
		private const string TOKEN_PROVIDER_TreatmentProviderTitle_Description = "The title of the Treatment Provider";
		private const string TOKEN_PROVIDER_TreatmentProviderFirstName = "TreatmentProviderFirstName";
		private const string TOKEN_PROVIDER_TreatmentProviderFirstName_Description = "The first name of the Treatment Provider";
		private const string TOKEN_PROVIDER_TreatmentProviderLastName = "TreatmentProviderLastName";
		private const string TOKEN_PROVIDER_TreatmentProviderLastName_Description = "The last name of the Treatment Provider";
		//Location Tokens
		private const string TOKEN_LOCATION_Name = "LocationName";
		private const string TOKEN_LOCATION_Name_Description = "The name of the office's location";
		private const string TOKEN_LOCATION_Phone = "LocationPhone";
		private const string TOKEN_LOCATION_Phone_Description = "The Office's phone number";
		private const string TOKEN_LOCATION_Fax = "LocationFax";
		private const string TOKEN_LOCATION_Fax_Description = "The Office's fax number";
		private const string TOKEN_LOCATION_Email = "LocationEmail";
		private const string TOKEN_LOCATION_Email_Description = "The Office's email";
		private const string TOKEN_LOCATION_Address = "LocationAddress";
		private const string TOKEN_LOCATION_Address_Description = "The Office's address";
		//Special Case Links
		private const string TOKEN_LINK_ConfirmationLink = "ConfirmationLink";
		private const string TOKEN_LINK_ConfirmationLink_description = "A link for the recipient to click in order to send a confirmation back";
		private const string TOKEN_LINK_ConfirmationImageLink = "ConfirmationImageLink"; //NOT CURRENTLY USED
		//Error Strings
		private const string ERROR_UNKNOWN_COMMUNICATION_TOKEN_TYPE = "CommunicationTokenService - ERROR - An unknown CommunicationTokenType was encountered.  Unable to retrieve individual tokens for the CommunicationTokenType specified.";
		private const string ERROR_UNKNOWN_COMMUNICATION_TOKEN_SEARCH_OPTION = "CommunicationTokenService - ERROR - An unknown CommunicationTokenSearchOption was encountered.";
		private const string ERROR_UNKNOWN_TOKEN_OR_ENTITY = "CommunicationTokenService - ERROR - An unknown Token Type or Entity Type was encountered while processing a Token.";
		private const string ERROR_SPECIAL_CASE_TOKEN_ENCOUNTERED = "CommunicationTokenService.GetTokenData() - ERROR - A 'Special Case' token was encountered.  This should not happen in the method: GetTokenData().";
		/// <summary>
		/// These three are readonly instance fields rather than const because the interpolation
		/// includes Environment.NewLine, which is not a compile-time constant.
		/// </summary>
		private readonly string ERROR_BIG_TIME_ERROR = $"CommunicationTokenService - Critical Error!{Environment.NewLine}Error encountered trying to parse Token data.";
		private readonly string ERROR_TOKE_GETDATA_FAILED = $"CommunicationTokenService - Critical Error!{Environment.NewLine}Toke failed to get Entity data for Token.";
		private readonly string ERROR_TOKE_GETSPECIALDATA_FAILED = $"CommunicationTokenService - Critical Error!{Environment.NewLine}Error encountered retreiving Special Data for Token.";
		private readonly string ERROR_TOKE_GETSPECIALDATA_UNHANDLED_CASE = "CommunicationTokenService.GetSpecialTokenData() - ERROR - Unhandled Special Token encountered.";

		/// <summary>
		/// This is a configuration key, not a value: GenerateConfirmationWebhookURL reads the HMAC
		/// secret for confirmation URLs from the setting with this name.
		/// </summary>
		public const string API_KEY = "API_KEY";
		/// <summary>
		/// Templates mark a token as $$Name$$, and GetDelimitedTokens splits on this string. In a
		/// well-formed message the token names therefore land at the odd positions of the split,
		/// with surrounding text at the even ones.
		/// </summary>
		public const string TOKEN_DELIMITER = "$$";
		public const string TOKEN_FIELD_SEPARATOR = "|";
		/// <summary>
		/// Passed together with SHORT_URL_DOMAIN to every ShortUrlService.GenerateShortUrl call in
		/// this class.
		/// </summary>
		public const string SHORT_URL_APIKEY = "SHORT_URL_API_KEY_PLACEHOLDER";
		public const string SHORT_URL_DOMAIN = "links.reminders.example";
		private readonly ErrorLogger _logger;
		private readonly IConfiguration _config;
		private readonly IHostEnvironment _env;
		/// <summary>
		/// Token lists per CommunicationTokenType, filled by CreateTokenCollections. Tokens hands
		/// out these same list instances, so a change a caller makes to a returned list shows up in
		/// later lookups.
		/// </summary>
		private List<CommunicationToken> _AppointmentTokens;
        private List<CommunicationToken> _RecallTokens;
        private List<CommunicationToken> _LocationTokens;
        private List<CommunicationToken> _RecipientTokens;
        private List<CommunicationToken> _ProviderTokens;
		private List<CommunicationToken> _LinkTokens;
        /// <summary>
        /// Booking options fetched by the latest GetDistinctTokensInString call, or null.
        /// GetSpecialTokenData reads them to match an online booking link id to an appointment
        /// option, so the scan for a message must come before resolving its tokens on this
        /// instance.
        /// </summary>
        private List<Godseye.Models.OnlineBooking.OnlineBookingAppointment> _onlineBookingAppointments;

		/// <summary>
		/// Stores the dependencies and builds every token list. A failure in one Create method is
		/// logged and leaves that list null, which the lookups treat as a type with no tokens.
		/// </summary>
		public CommunicationTokenService(ErrorLogger logger, IConfiguration config, IHostEnvironment env)
        {
            _logger = logger;
			_config = config;
            _env = env;
			// The lists are built here once, so every lookup on this instance reuses the same
			// token objects.
			CreateTokenCollections();
		}

		/// <summary>
		/// Returns the stored list for a type, not a copy. OnlineBooking yields null, and a type
		/// missing from the switch yields an empty list after logging.
		/// </summary>
		public List<CommunicationToken> Tokens(CommunicationTokenType tokenType)
		{
			return GetCommunicationTokensByType(tokenType);
		}

		/// <summary>
		/// Builds the message for one entity. It scans rawText for tokens, which also refreshes the
		/// cached booking options, then replaces each token's delimited name with its value.
		/// Because string.Replace swaps every occurrence, a token used several times needs only one
		/// pass. If anything throws, the error is logged and the text as replaced so far is
		/// returned, so a caller can receive a message that still holds tokens.
		/// </summary>
		public async Task<string> Toke(string rawText, Models.CommunicationEntity entity, SpecialTokenData specialData, bool forPreview = false, Guid? practiceId = null, Enumerations.Language language = Enumerations.Language.English, Enumerations.SendMethod sendMethod = Enumerations.SendMethod.Email, Guid? onlineBookingProductKey = null, BlastFilterType? blastFilterType = null)
		{
			string text = string.Empty;
			try
			{
                text = rawText;
                // AllTokens is used so that special-case and ordinary tokens both come back. The
                // call also sets _onlineBookingAppointments, which GetSpecialTokenData depends on
                // below.
                var tokens = await GetDistinctTokensInString(rawText, CommunicationTokenSearchOption.AllTokens, specialData, practiceId, onlineBookingProductKey);
                foreach(CommunicationToken t in tokens)
                {
                    string data;
                    // Confirmation, secure form and online booking tokens take their text from
                    // specialData and configuration rather than from the entity, so they go to
                    // GetSpecialTokenData; GetTokenData throws for special-case tokens.
                    if (t.IsSpecialCaseToken())
                    {
						data = GetSpecialTokenData(t, specialData, forPreview, entity, practiceId, onlineBookingProductKey, blastFilterType);
					}
                    else
                    {
                        data = GetTokenData(t, entity, practiceId, language, sendMethod);
                    }
					
                    // For "Dear $$RecipientFirstName$$" and a first name of Ann, the result is
                    // "Dear Ann". A token whose value failed is replaced with an empty string,
                    // since both data methods return string.Empty on error.
                    text = text.Replace(t.DelimitedName(), data);
				}
			}
			catch (Exception exc)
			{
				_logger.Log(exc, ERROR_BIG_TIME_ERROR, LogSeverity.Warning, practiceId);
			}
			return text;
		}

		/// <summary>
		/// Splits the message on the delimiter and keeps the segments that name a known token and
		/// match findTheseTokens; ordinary tokens come back without repeats. Online booking
		/// segments are handled apart because their names carry a numeric link id suffix, e.g.
		/// OnlineBookingLink12, so they never equal a listed name. The ids parsed here are sent in
		/// a single request, and the resulting booking options are cached in
		/// _onlineBookingAppointments. On error the method logs and returns whatever it had
		/// collected.
		/// </summary>
		public async Task<List<CommunicationToken>> GetDistinctTokensInString(string message, CommunicationTokenSearchOption findTheseTokens, SpecialTokenData specialData, Guid? practiceId = null, Guid? onlineBookingProductKey = null)
        {
            // The purpose of this method is to create a list of tokens (onlineBooking, appointments, confirmation links, patient info, etc)
            var retList = new List<CommunicationToken>();
            // Link ids parsed from online booking segments, gathered so the booking service is
            // called once per message rather than once per link.
            List<int> telrilinLinkIds = new List<int>();
            try
            {
                // Split the message into the individual parts corresponding to each token.
				List<string> tokensDelimited = GetDelimitedTokens(message, practiceId);
				if (tokensDelimited != null)
				{
					// Text between tokens is iterated too; such segments simply find no token, so
					// no odd/even bookkeeping is needed.
					foreach ( var token in tokensDelimited )
					{
                        // Online booking tokens carry the link id after the token name
                        if (token.Contains("OnlineBookingLink"))
                        {
                            var tokenType = CommunicationTokenType.Link;
							// A bare OnlineBookingLink of 17 characters stays a Link-type token
							// with no id. Anything longer is treated as OnlineBooking, and an id
							// is sought after the prefix.
							if (token.Length > "OnlineBookingLink".Length) 
							{                            
                                // The type changes to OnlineBooking for callers that group by
                                // CommunicationTokenType. Both kinds keep the OnlineBookingUrl
                                // special case, so GetSpecialTokenData handles them through the
                                // same branch.
                                tokenType = CommunicationTokenType.OnlineBooking;
                                int telrilinLinkId;
								int startPosition = 0;
                                // The prefix length depends on the channel. SMS templates write
                                // OnlineBookingLink12 (prefix of 17 characters), while email
                                // templates write btn_OnlineBookingLink12 (prefix of 21
                                // characters); both give the id 12. GetSpecialTokenData repeats
                                // this rule, so the two places must stay in step.
                                if (specialData.IsForSMS)
                                { startPosition = "OnlineBookingLink".Length; }
                                else
                                { startPosition = "btn_OnlineBookingLink".Length; }
                                // The length guard keeps Substring in range. For example, an
                                // SMS-style OnlineBookingLink12 (19 characters) in an email would
                                // otherwise call Substring(21) and throw. An email
                                // btn_OnlineBookingLink with no digits is exactly 21 characters,
                                // so it passes the check above but yields no id here. A
                                // non-numeric suffix fails TryParse and is skipped.
                                if (token.Length > startPosition && int.TryParse(token.Substring(startPosition), out telrilinLinkId))
                                {
                                    telrilinLinkIds.Add(telrilinLinkId);
                                }
                            }

                            // A new token object is made for each segment and is not checked with
                            // Contains, so a repeated link appears twice in the list. In Toke, the
                            // second Replace then finds nothing left to replace.
                            var ct = new CommunicationToken()
                            {
                                Name = token,
                                Description = "online booking url",
                                CommunicationTokenType = tokenType,
                                CommunicationTokenEnum = CommunicationTokenEnum.OnlineBookingLink,
                                SpecialCaseTokenType = CommunicationTokenTypeSpecialCase.OnlineBookingUrl
                            };
                            if (MatchesFindOption(ct, findTheseTokens, practiceId))
                            {
                                retList.Add(ct);
                            }
                        }
                        else // Every other token
                        {
                            // Looks the segment up across all token types, including the caller's
                            // secure form tokens carried in specialData.
                            var tok = GetTokenByName(token, specialData.SecureFormTokens, practiceId);
                            // A repeated name resolves to the same list instance, so Contains
                            // drops the repeat; the search option then filters special-case tokens
                            // in or out.
                            if (tok != null && retList.Contains(tok) == false && MatchesFindOption(tok, findTheseTokens, practiceId))
                            {
                                retList.Add(tok);
                            }
                        }
					}

                    // The booking service is called only when at least one id was parsed and a
                    // practice is known. In any other case the field is cleared, so the options of
                    // an earlier message are not used.
                    if (telrilinLinkIds.Count > 0 && practiceId != null)
                    {
                        // Retrieve the online booking appointments for the link ids
                        _onlineBookingAppointments = await GetOnlineBookingAppointments(practiceId, telrilinLinkIds, onlineBookingProductKey);
                    }
                    else
                    {
                        _onlineBookingAppointments = null;
                    }                    
				}
			}
			catch (Exception exc)
			{				
				_logger.Log(exc, "CommunicationTokenService - ERROR - Failed getting distinct Tokens from raw Reminder message.", LogSeverity.Warning, practiceId);
			}
			return retList;
		}

		/// <summary>
		/// Maps a type to its stored list. It returns the field itself, so a list whose Create
		/// method failed comes back null. OnlineBooking has no fixed list because its names carry
		/// ids and are built per segment. A type missing from the switch throws inside the try, is
		/// logged, and the fresh empty list is returned.
		/// </summary>
		private List<CommunicationToken> GetCommunicationTokensByType(CommunicationTokenType tokenType)
		{
			List<CommunicationToken> retList = new List<CommunicationToken>();
			try
			{
				switch (tokenType)
				{
					case CommunicationTokenType.Appointment:
						retList = _AppointmentTokens;
						break;
                    case CommunicationTokenType.Recall:
                        retList = _RecallTokens;
						break;
                    case CommunicationTokenType.Location:
                        retList = _LocationTokens;
						break;
                    case CommunicationTokenType.Recipient:
                        retList = _RecipientTokens;
						break;
                    case CommunicationTokenType.Provider:
                        retList = _ProviderTokens;
						break;
                    case CommunicationTokenType.Link:
                        retList = _LinkTokens;
						break;
                    case CommunicationTokenType.OnlineBooking:
                        retList = null;
						break;
                    default:
						throw new Exception(ERROR_UNKNOWN_COMMUNICATION_TOKEN_TYPE);
				}
			}
			catch (Exception exc)
			{
				_logger.Log(exc, "CommunicationTokenService - ERROR - Failed to retrieve a collection of Tokens by 'CommunicationTokenType'.");
			}
			return retList;
		}

		/// <summary>
		/// Each Create method has its own try/catch, so one failing list does not stop the rest
		/// from being built; this outer catch only sees failures outside them.
		/// </summary>
		private void CreateTokenCollections()
		{
			try
			{
				CreateAppointmentTokens();
                CreateRecallTokens();
                CreateRecipientTokens();
                CreateLocationTokens();
				CreateProviderTokens();
                CreateLinkTokens();
			}
			catch (Exception exc)
			{
				_logger.Log(exc, "CommunicationTokenService - ERROR - Failed creating token collections for Token Service.");
			}			
		}

		/// <summary>
		/// Each entry pairs a token name and description with a third string given to the token's
		/// constructor, and with its CommunicationTokenEnum value. FirstAppointmentStartTime shares
		/// StartTimeFormattedShort with AppointmentStartTime, and the All* entries pass their own
		/// token name as that string.
		/// </summary>
		private void CreateAppointmentTokens()
		{
            try
            {
                // In GetTokenData, AppointmentToken entries produce text only for a
                // Models.Appointment entity; with any other entity type they are logged and become
                // empty.
                _AppointmentTokens = new List<CommunicationToken>
                {
                    new AppointmentToken(TOKEN_APPOINTMENT_Date, TOKEN_APPOINTMENT_Date_Description, "DateOfAppointmentFormattedLong", CommunicationTokenEnum.AppointmentDate),                                                          //$$AppointmentDate$$
				    new AppointmentToken(TOKEN_APPOINTMENT_StartTime, TOKEN_APPOINTMENT_StartTime_Description, "StartTimeFormattedShort", CommunicationTokenEnum.AppointmentStartTime),                                            //$$AppointmentStartTime$$
				    new AppointmentToken(TOKEN_APPOINTMENT_EndTime, TOKEN_APPOINTMENT_EndTime_Description, "EndTimeFormattedShort",CommunicationTokenEnum.AppointmentEndTime),                                                       //$$AppointmentEndTime$$
				    new AppointmentToken(TOKEN_APPOINTMENT_Duration,TOKEN_APPOINTMENT_Duration_Description,  "DurationFormatted",CommunicationTokenEnum.AppointmentDuration),                                                          //$$AppointmentDuration$$
				    new AppointmentToken(TOKEN_APPOINTMENT_Treatment,TOKEN_APPOINTMENT_Treatment_Description, "TreatmentFormatted", CommunicationTokenEnum.AppoinmentTreatment),                                                         //$$AppointmentTreatment$$
				    new AppointmentToken(TOKEN_APPOINTMENT_FullInfo,TOKEN_APPOINTMENT_FullInfo_Description, "FullAppointmentInfoFormatted", CommunicationTokenEnum.AppointmentFullInfo),								                //$$FullAppointmentInfo$$
				    new AppointmentToken(TOKEN_APPOINTMENT_FullDate, TOKEN_APPOINTMENT_FullDate_Description, "FullAppointmentDateFormatted", CommunicationTokenEnum.AppointmentFullDate),                                            //$$FullAppointmentDate$$
				    new AppointmentToken(TOKEN_APPOINTMENT_AppointmentProvider_Title, TOKEN_APPOINTMENT_AppointmentProvider_Title_Description,"ProviderAppointmentTitleFormatted",CommunicationTokenEnum.AppointmentProviderTitle), //$$AppointmentProviderTitle$$
				    new AppointmentToken(TOKEN_APPOINTMENT_AppointmentProvider_FirstName,TOKEN_APPOINTMENT_AppointmentProvider_FirstName_Description, "ProviderAppointmentFirstNameFormatted",CommunicationTokenEnum.AppointmentProviderFirstName), //$$AppointmentProviderFirstName$$
				    new AppointmentToken(TOKEN_APPOINTMENT_AppointmentProvider_LastName,TOKEN_APPOINTMENT_AppointmentProvider_LastName_Description, "ProviderAppointmentLastNameFormatted", CommunicationTokenEnum.AppointmentProviderLastName), //$$AppointmentProviderLastName$$
				    new AppointmentToken(TOKEN_APPOINTMENT_AppointmentProvider_FullName,TOKEN_APPOINTMENT_AppointmentProvider_FullName_Description, "ProviderAppointmentFullNameFormatted",CommunicationTokenEnum.AppointmentProviderFullName), //$$AppointmentProviderFullName$$
				    new AppointmentToken(TOKEN_APPOINTMENT_AllAppointmentTime,TOKEN_APPOINTMENT_AllAppointmentTime_Description, TOKEN_APPOINTMENT_AllAppointmentTime,CommunicationTokenEnum.AllAppointmentTime),											                            //$$AllAppointmentTime$$
				    new AppointmentToken(TOKEN_APPOINTMENT_AllAppointmentInfoWithTreatment,TOKEN_APPOINTMENT_AllAppointmentInfoWithTreatment_Description, TOKEN_APPOINTMENT_AllAppointmentInfoWithTreatment,                        //$$AllAppointmentInfoWithTreatment$$
							CommunicationTokenEnum.AllAppointmentInfoWithTreatment),
				    new AppointmentToken(TOKEN_APPOINTMENT_AllAppointmentInfoWithProvider,TOKEN_APPOINTMENT_AllAppointmentInfoWithProvider_Description, TOKEN_APPOINTMENT_AllAppointmentInfoWithProvider,                        //$$AllAppointmentInfoWithProvider$$
							CommunicationTokenEnum.AllAppointmentInfoWithProvider),
				    new AppointmentToken(TOKEN_APPOINTMENT_AllAppointmentInfoFullInfo,TOKEN_APPOINTMENT_AllAppointmentInfoFullInfo_Description, TOKEN_APPOINTMENT_AllAppointmentInfoFullInfo,									                //$$AllAppointmentInfoFullInfo$$
							CommunicationTokenEnum.AllAppointmentInfoFullInfo),
				    new AppointmentToken(TOKEN_APPOINTMENT_FirstAppointmentStartTime, TOKEN_APPOINTMENT_FirstAppointmentStartTime_Description,"StartTimeFormattedShort",CommunicationTokenEnum.FirstAppointmentStartTime),	            //$$FirstAppointmentStartTime$$
				    new AppointmentToken(TOKEN_APPOINTMENT_AllAppointmentStartTime, TOKEN_APPOINTMENT_AllAppointmentStartTime_Description,TOKEN_APPOINTMENT_AllAppointmentStartTime,CommunicationTokenEnum.AllAppointmentStartTime)	//$$AllAppointmentStartTime$$
                };
				
            }
            catch (Exception exc)
            {
				_logger.Log(exc, "CommunicationTokenService - ERROR - Failed to retrieve a collection of Tokens for Appointments.");
            }
        }

		/// <summary>
		/// RecallToken entries resolve only against Models.Recall entities; GetTokenData treats any
		/// other pairing as unknown and substitutes an empty string.
		/// </summary>
		private void CreateRecallTokens()
        {
            try
            {
                _RecallTokens = new List<CommunicationToken>()
                {
                    new RecallToken(TOKEN_RECALL_Type,TOKEN_RECALL_Type_Description,"RecallTypeFormatted", CommunicationTokenEnum.RecallType),		//$$RecallType$$
				    new RecallToken(TOKEN_RECALL_Note, TOKEN_RECALL_Note_Description,"NoteFormatted", CommunicationTokenEnum.RecallNote),		//$$RecallNote$$ 
				    new RecallToken(TOKEN_RECALL_Date, TOKEN_RECALL_Date_Description,"DateOfRecallFormattedLong",CommunicationTokenEnum.RecallDate), //$$RecallDate$$
				    new RecallToken(TOKEN_RECALL_Comment, TOKEN_RECALL_Comment_Description, "GetRecallComment", CommunicationTokenEnum.RecallComment) //$$RecallComment$$
                };
				
            }
            catch (Exception exc)
            {
				_logger.Log(exc, "CommunicationTokenService - ERROR - Failed to retrieve a collection of Tokens for Recalls.");
            }
        }
		
		/// <summary>
		/// These are plain CommunicationToken entries, for which GetTokenData calls GetValue with
		/// any entity type, so recipient fields work in appointment and recall messages alike.
		/// </summary>
		private void CreateRecipientTokens()
        {
            try
            {
                _RecipientTokens = new List<CommunicationToken>()
                {
                    new CommunicationToken(TOKEN_RECIPIENT_Number,TOKEN_RECIPIENT_Number_Description, "UDIDFormatted", CommunicationTokenEnum.RecipientNumber),//$$RecipientNumber$$
				    new CommunicationToken(TOKEN_RECIPIENT_Title,TOKEN_RECIPIENT_Title_Description, "TitleFormatted",CommunicationTokenEnum.RecipientTitle),//$$RecipientTitle$$
				    new CommunicationToken(TOKEN_RECIPIENT_FirstName, TOKEN_RECIPIENT_FirstName_Description, "FirstNameFormatted",CommunicationTokenEnum.RecipientFirstName), //$$RecipientFirstName$$
				    new CommunicationToken(TOKEN_RECIPIENT_LastName, TOKEN_RECIPIENT_LastName_Description, "LastNameFormatted", CommunicationTokenEnum.RecipientLastName), //$$RecipientLastName$$
				    new CommunicationToken(TOKEN_RECIPIENT_MiddleName, TOKEN_RECIPIENT_MiddleName_Description, "MiddleNameFormatted",CommunicationTokenEnum.RecipientMiddleName),//$$RecipientMiddleName$$
				    new CommunicationToken(TOKEN_RECIPIENT_FullName, TOKEN_RECIPIENT_FullName_Description,"FullNameFormatted",CommunicationTokenEnum.RecipientFullName),//$$RecipientFullName$$
				    new CommunicationToken(TOKEN_RECIPIENT_PreferredName, TOKEN_RECIPIENT_PreferredName_Description, "PreferredNameFormatted",CommunicationTokenEnum.RecipientPreferredName)//$$RecipientPreferredName$$
                };				
            }
            catch (Exception exc)
            {
				_logger.Log(exc, "CommunicationTokenService - ERROR - Failed to retrieve a collection of Tokens for Recipients.");
            }
        }
		
		/// <summary>
		/// Also plain CommunicationToken entries, so location fields resolve for every entity type
		/// in GetTokenData.
		/// </summary>
		private void CreateLocationTokens()
        {
            try
            {
                _LocationTokens = new List<CommunicationToken>()
                {
                    new CommunicationToken(TOKEN_LOCATION_Name,TOKEN_LOCATION_Name_Description, "LocationNameFormatted",CommunicationTokenEnum.LocationName),//$$LocationName$$
				    new CommunicationToken(TOKEN_LOCATION_Address,TOKEN_LOCATION_Address_Description, "LocationAddressFormatted",CommunicationTokenEnum.LocationAddress),//$$LocationAddress$$
				    new CommunicationToken(TOKEN_LOCATION_Phone,TOKEN_LOCATION_Phone_Description, "LocationPhoneFormatted",CommunicationTokenEnum.LocationPhone),//$$LocationPhone$$
				    new CommunicationToken(TOKEN_LOCATION_Email,TOKEN_LOCATION_Email_Description, "LocationEmailFormatted",CommunicationTokenEnum.LocationEmail),//$$LocationEmail$$
                    new CommunicationToken(TOKEN_LOCATION_Fax,TOKEN_LOCATION_Fax_Description, "LocationFaxFormatted",CommunicationTokenEnum.LocationFax)//$$LocationFax$$
                };
				
            }
            catch (Exception exc)
            {
				_logger.Log(exc, "CommunicationTokenService - ERROR - Failed to retrieve a collection of Tokens for Location.");
            }
        }
		
		/// <summary>
		/// Billing and treatment provider names are plain tokens usable with any entity. The four
		/// appointment-provider entries are separate AppointmentToken objects with the same names
		/// as entries in the appointment list. Like those, they resolve only for Models.Appointment
		/// entities.
		/// </summary>
		private void CreateProviderTokens()
        {
            try
            {
                _ProviderTokens = new List<CommunicationToken>()
                {
                    new CommunicationToken(TOKEN_PROVIDER_BillingProviderTitle,TOKEN_PROVIDER_BillingProviderTitle_Description,"ProviderBillingTitleFormatted",CommunicationTokenEnum.BillingProviderTitle),                      //$$BillingProviderTitle$$
				    new CommunicationToken(TOKEN_PROVIDER_BillingProviderFirstName, TOKEN_PROVIDER_BillingProviderFirstName_Description, "ProviderBillingFirstNameFormatted",CommunicationTokenEnum.BillingProviderFirstName),    //$$BillingProviderFirstName$$
				    new CommunicationToken(TOKEN_PROVIDER_BillingProviderLastName, TOKEN_PROVIDER_BillingProviderLastName_Description, "ProviderBillingLastNameFormatted",CommunicationTokenEnum.BillingProviderLastName),    //$$BillingProviderLastName$$
				    new CommunicationToken(TOKEN_PROVIDER_BillingProviderFullName, TOKEN_PROVIDER_BillingProviderFullName_Description, "ProviderBillingFullNameFormatted",CommunicationTokenEnum.BillingProviderFullName),          //$$BillingProviderFullName$$
				    new CommunicationToken(TOKEN_PROVIDER_TreatmentProviderTitle, TOKEN_PROVIDER_TreatmentProviderTitle_Description, "ProviderTreatmentTitleFormatted",CommunicationTokenEnum.TreatmentProviderTitle),      //$$TreatmentProviderTitle$$
				    new CommunicationToken(TOKEN_PROVIDER_TreatmentProviderFirstName, TOKEN_PROVIDER_TreatmentProviderFirstName_Description, "ProviderTreatmentFirstNameFormatted", CommunicationTokenEnum.TreatmentProviderFirstName), //$$TreatmentProviderFirstName$$
				    new CommunicationToken(TOKEN_PROVIDER_TreatmentProviderLastName, TOKEN_PROVIDER_TreatmentProviderLastName_Description, "ProviderTreatmentLastNameFormatted", CommunicationTokenEnum.TreatmentProviderLastName), //$$TreatmentProviderLastName$$
				    new CommunicationToken(TOKEN_PROVIDER_TreatmentProviderFullName, TOKEN_PROVIDER_TreatmentProviderFullName_Description, "ProviderTreatmentFullNameFormatted", CommunicationTokenEnum.TreatmentProviderFullName), //$$TreatmentProviderFullName$$

                    //this is taken from the appointment to avoid repeating the same code
                    new AppointmentToken(TOKEN_APPOINTMENT_AppointmentProvider_Title, TOKEN_APPOINTMENT_AppointmentProvider_Title_Description, "ProviderAppointmentTitleFormatted", CommunicationTokenEnum.AppointmentProviderTitle), //$$AppointmentProviderTitle$$
				    new AppointmentToken(TOKEN_APPOINTMENT_AppointmentProvider_FirstName, TOKEN_APPOINTMENT_AppointmentProvider_FirstName_Description, "ProviderAppointmentFirstNameFormatted", CommunicationTokenEnum.AppointmentProviderFirstName), //$$AppointmentProviderFirstName$$
				    new AppointmentToken(TOKEN_APPOINTMENT_AppointmentProvider_LastName, TOKEN_APPOINTMENT_AppointmentProvider_LastName_Description, "ProviderAppointmentLastNameFormatted", CommunicationTokenEnum.AppointmentProviderLastName), //$$AppointmentProviderLastName$$
				    new AppointmentToken(TOKEN_APPOINTMENT_AppointmentProvider_FullName, TOKEN_APPOINTMENT_AppointmentProvider_FullName_Description, "ProviderAppointmentFullNameFormatted", CommunicationTokenEnum.AppointmentProviderFullName) //$$AppointmentProviderFullName$$
				};				
            }
            catch (Exception exc)
            {
				_logger.Log(exc, "CommunicationTokenService - ERROR - Failed to retrieve a collection of Tokens for Providers.");
            }
        }

		/// <summary>
		/// The confirmation link is the only entry here built with a
		/// CommunicationTokenTypeSpecialCase value, which GetSpecialTokenData dispatches on.
		/// </summary>
		private void CreateLinkTokens()
        {
            try
            {
                _LinkTokens = new List<CommunicationToken>()
                {
                    new CommunicationToken(TOKEN_LINK_ConfirmationLink,TOKEN_LINK_ConfirmationLink_description,"ConfirmationLinkFormatted", CommunicationTokenTypeSpecialCase.ConfirmationLink, CommunicationTokenEnum.ConfirmationLink) //$$ConfirmationLink$$
				};				
            }
            catch (Exception exc)
            {
				_logger.Log(exc, "CommunicationTokenService - ERROR - Failed to retrieve a collection of Tokens for Links.");
            }
        }

        /// <summary>
        /// Builds the text for one special-case token according to its SpecialCaseTokenType: a
        /// confirmation link, a secure form link, a secure form button URL or an online booking
        /// URL. Any failure is logged and returns an empty string; this includes a secure form
        /// token when specialData has no RecipientSecureForms map. A token that is not special-case
        /// returns empty without logging. When building booking URLs, the method writes "-1" into
        /// an entity's empty EntityId or RecipientId, and that change stays on the entity.
        /// </summary>
        private string GetSpecialTokenData(CommunicationToken token, SpecialTokenData specialData, bool forPreview, Models.CommunicationEntity entity, Guid? practiceId = null, Guid? onlineBookingProductKey = null, BlastFilterType? blastFilterType = null)
        {
            string retVal = string.Empty;
            try
            {
                if (token.IsSpecialCaseToken())
                {
                    if (token.SpecialCaseTokenType == CommunicationTokenTypeSpecialCase.ConfirmationLink)
                    {
						// Previews get fixed sample URLs, so no webhook URL is signed and no short
						// link is requested.
						if (forPreview)
						{
							if (specialData.IsForSMS)
							{
								retVal = "https://links.reminders.example/sample";
							}
							else
							{
								retVal = "https://confirmations.reminders.example/"; 
							}
                        }
                        else
						{
							//for sms, a second link is generated for the desktop variant of the confirmation webhook
							var longUrl = GenerateConfirmationWebhookURL(specialData.ReminderBatchId, specialData.EntityId, specialData.RecipientId, specialData.IsForSMS, practiceId);
							// The configured base is read again to find the SMS query prefix
							// inside longUrl. Inserting desktopLink-- right after webHookParams=
							// gives the desktop variant, e.g. webHookParams=b--42--7_h becomes
							// webHookParams=desktopLink--b--42--7_h. An email URL contains
							// emailwebhook instead, so nothing is replaced, and the email branch
							// passes null in place of the variant anyway.
							var webhookUri = GetConfirmationWebhookUri();
							var desktopLongUrl = longUrl.Replace(webhookUri + "smswebhook?webHookParams=",webhookUri + "smswebhook?webHookParams=desktopLink--");
							if (specialData.IsForSMS)
							{
								// SMS sends both the long URL and its desktop variant to the short
								// link service; email sends only the long URL.
								retVal = ShortUrlService.GenerateShortUrl(SHORT_URL_APIKEY, SHORT_URL_DOMAIN, longUrl, desktopLongUrl, _logger, practiceId);
							}
							else
							{
								retVal = ShortUrlService.GenerateShortUrl(SHORT_URL_APIKEY, SHORT_URL_DOMAIN, longUrl, null, _logger, practiceId);
							}
						}						
                    }
                    else if (token.SpecialCaseTokenType == CommunicationTokenTypeSpecialCase.SecureForm && specialData.RecipientSecureForms != null)
                    {
						// The recipient's own form id is looked up by the token's TokenId, and the
						// URL is built from that form id rather than from anything on the token.
						specialData.RecipientSecureForms.TryGetValue(token.TokenId.GetValueOrDefault(), out Guid tokenId);
						string longUrlSecureForm = GenerateSecureFromURL(tokenId);
						if (!specialData.IsForSMS)
						{
							// Email receives an HTML anchor whose visible text is the token name;
							// SMS receives a bare short URL.
							retVal = string.Format("<a href=\"{0}\">{1}</a>", longUrlSecureForm, token.Name);
						}
						else
						{
                            retVal = ShortUrlService.GenerateShortUrl(SHORT_URL_APIKEY, SHORT_URL_DOMAIN, longUrlSecureForm, null, _logger, practiceId);
						}
                    }
					else if (token.SpecialCaseTokenType == CommunicationTokenTypeSpecialCase.SecureFormButton && specialData.RecipientSecureForms != null)
					{
						specialData.RecipientSecureForms.TryGetValue(token.TokenId.GetValueOrDefault(), out Guid tokenId);
						string longUrlSecureForm = GenerateSecureFromURL(tokenId);
						// The button variant is always shortened, for SMS and email alike.
						retVal = ShortUrlService.GenerateShortUrl(SHORT_URL_APIKEY, SHORT_URL_DOMAIN, longUrlSecureForm, null, _logger, practiceId);
					}
					else if (token.SpecialCaseTokenType == CommunicationTokenTypeSpecialCase.OnlineBookingUrl)
					{
                        //appointmentId, recallId, patientId, appointmentOptionId
                        if (entity != null)
                        {
                            var type = entity.GetType();
							// A null onlineBookingProductKey adds nothing here, since
							// Nullable<Guid>.ToString returns an empty string when there is no
							// value.
							string obUri = GetOnlineBookingUri() + onlineBookingProductKey.ToString();
							// Empty ids are set to "-1" on the entity itself, so every parameter
							// below has a value after its =, and later users of the same entity
							// object also see "-1".
							if (string.IsNullOrEmpty(entity.EntityId))
								entity.EntityId = "-1";
							if (string.IsNullOrEmpty(entity.RecipientId))
								entity.RecipientId = "-1";
                            // The entity's exact runtime type chooses the parameter.
                            // Models.Appointment adds appointmentId and Models.Recall adds
                            // recallId. Any other type uses the link id in the token name and the
                            // cached booking options.
                            if (type == typeof(Models.Appointment))
                            {
                                obUri = obUri + "&appointmentId=" + entity.EntityId;
							}
							else if (type == typeof(Models.Recall))
							{
								obUri = obUri + "&recallId=" + entity.EntityId;
							}
							else //for appointments, or outreach, which are not part of appointment or recall, but are technically appointments
                            {
                                int telrilinLinkId;
								int startPosition = 0;
								if (specialData.IsForSMS)
								{ startPosition = "OnlineBookingLink".Length; }
								else
								{ startPosition = "btn_OnlineBookingLink".Length; }
								// Uses the same prefix rule as GetDistinctTokensInString, so the
								// SMS token OnlineBookingLink12 gives 12. Nothing is appended when
								// parsing fails or no options were fetched for this message.
								if (token.Name.Length > startPosition && int.TryParse(token.Name.Substring(startPosition), out telrilinLinkId) && _onlineBookingAppointments != null && _onlineBookingAppointments.Count > 0 )
                                {
                                    // The first option with a matching TelrilinLinkId supplies
                                    // appointmentOptionId, followed by patientId. For example, an
                                    // option with TelrilinLinkId 12 and OnlineBookingAppointmentId
                                    // 5, plus a RecipientId of "-1", adds
                                    // &appointmentOptionId=5&patientId=-1.
                                    var onlineBookingAppointment = _onlineBookingAppointments.Where(oba => oba.TelrilinLinkId.HasValue && oba.TelrilinLinkId.Value == telrilinLinkId ).FirstOrDefault();
                                    if (onlineBookingAppointment != null)
                                    {
										obUri = obUri + "&appointmentOptionId=" + onlineBookingAppointment.OnlineBookingAppointmentId.ToString();
                                        obUri = obUri + "&patientId=" + entity.RecipientId;
                                    }
									// blastFilterType is appended as its integer value whenever
									// the id parsed and options exist, even if no option matched
									// the id.
									if (blastFilterType != null)
									{
                                        obUri = obUri + "&blastFilterType=" + ((int)blastFilterType).ToString();
									}
								}
                            }
                            // obUri is empty only when the configured base and the product key are
                            // both empty and no parameter was appended.
                            if (!string.IsNullOrEmpty(obUri))
                            {
                                retVal = obUri;
                            }
                        }
					}
                    else
                    {
                        // Reached for a special-case type not listed above, and for SecureForm or
                        // SecureFormButton tokens when RecipientSecureForms is null.
                        throw new Exception(ERROR_TOKE_GETSPECIALDATA_UNHANDLED_CASE);
                    }
                }
            }
            catch (Exception exc)
            {
                _logger.Log(exc, ERROR_TOKE_GETSPECIALDATA_FAILED, LogSeverity.Warning, practiceId);
            }
            return retVal;
        }

		/// <summary>
		/// Posts the product key and link ids to the URI in Toretto:URI_OnlineBookingAppointment
		/// and returns the booking options deserialized from the JSON reply. Returns null when
		/// configuration is missing, when the response is empty, or when the request or parsing
		/// throws.
		/// </summary>
		private async Task<List<Godseye.Models.OnlineBooking.OnlineBookingAppointment>> GetOnlineBookingAppointments(Guid? practiceId, List<int> telrilinLinkIds, Guid? onlineBookingProductKey)
		{
            List<Godseye.Models.OnlineBooking.OnlineBookingAppointment> retval = null;
            string response = null;
            string apiKey = null;
			string uri = null;
            try
            {
                if (_config != null)
                {
                    // Both settings are required; if either is missing or empty, no request is
                    // made and null is returned.
                    apiKey = _config.GetValue<string>("Toretto:API_KEY");
                    uri = _config.GetValue<string>("Toretto:URI_OnlineBookingAppointment");
                    if (!string.IsNullOrEmpty(apiKey) && !string.IsNullOrEmpty(uri))
                    {
                        var request = new GodsEye.Classes.API_Communication.Toretto.TorettoOnlineBookingAppointmentRequest();
                        request.OnlineBookingProductKey = onlineBookingProductKey;
                        request.TelrilinLinkIds = telrilinLinkIds;
                        // The hash is computed over request.Signature.Concatenated() with the API
                        // key read above. It is set after the product key and link ids are
                        // assigned, so it reflects the request as filled in.
                        var requestHash = Encryption.HMACSerialization(request.Signature.Concatenated(), apiKey);
                        request.Hash = requestHash;
                        // HttpService sends the POST; a null or empty body leaves the result null
                        // instead of reaching the JSON parser.
                        response = await HttpService.SendHttpRequest(HttpService.CreateHttpRequest(request, uri, HttpMethod.Post), null, _env, practiceId);

                        if (!string.IsNullOrEmpty(response))
                        {
                            // Deserialize JSON
                            retval = JsonConvert.DeserializeObject<List<Godseye.Models.OnlineBooking.OnlineBookingAppointment>>(response);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Unlike the other catch blocks, this one checks _logger, so a null logger does
                // not raise a second exception from inside the catch.
                if (_logger != null)
                {
                    _logger.Log(exc, severity: LogSeverity.Warning, practiceId: practiceId);
                }
            }
            return retval;
        }

		/// <summary>
		/// Picks the secure forms base URI by host environment name and appends the form id. An
		/// environment other than Development, Test, Staging or Production, or a missing setting,
		/// gives an empty or null result, and no id is appended.
		/// </summary>
		private string GenerateSecureFromURL(Guid? tokenId)
        {
            string uri = string.Empty;
            // IsEnvironment compares names ignoring case, and the first matching branch chooses
            // the setting.
            if (_env.IsEnvironment("Development"))
            {
				uri = _config.GetValue<string>("SecureForms:URI_Dev");
            }
            else if (_env.IsEnvironment("Test"))
            {
				uri = _config.GetValue<string>("SecureForms:URI_TEST");
               
            }
            else if (_env.IsEnvironment("Staging"))
            {
				uri = _config.GetValue<string>("SecureForms:URI_STAGING");
            }
            else if (_env.IsEnvironment("Production"))
            {
				uri = _config.GetValue<string>("SecureForms:URI_PROD");
            }
            if (!string.IsNullOrEmpty(uri))
            {
                // The id is concatenated directly, so the configured base has to end where the id
                // belongs, for example with a slash.
                uri += tokenId.GetValueOrDefault().ToString();
            }
            return uri;
		}

        /// <summary>
        /// Builds the signed confirmation webhook URL. The path is the environment's base URI plus
        /// smswebhook or emailwebhook. The webHookParams query holds batch id, entity id and
        /// recipient id joined by --, then _ and an HMAC of that joined string keyed by the API_KEY
        /// setting. For example, batch b, entity "42" and recipient "7" give
        /// webHookParams=b--42--7_h, where h is the HMAC of "b--42--7". Returns an empty string
        /// when no base is configured or any step throws.
        /// </summary>
        private string GenerateConfirmationWebhookURL(Guid? reminderBatchId, string entityId, string recipientId, bool isForSMS, Guid? practiceId = null)
        {

			string url = string.Empty;

			System.UriBuilder uriBuilder = null;
            string confirmationWebHook = string.Empty;
            try
            {
				if (_env.IsEnvironment("Development"))
				{
					confirmationWebHook = _config.GetValue<string>("ConfirmationWebhook:URI_Dev");
				}
				else if (_env.IsEnvironment("Test"))
				{
					confirmationWebHook = _config.GetValue<string>("ConfirmationWebhook:URI_TEST");

				}
				else if (_env.IsEnvironment("Staging"))
				{
					confirmationWebHook = _config.GetValue<string>("ConfirmationWebhook:URI_STAGING");
				}
				else if (_env.IsEnvironment("Production"))
				{
					confirmationWebHook = _config.GetValue<string>("ConfirmationWebhook:URI_PROD");
				}
				// A null or empty base means no URL at all, and the method returns the empty
				// string it started with.
				if (confirmationWebHook != null && confirmationWebHook != string.Empty)
                {
                    //get the url for the webhooks
					if (isForSMS)
					{
						// Appended with no separator, so the configured base has to supply the
						// trailing separator for the path to come out right.
						confirmationWebHook += "smswebhook";
					}
					else
					{
                        confirmationWebHook += "emailwebhook";
					}
                    // UriBuilder parses the base; an invalid configured value throws here and is
                    // caught below, leaving an empty URL.
                    uriBuilder = new UriBuilder(confirmationWebHook);

                    if (uriBuilder != null)
                    {
                        //generate the url and sign it:
                        var serialization = reminderBatchId.GetValueOrDefault().ToString() + "--" + entityId + "--" + recipientId;
                        // Only the joined ids are signed, not the path, so SMS and email URLs for
                        // the same ids carry the same hash.
                        var hash = Encryption.HMACSerialization(serialization, _config.GetValue<string>(API_KEY));

                        // UriBuilder adds the leading ? when it builds the URI from Query.
                        uriBuilder.Query = "webHookParams=" + serialization + "_" + hash;
                    }
                    if (uriBuilder != null)
                    {
                        url = uriBuilder.Uri.ToString();
                    }
                }
            }
            catch (System.Exception exc)
            {
                _logger.Log(exc, "Error - Failed to generate Confirmation Webhook URL", LogSeverity.Warning, practiceId);
                url = string.Empty;
            }

            return url;
        }
        /// <summary>
        /// Returns the same environment-specific base that GenerateConfirmationWebhookURL starts
        /// from. GetSpecialTokenData uses it to locate the query prefix in a built URL, so both
        /// methods must read the same configuration keys.
        /// </summary>
        private string GetConfirmationWebhookUri()
        {
            string confirmationWebHook = string.Empty;
            if (_env.IsEnvironment("Development"))
            {
                confirmationWebHook = _config.GetValue<string>("ConfirmationWebhook:URI_Dev");
            }
            else if (_env.IsEnvironment("Test"))
            {
                confirmationWebHook = _config.GetValue<string>("ConfirmationWebhook:URI_TEST");

            }
            else if (_env.IsEnvironment("Staging"))
            {
                confirmationWebHook = _config.GetValue<string>("ConfirmationWebhook:URI_STAGING");
            }
            else if (_env.IsEnvironment("Production"))
            {
                confirmationWebHook = _config.GetValue<string>("ConfirmationWebhook:URI_PROD");
            }
			return confirmationWebHook;
        }
		/// <summary>
		/// Returns the online booking base URI for the environment. GetSpecialTokenData appends the
		/// product key and query parameters straight after it. An environment name outside the four
		/// checked gives an empty string.
		/// </summary>
		private string GetOnlineBookingUri()
		{
			string uri = string.Empty;
			if (_env.IsEnvironment("Development"))
			{
				uri = _config.GetValue<string>("OnlineBooking:URI_DEV");
			}
			else if (_env.IsEnvironment("Test"))
			{
				uri = _config.GetValue<string>("OnlineBooking:URI_STAGING");

			}
			else if (_env.IsEnvironment("Staging"))
			{
				uri = _config.GetValue<string>("OnlineBooking:URI_STAGING");
			}
			else if (_env.IsEnvironment("Production"))
			{
				uri = _config.GetValue<string>("OnlineBooking:URI_PROD");
			}
			return uri;
		}

        /// <summary>
        /// Resolves an ordinary token by exact runtime type. A plain CommunicationToken works with
        /// any entity, while an AppointmentToken needs a Models.Appointment and a RecallToken needs
        /// a Models.Recall. Any other pairing throws, is logged, and becomes an empty string, so
        /// $$AppointmentDate$$ in a recall message is replaced with nothing. Subclasses land in the
        /// error branch too, because the checks compare types exactly. A null entity throws at
        /// GetType and likewise yields an empty string.
        /// </summary>
        private string GetTokenData(CommunicationToken token, Models.CommunicationEntity entity, Guid? practiceId = null, Enumerations.Language language = Enumerations.Language.English, Enumerations.SendMethod sendMethod = Enumerations.SendMethod.Email)
        {
            string retVal = string.Empty;
            try
            {
                Type tokenType = token.GetType();
                Type entityType = entity.GetType();

                if (tokenType == typeof(CommunicationToken))
                {
                    retVal = token.GetValue(entity,_logger, language, sendMethod);
                }
                else if (tokenType == typeof(AppointmentToken) && entityType == typeof(Models.Appointment))
                {
                    retVal = ((AppointmentToken)token).GetValue(entity, _logger, language, sendMethod);
                }
                else if (tokenType == typeof(RecallToken) && entityType == typeof(Models.Recall))
                {
                    retVal = ((RecallToken)token).GetValue(entity, _logger, language, sendMethod);
                }
                else
                {
                    // Special-case tokens reaching here get their own message, since Toke is meant
                    // to send them to GetSpecialTokenData instead.
                    if (token.IsSpecialCaseToken())
                    {
                        throw new Exception(ERROR_SPECIAL_CASE_TOKEN_ENCOUNTERED);
                    }
                    else
                    {
						throw new Exception(ERROR_UNKNOWN_TOKEN_OR_ENTITY + " - " + token.Name);
					}
                }
            }
            catch (Exception exc)
            {
                _logger.Log(exc, ERROR_TOKE_GETDATA_FAILED, LogSeverity.Warning, practiceId);
            }
            return retVal;
        }

        /// <summary>
        /// Splits on $$ and returns every piece, text and token names alike. For example, "Hi
        /// $$RecipientFirstName$$!" gives "Hi ", "RecipientFirstName" and "!". A null message
        /// throws inside the try and yields an empty list after logging.
        /// </summary>
        private List<string> GetDelimitedTokens(string message, Guid? practiceId = null)
        {
            List<string> retList = new List<string>();
            try
            {
                var splitContent = message.Split(TOKEN_DELIMITER);
                for (int i = 0; i < splitContent.Length; i++)
                {
                    retList.Add(splitContent[i]);
                }
            }
            catch (Exception exc)
            {
                _logger.Log(exc, "CommunicationTokenService - ERROR - Failed getting delimited tokens from raw Reminder message.", LogSeverity.Warning, practiceId);
            }
            return retList;
        }

        /// <summary>
        /// Tries each CommunicationTokenType in the enum's declared order and returns the first
        /// match, or null if nothing matches. SecureForm is searched in the caller-supplied
        /// secureFormTokens, because GetCommunicationTokensByType has no list for it. The
        /// AppointmentProvider names sit in both the appointment and provider lists, so the enum's
        /// order decides which of the two objects is returned.
        /// </summary>
        private CommunicationToken GetTokenByName(string tokenName, List<CommunicationToken> secureFormTokens, Guid? practiceId = null)
        {
            CommunicationToken retToken = null;
            try
            {
                foreach (CommunicationTokenType communicationTokenType in System.Enum.GetValues(typeof(CommunicationTokenType)))
                {
                    if (communicationTokenType == CommunicationTokenType.SecureForm)
                    {
                        retToken = GetCommunicationToken(tokenName, secureFormTokens, practiceId);
                    }
                    else
                    {
                        // OnlineBooking yields a null list here, which GetCommunicationToken
                        // treats as no match.
                        retToken = GetCommunicationToken(tokenName, Tokens(communicationTokenType), practiceId);
                    }

                    if (retToken != null)
                        break;
                }
            }
            catch (Exception exc)
            {
                if (!string.IsNullOrEmpty(tokenName))
                {
                    _logger.Log(exc, "CommunicationTokenService - ERROR - Failed getting delimited token by name. Token name: " + tokenName.ToString(), LogSeverity.Warning, practiceId);
                }
                else _logger.Log(exc, "CommunicationTokenService - ERROR - Failed getting delimited token by name. Token name is empty/null", LogSeverity.Warning, practiceId);
            }
            return retToken;
        }

        /// <summary>
        /// Linear search that returns the first listed token whose NameWithoutWhiteSpace equals the
        /// segment ignoring case, so a template writing appointmentdate still matches
        /// AppointmentDate. The segment is compared as it stands, and a null list or an empty name
        /// returns null.
        /// </summary>
        private CommunicationToken GetCommunicationToken(string tokenName, List<CommunicationToken> tokens, Guid? practiceId = null)
        {
            CommunicationToken retToken = null;
            try
            {
                if (tokens != null && !string.IsNullOrEmpty(tokenName))
                {
                    foreach (CommunicationToken ct in tokens)
                    {
                        if (ct.NameWithoutWhiteSpace().Equals(tokenName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            retToken = ct;
                            break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                if (!String.IsNullOrEmpty(tokenName))
                {
                    _logger.Log(exc, "CommunicationTokenService - ERROR - Failed getting delimited token by name. Token name: " + tokenName.ToString(), LogSeverity.Warning, practiceId);
                }
                else
                {
                    _logger.Log(exc, "CommunicationTokenService - ERROR - Failed getting delimited token by name. Token name is empty/null.", LogSeverity.Warning, practiceId);
                }
            }
            return retToken;
        }

        /// <summary>
        /// Filters by search option: AllTokens keeps every token, and the other two keep only
        /// ordinary or only special-case tokens. A null token, or an option not covered by the
        /// switch, results in false; the null case is also logged.
        /// </summary>
        private bool MatchesFindOption(CommunicationToken token, CommunicationTokenSearchOption findTheseTokens, Guid? practiceId = null)
        {
            bool retVal = false;
            try
            {
                if (token == null)
                {
                    throw new Exception(ERROR_UNKNOWN_COMMUNICATION_TOKEN_SEARCH_OPTION);
                }
                switch (findTheseTokens)
                {
                    case CommunicationTokenSearchOption.AllTokens:
                        retVal = true;
                        break;
                    case CommunicationTokenSearchOption.OnlyNonSpecialCaseTokens:
                        retVal = (!token.IsSpecialCaseToken()) ? true : false;
                        break;
                    case CommunicationTokenSearchOption.OnlySpecialCaseTokens:
                        retVal = (token.IsSpecialCaseToken()) ? true : false;
                        break;
                }
            }
            catch (Exception exc)
            {
                _logger.Log(exc, "CommunicationTokenService - ERROR - Failed determing 'match type' (i.e. special case, non-special case, or all tokens) when finding tokens.", LogSeverity.Warning, practiceId);
            }
            return retVal;
        }
        /// <summary>
        /// Per-message data for special-case tokens, filled in by the caller. ReminderBatchId,
        /// EntityId and RecipientId feed the signed confirmation URL. IsForSMS picks the link
        /// prefix length and the output form. SecureFormTokens extends the name lookup, and
        /// RecipientSecureForms maps a token's TokenId to the recipient's form id.
        /// </summary>
        public class SpecialTokenData
        {
            public Guid? ReminderBatchId;
			/// <summary>
			/// Must match the template's channel, because it decides whether link ids are read
			/// after OnlineBookingLink or after btn_OnlineBookingLink, and whether links come back
			/// shortened or as HTML.
			/// </summary>
			public bool IsForSMS;
            public string ConfirmationLinkPage = string.Empty;
            public List<CommunicationToken> SecureFormTokens = new List<CommunicationToken>();
			/// <summary>
			/// Keyed by secure form token id; each value is the form id placed in this recipient's
			/// URL.
			/// </summary>
			public Dictionary<Guid, Guid> RecipientSecureForms = new Dictionary<Guid, Guid>();
			public string SecureFormsAPIKey = string.Empty;
			/// <summary>
			/// Separate from the entity's own EntityId: this one is signed into confirmation URLs,
			/// while booking URLs use the entity's value.
			/// </summary>
			public string EntityId = string.Empty;
			public string RecipientId = string.Empty;
        }
	}
}
