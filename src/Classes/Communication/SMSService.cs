/*
 * Sends single SMS messages through Twilio and manages Twilio Conversations (create, rename,
 * re-point the SMS participant, post, read, delete and purge). Two kinds of client are used:
 * InitializeTwilioClient sets up Twilio's process-wide client and the IsInitialized flag, which
 * GetTwilioMessageStatus and TestTwilioStatus both check, while SendSMS and the conversation
 * methods build a fresh TwilioRestClient from the credentials passed to each call. Phone numbers
 * go through FormatPhone before they reach Twilio. Most failures are caught inside each method and
 * logged or written to the console, so callers see null, false, an empty list or a Failed or
 * Unknown status rather than an exception.
 */
using System;
using GodsEye.Models;
using System.Collections.Generic;
using Twilio;
using Twilio.Base;
using Twilio.Clients;
using Twilio.Exceptions;
using Twilio.Rest.Api.V2010;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Rest.Conversations.V1;
using Twilio.Types;
using System.Linq;
using Twilio.Rest.Conversations.V1.Conversation;
using System.Text.RegularExpressions;
using MessageResource = Twilio.Rest.Api.V2010.Account.MessageResource;
using FetchMessageOptions = Twilio.Rest.Api.V2010.Account.FetchMessageOptions;

namespace GodsEye.Classes.Communication
{
	public class SMSService
	{
		#region Variables

		private const string SMS_PHONE_PREFIX = "+";
		public const string KEY_CONVERSATION_ID = "id";
		private const string ERROR_INVALID_PHONE = "GodsEye.SMS.FormatPhone() - ERROR - Invalid phone number encountered.  Phone is less than 10 chars, indicating its missing the country code and area code.";
		private const string ERROR_TWILIO_CLIENT_NOT_INITIALIZED = "GodsEye.SMS.SendSMS() - ERROR - Unable to attempt a SMS send, as the Twilio client has not been initialized yet.";


		/// <summary>
		/// Set only by InitializeTwilioClient and DisposeTwilioClient; it gates just the two calls
		/// that use the global Twilio client, not SendSMS or any conversation method.
		/// </summary>
		public bool IsInitialized { get; set; }

		/// <summary>
		/// Used by most failure paths; several conversation methods write to the console instead.
		/// </summary>
		private readonly ErrorLogger _logger;
		#endregion

		#region Constructors
		public SMSService(ErrorLogger logger)
		{
			_logger = logger;
		}
		#endregion
		#region Methods
		/// <summary>
		/// Configures the global Twilio client that GetTwilioMessageStatus and TestTwilioStatus
		/// rely on, so it must run before them or they return Unknown or false without calling
		/// Twilio.
		/// </summary>
		public void InitializeTwilioClient(string accountSid, string authToken)
		{
			TwilioClient.Init(accountSid, authToken);
			IsInitialized = true;
		}

		/// <summary>
		/// After this, the two global-client methods stop calling Twilio until the client is
		/// initialized again.
		/// </summary>
		public void DisposeTwilioClient()
		{
			TwilioClient.Invalidate();
			IsInitialized = false;
		}

		/// <summary>
		/// Sends one message and returns its status and Twilio SID. The webhook URL, when given, is
		/// sent as the status callback; otherwise no callback is set. Any failure, including a bad
		/// URL or a number FormatPhone rejects, ends in a result with status Failed.
		/// </summary>
		public SendSMSResult SendSMS(string toPhoneNumber, string fromPhoneNumber, string msg, string accountSid, string authToken, string webhookUrl)
		{
			var retVal = new SendSMSResult();
			MessageResource msgResource;

			try
			{
				// Built from this call's credentials, so the send does not depend on
				// IsInitialized.
				var twilioRestClient = new TwilioRestClient(accountSid, authToken);
				if (!string.IsNullOrEmpty(webhookUrl))
				{
					var body = msg;
					var fromPhone = new PhoneNumber(FormatPhone(fromPhoneNumber));
					var toPhone = new PhoneNumber(FormatPhone(toPhoneNumber));
					var createFrom = fromPhone;
					var createMessage = body;
					var restClient = twilioRestClient;
					// A malformed webhook URL throws here and takes the catch path, giving a
					// Failed result.
					var url = new Uri(webhookUrl);
					decimal? maxPrice = null;
					bool? provideFeedback = null;
					int? attempt = null;
					int? validityPeriod = null;
					bool? forceDelivery = null;
					MessageResource.AddressRetentionEnum addressRetention = null;
					bool? smartEncoded = null;
					List<string> sendAs = null;
					bool? shortenUrls = null;
					MessageResource.ScheduleTypeEnum scheduleType = null;
					DateTime? sendAt = null;
					bool? persistentAction = null;
					string serviceSid = null;
					string riskCheck = null;
					// Named arguments, so each option lands in its own parameter. The webhook URL
					// is the status callback.
					msgResource = MessageResource.Create(
						to: toPhone,
						from: createFrom,
						body: createMessage,
						statusCallback: url,
						maxPrice: maxPrice,
						provideFeedback: provideFeedback,
						attempt: attempt,
						validityPeriod: validityPeriod,
						forceDelivery: forceDelivery,
						addressRetention: addressRetention,
						smartEncoded: smartEncoded,
						persistentAction: sendAs,
						shortenUrls: shortenUrls,
						scheduleType: scheduleType,
						sendAt: sendAt,
						sendAsMms: persistentAction,
						contentSid: serviceSid,
						contentVariables: riskCheck,
						client: restClient);
				}
				else
				{
					// Same request as above without a status callback.
					var body = msg;
					var fromPhone = new PhoneNumber(FormatPhone(fromPhoneNumber));
					var toPhone = new PhoneNumber(FormatPhone(toPhoneNumber));
					var createFrom = fromPhone;
					var createMessage = body;
					var restClient = twilioRestClient;
					decimal? maxPrice = null;
					bool? provideFeedback = null;
					int? attempt = null;
					int? validityPeriod = null;
					bool? forceDelivery = null;
					MessageResource.AddressRetentionEnum addressRetention = null;
					bool? smartEncoded = null;
					List<string> sendAs = null;
					bool? shortenUrls = null;
					MessageResource.ScheduleTypeEnum scheduleType = null;
					DateTime? sendAt = null;
					bool? persistentAction = null;
					string serviceSid = null;
					string riskCheck = null;
					msgResource = MessageResource.Create(
						to: toPhone,
						from: createFrom,
						body: createMessage,
						maxPrice: maxPrice,
						provideFeedback: provideFeedback,
						attempt: attempt,
						validityPeriod: validityPeriod,
						forceDelivery: forceDelivery,
						addressRetention: addressRetention,
						smartEncoded: smartEncoded,
						persistentAction: sendAs,
						shortenUrls: shortenUrls,
						scheduleType: scheduleType,
						sendAt: sendAt,
						sendAsMms: persistentAction,
						contentSid: serviceSid,
						contentVariables: riskCheck,
						client: restClient);
				}

				// Twilio can return a message resource that already carries an error code instead
				// of throwing.
				if (msgResource.ErrorCode != null)
				{
					retVal.MessageStatus = Enumerations.CommunicationMessageStatus.Failed;
					retVal.OperationException = new TwilioRestException(msgResource.ErrorCode.Value.ToString(), msgResource.ErrorMessage, msgResource.Status.ToString());
					// Caught by this method's own catch. Since it is not an ApiException, the
					// OperationException set just above is kept and the status stays Failed.
					throw new Exception(msgResource.ErrorMessage);
				}
				
				retVal.MessageStatus = DecodeTwilioMessageStatus(msgResource.Status);
				retVal.BatchId = msgResource.Sid;
				// Unknown comes from any Twilio status DecodeTwilioMessageStatus does not map. The
				// send still counts as done, but a warning is logged.
				if (retVal.MessageStatus == Enumerations.CommunicationMessageStatus.Unknown || retVal.BatchId == null)
				{
					// When the SID is null the warning adds the account SID, UTC time, sender and
					// the last four digits of the recipient; otherwise it gives just the SID.
					_logger.Log(null, "Potential Problem with Twilio SMS:\nTwilio Status: " + msgResource.Status + "\nBatch ID: " + (msgResource.Sid == null ? $"NULL\nAccount SID: {msgResource.AccountSid}\nTimestamp (UTC): {DateTime.Now.ToUniversalTime()}\nFrom Number: {msgResource.From}\nLast 4 Digits of To Number: {msgResource.To.Substring(msgResource.To.Length - 4)}" : msgResource.Sid), LogSeverity.Warning);
				}
			}
			catch (Exception e)
			{
				_logger.Log(e, "ERROR: Failed sending SMS message to Twilio.", LogSeverity.Warning);

				// Only Twilio API errors replace OperationException with their own code, message
				// and status.
				var ae = e as ApiException;
				if (ae != null)
				{
					retVal.OperationException = new TwilioRestException(ae.Code.ToString(), ae.Message, ae.Status.ToString());
				}
				// Both numbers go through FormatPhone again, so an invalid number is logged a
				// second time.
				Console.WriteLine("ERROR INFO: \nTwilio Error Code: " + (ae != null ? ae.Code.ToString() : "UNKNKOWN") + "\nAccount SID: " + (string.IsNullOrEmpty(accountSid) ? "UNKNOWN" : accountSid) + "\nFrom Number: " + FormatPhone(fromPhoneNumber) + "\nTo Number: " + FormatPhone(toPhoneNumber) + "\nTimestsamp (UTC): " + DateTime.Now.ToUniversalTime() + "\nMessage: " + msg);
				retVal.MessageStatus = Enumerations.CommunicationMessageStatus.Failed;
			}
			
			return retVal;

		}
		/// <summary>
		/// Null or empty input returns false without running the pattern.
		/// </summary>
		public bool ValidateSMS(string phone)
		{
            if (!string.IsNullOrEmpty(phone))
	            {
				// Accepts an optional one-to-three-digit country code with optional "+", then 3, 3
				// and 4 digits split by spaces, dots, dashes or parentheses, and an optional " x"
				// extension. "+1 (555) 123-4567 x12" matches; "555-1234" does not.
				string pattern = @"^\s*(?:\+?(\d{1,3}))?[-. (]*(\d{3})[-. )]*(\d{3})[-. ]*(\d{4})(?: *x(\d+))?\s*$";
	            Match m = Regex.Match(phone, pattern, RegexOptions.IgnoreCase);
	            return (m.Success);
	            }
				return false;
        }

		/// <summary>
		/// Returns Unknown when the global client is not initialized, the fetch fails or nothing
		/// comes back; otherwise the Twilio status is mapped by DecodeTwilioMessageStatus.
		/// </summary>
		public async System.Threading.Tasks.Task<Enumerations.CommunicationMessageStatus> GetTwilioMessageStatus(string pathSID)
		{
			var retval = Enumerations.CommunicationMessageStatus.Unknown;
			try
			{
				if (IsInitialized)
				{
					var message = await MessageResource.FetchAsync(new FetchMessageOptions(pathSID));
					if (message != null)
					{
						retval = DecodeTwilioMessageStatus(message.Status);
					}
				}
			}
			catch (Exception e)
			{
				_logger.Log(e, "ERROR: Failed to get twilio messages status", LogSeverity.Warning);
			}
			return retval;
		}
		
		/// <summary>
		/// Strips only parentheses, dashes, plus signs and spaces and adds no "+", so "+1 (555)
		/// 123-4567" becomes "15551234567". Dots and other characters stay. Null or empty input is
		/// returned unchanged.
		/// </summary>
		public string FormatSMS(string recipientPhone)
		{
			if (!string.IsNullOrEmpty(recipientPhone))
			{
				var toPhoneSMS = recipientPhone;
				toPhoneSMS = toPhoneSMS.Replace("(", "").Replace(")", "").Replace("-", "").Replace("+", "").Replace(" ", "");

				return toPhoneSMS;
			}
			return recipientPhone;
			
		}

		/// <summary>
		/// Returns true only when the global client is initialized and the account with the given
		/// SID can be fetched; a fetch error is logged and gives false.
		/// </summary>
		public bool TestTwilioStatus(string testSid)
		{
			var retVal = false;
			try
			{
				if (IsInitialized)
				{
					var account = AccountResource.Fetch(testSid);
					if (account != null)
					{
						retVal = true;
					}
				}
			}
			catch (Exception e)
			{
				_logger.Log(e, "ERROR: Failed to test the Twilio API status.", LogSeverity.Warning);
			}
			return retVal;			
		}

		#region twilio conversations
		/// <summary>
		/// Wraps CreateConversation and maps the Twilio conversation onto the app's Conversation.
		/// Returns null when Twilio creation fails.
		/// </summary>
		public Conversation CreateSmsConversation(Guid locationId, Guid practiceId, string recipientName, string toPhoneNumber, string fromPhoneNumber, string patientId, string accountSid, string authToken, Conversation conversation = null)
		{
			Conversation retVal = null;
			try
			{
				var twilioConversation = CreateConversation(recipientName, toPhoneNumber, fromPhoneNumber, accountSid, authToken);
				if(twilioConversation != null)
				{
					// An existing object only gets the new SID and name; its number, location,
					// practice and patient fields are left as they were.
					if (conversation != null)
					{
						conversation.ConversationSid = twilioConversation.Sid;
						conversation.ConversationName = !string.IsNullOrEmpty(twilioConversation.FriendlyName) ? twilioConversation.FriendlyName : recipientName;
						retVal = conversation;

					}
					else
					{
						// A new object always takes recipientName, not Twilio's friendly name.
						retVal = new Conversation
						{
							ConversationSid = twilioConversation.Sid,
							ConversationName = recipientName,
							RecipientSmsNumber = toPhoneNumber,
							LocationId = locationId,
							PracticeId = practiceId,
							PatientId = patientId
						};
					}
				}
			}
			catch (Exception e)
			{
				_logger.Log(e, "Failed to create SMS Conversation", LogSeverity.Warning, practiceId);

			}
			return retVal;
		}

		/// <summary>
		/// The author is the "+" prefix, the raw from number and the tag, joined with no separator.
		/// For example, "15551234567" gives "+15551234567[TelriLin]".
		/// </summary>
		public ConversationMessage SendSMSConversation(string toPhoneNumber, string fromPhoneNumber, string msg, string conversationSid, string accountSid, string authToken, string author = "[TelriLin]")
		{
			ConversationMessage retval = null;

			try
			{
				var twilioRestClient = new TwilioRestClient(accountSid, authToken);
				// The conversation is fetched first. If the SID does not resolve, GetConversation
				// logs the error and this method returns null without sending.
				var conversationResource = GetConversation(conversationSid, twilioRestClient);
				if(conversationResource != null)
				{
					conversationSid = conversationResource.Sid;
					//create msg in the convo
					var body = msg;
					var messageResource = Twilio.Rest.Conversations.V1.Conversation.MessageResource.Create(
						pathConversationSid: conversationSid, 
						body: body, 
						client: twilioRestClient);

					// Twilio does not receive an author here, so the Author field is built locally
					// rather than read back from Twilio.
					if(messageResource != null)
					{
						retval = new ConversationMessage
						{
							MessageSid = messageResource.Sid,
							Author = "+" + fromPhoneNumber + author,
							DateTimeSent = messageResource.DateCreated,
							MessageBody = messageResource.Body,
							Status = Enumerations.CommunicationMessageStatus.Sent,
							MessageRead = true
						};
					}
					else
					{
						// The Failed record keeps the original text but has no message SID.
						retval = new ConversationMessage
						{
							Author = "+" + fromPhoneNumber + author,
							MessageBody = msg,
							Status = Enumerations.CommunicationMessageStatus.Failed,
							MessageRead = false
						};
					}
					

				}
			}
			catch (Exception e)
			{
				_logger.Log(e, "Error - Failed to send SMS for conversation id: " + conversationSid, LogSeverity.Warning);
			}
			return retval;
		}

		/// <summary>
		/// Returns messages newest first, each marked Sent and unread, with the author passed
		/// through FormatAuthor. On an error the messages already added are kept and the error is
		/// only printed.
		/// </summary>
		public List<ConversationMessage> GetConversationMessages(string conversationId, string accountSid, string authToken)
		{
			var retVal = new List<ConversationMessage>();
			try
			{
				var twilioRestClient = new TwilioRestClient(accountSid, authToken);
				if (twilioRestClient != null)
				{
					// Desc ordering is what puts the newest message at index 0.
					var userConversations = Twilio.Rest.Conversations.V1.Conversation.MessageResource.Read(conversationId, Twilio.Rest.Conversations.V1.Conversation.MessageResource.OrderTypeEnum.Desc, null, null, twilioRestClient);
					
					foreach (var message in userConversations)
					{
						var msg = new ConversationMessage
						{
							Author = FormatAuthor(message.Author),
							DateTimeSent = message.DateCreated,
							MessageBody = message.Body,
							Status = Enumerations.CommunicationMessageStatus.Sent,
							MessageRead = false,
							MessageSid = message.Sid
						};
						
						retVal.Add(msg);
					}

				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			return retVal;
		}

		/// <summary>
		/// Returns Twilio's delete result, or false if the call throws.
		/// </summary>
		public bool DeleteConversation(string conversationId, string accountSid, string authToken)
		{
			var retval = false;
			try
			{
				var twilioRestClient = new TwilioRestClient(accountSid, authToken);
				retval = ConversationResource.Delete(conversationId, null, twilioRestClient);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			

			return retval;
		}

		/// <summary>
		/// Removes only the first participant Twilio lists, then adds one built from the formatted
		/// to and from numbers.
		/// </summary>
		public bool UpdateConversationRecipientNumber(string toNumber, string fromNumber, string conversationSid, string accountSid, string authToken)
		{
			bool retVal = false;
			try
			{
				var twilioRestClient = new TwilioRestClient(accountSid, authToken);
				if(twilioRestClient != null)
				{
					var participants = ParticipantResource.Read(conversationSid, null, null, twilioRestClient).FirstOrDefault();
					if(participants != null)
					{
						ParticipantResource.Delete(conversationSid, participants.Sid, (Twilio.Rest.Conversations.V1.Conversation.ParticipantResource.WebhookEnabledTypeEnum)null, twilioRestClient);
					}

					// With an empty toNumber the old participant is still removed and none is
					// added.
					if (!string.IsNullOrEmpty(toNumber))
					{
						var toPhoneSms = FormatPhone(toNumber);
						var fromPhoneSms = FormatPhone(fromNumber);
						ParticipantResource.Create(conversationSid, null, toPhoneSms, fromPhoneSms, null, null, null, null, null, null, twilioRestClient);
					}

					// True whenever no exception occurred, even if nothing was deleted or added.
					retVal = true;

				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}

			return retVal;
		}

		/// <summary>
		/// Wraps PurgeAllTwilioConversations; errors are printed and give false.
		/// </summary>
		public bool PurgeTwilioConversations(string accountSid, string authToken)
		{
			bool retVal = false;
			try
			{
				retVal = PurgeAllTwilioConversations(accountSid, authToken);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}

			return retVal;
		}
		#endregion

		#region private methods

		#region twilio conversation private methods
		/// <summary>
		/// Sets the conversation's friendly name; true unless the Twilio call throws.
		/// </summary>
		public bool UpdateConversation(string cid, string friendlyName, string accountSid, string authToken)
		{
			bool retVal = false;

			try
			{
				
				var twilioRestClient = new TwilioRestClient(accountSid, authToken);

				ConversationResource.Update(pathSid: cid, friendlyName: friendlyName, client: twilioRestClient);
				retVal = true;
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}



			return retVal;
		}
		/// <summary>
		/// Removes every non-digit, requires at least 10 digits and prefixes "+": "(555) 123-4567"
		/// becomes "+5551234567". On failure it logs and returns whatever phoneStr holds at that
		/// point.
		/// </summary>
		private string FormatPhone(string phone)
		{
			var phoneStr = phone;
			try
			{
				// Null input throws here and is caught, so null is returned.
				phoneStr = Regex.Replace(phoneStr, @"[^\d]", "");
				// Take Issue if there aren't enough digits! (This is one of the only functional thigns of value that can be done with this info)
				if (phoneStr.Length < 10) // 10 is the minium # of digits without US Country Code.
				{
					throw new Exception(ERROR_INVALID_PHONE);
				}
				// The leading "+" was already removed with the other non-digits, so the prefix is
				// always added here.
				if (phoneStr.Substring(0, 1) != "+")
				{
					phoneStr = "+" + phoneStr;
				}
				
			}
			catch (Exception e)
			{
				// A number with fewer than 10 digits is returned as bare digits without "+".
				_logger.Log(e, "ERROR: Failed formatting SMS phone number.", LogSeverity.Warning);
			}
			return phoneStr;
		}

		/// <summary>
		/// "system" becomes "[TelriLin]"; any other author gets " [patient]" appended, so
		/// "+15551234567" gives "+15551234567 [patient]".
		/// </summary>
		private string FormatAuthor(string author)
		{
			return author == "system" ? "[TelriLin]" : author + " [patient]";
		}

		/// <summary>
		/// Deletes every conversation Twilio lists for the account. The result reflects only the
		/// last delete, and is false when there are none.
		/// </summary>
		private bool PurgeAllTwilioConversations(string accountSid, string authToken)
		{
			bool retVal = false;
			try
			{
				var twilioRestClient = new TwilioRestClient(accountSid, authToken);
				var conversationResource = ConversationResource.Read(client: twilioRestClient);

				if(conversationResource != null)
				{
					foreach (var convo in conversationResource)
					{
						retVal = ConversationResource.Delete(convo.Sid, (Twilio.Rest.Conversations.V1.ConversationResource.WebhookEnabledTypeEnum)null, twilioRestClient);
					}
				}
				


			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			
			return retVal;
		}
		#endregion

		#region general twilio conversation private methods
		/// <summary>
		/// Creates the conversation first and then adds the SMS participant. If adding the
		/// participant fails, the new conversation is left behind and null is returned, unless
		/// Twilio names an existing conversation that already holds the participant.
		/// </summary>
		private ConversationResource CreateConversation(string friendlyName, string toPhone, string fromPhone, string accountSid, string authToken)
		{
			// Only ApiException is caught here, so any other exception reaches the caller;
			// CreateSmsConversation catches it.
			ConversationResource retVal = null;


			try
			{
				var twilioRestClient = new TwilioRestClient(accountSid, authToken);
				retVal = ConversationResource.Create(friendlyName: friendlyName, client: twilioRestClient);
				var toPhoneSms = FormatPhone(toPhone);
				var fromPhoneSms = FormatPhone(fromPhone);
				var participant = ParticipantResource.Create(retVal.Sid, null, toPhoneSms, fromPhoneSms, null, null, null, null, null, null, twilioRestClient);
			}
			catch (ApiException apiEx)
			{
				// Clears the conversation created before the failure, so it is not returned.
				retVal = null;
				//make sure there was no exception because a conversation already exists.
				if (apiEx.Code == 50416 && !string.IsNullOrEmpty(apiEx.Message))
				{
					// Takes the last space-separated word of Twilio's message as a candidate
					// conversation SID.
					var arr = apiEx.Message.Split(' ');

					var id = arr.Last();

					// Only a 34-character word is fetched as an existing conversation. Otherwise
					// null is returned with nothing logged.
					if (id.Length == 34)
					{
						var twilioRestClient = new TwilioRestClient(accountSid, authToken);
						retVal = GetConversation(id, twilioRestClient);
					}
				}
				else
				{
					_logger.Log(apiEx, "Failed to create SMS Conversation", LogSeverity.Warning);
				}
			}

			return retVal;
        }

		/// <summary>
		/// Fetches by SID using the caller's client; any error is logged and gives null.
		/// </summary>
		private ConversationResource GetConversation(string conversationId, TwilioRestClient twilioRestClient)
		{
			ConversationResource retVal = null;

			try
			{
				retVal = ConversationResource.Fetch(new FetchConversationOptions(conversationId), twilioRestClient);
			}
			catch (Exception e)
			{
				_logger.Log(e, "Failed to create SMS Conversation", LogSeverity.Warning);
			}

			return retVal;
		}
		#endregion

		/// <summary>
		/// Sent, Delivered and Received all become Sent. Any status not handled, such as
		/// Undelivered, becomes Unknown, which SendSMS logs as a possible problem.
		/// </summary>
		private Enumerations.CommunicationMessageStatus DecodeTwilioMessageStatus(MessageResource.StatusEnum twilioMsgStatus)
		{
			if (twilioMsgStatus == MessageResource.StatusEnum.Queued)
			{
				return Enumerations.CommunicationMessageStatus.Queued;
			}
			else if (twilioMsgStatus == MessageResource.StatusEnum.Sending)
			{
				return Enumerations.CommunicationMessageStatus.Sending;
			}
			else if (twilioMsgStatus == MessageResource.StatusEnum.Sent
			         || twilioMsgStatus == MessageResource.StatusEnum.Delivered
			         || twilioMsgStatus == MessageResource.StatusEnum.Received)
			{
				return Enumerations.CommunicationMessageStatus.Sent;
			}
			else if (twilioMsgStatus == MessageResource.StatusEnum.Failed)
			{
				return Enumerations.CommunicationMessageStatus.Failed;
			}
			else
			{
				return Enumerations.CommunicationMessageStatus.Unknown;
			}
		}
		#endregion
		#endregion
		#region Sub Classes

		/// <summary>
		/// Plain data holder, not a System.Exception. It carries Twilio's error details inside
		/// SendSMSResult and is never thrown.
		/// </summary>
		public class TwilioRestException
		{
			/// <summary>
			/// Twilio's error code.
			/// </summary>
			public string Code { get; set; } = string.Empty;
			/// <summary>
			/// Twilio's error description.
			/// </summary>
			public string Message { get; set; } = string.Empty;
			/// <summary>
			/// Twilio's status code.
			/// </summary>
			public string Status { get; set; } = string.Empty;
			/// <summary>
			/// Creates a new out of the box object.
			/// </summary>
			public TwilioRestException()
			{
			}
			/// <summary>
			/// Creates a new exception to handle twilio specific errors received during sending communications.
			/// </summary>
			/// <param name="code">Twilio's error code.</param>
			/// <param name="message">Twilio's error description.</param>
			/// <param name="status">Twilio's status code.</param>
			public TwilioRestException(string code, string message, string status)
			{
				Code = code;
				Message = message;
				Status = status;
			}
		}
		/// <summary>
		/// Starts with status Unknown, an empty BatchId and no OperationException; SendSMS
		/// overwrites the status on every path.
		/// </summary>
		public class SendSMSResult
		{
			/// <summary>
			/// Twilio's specific restful api errors that are emmited if any occur.
			/// </summary>
			public TwilioRestException OperationException { get; set; }
			/// <summary>
			/// Twilio's unique ID for the batch of SMS coms sent, or the individual.
			/// </summary>
			public string BatchId { get; set; } = string.Empty;
			/// <summary>
			/// Current status of the communciation being sent.
			/// </summary>
			public Enumerations.CommunicationMessageStatus MessageStatus { get; set; } = Enumerations.CommunicationMessageStatus.Unknown;
		}
		#endregion

	}
}
