/*
 * Sends email and checks addresses through the Mailgun HTTP API using RestSharp, catching and
 * logging errors through the injected ErrorLogger rather than throwing them to the caller.
 * InitializeMailgunClient must run first: it creates the v3 client, sets Domain and draws the
 * MailgunBatchId that CreateMailgunEmailRequest stamps onto each request as both a tag and a
 * variable. CreateMailgunEmailRequest turns an EmailDetails into an EmailRequest. SendEmail then
 * executes that request and reduces the outcome to a SendEmailResult, building readable error text
 * from the status code and any razor code in the body when the send fails. ValidateEmail needs
 * InitializeMailgunValidationClient and a Domain, and asks the v4 validation endpoint whether a
 * single address is deliverable.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;
using System.Net;
using System.Text.RegularExpressions;
using GodsEye.Classes.Enumerations;
using GodsEye.Classes.ValidationClasses;

namespace GodsEye.Classes.Communication
{
    public class EmailService
    {
        #region Constants

        // Error Messaging
        private const string ERROR_UNINITIALIZED_HTTP_CLIENT = "Mailgun HTTP client is not yet initialized.  An initialized HTTP client is required to send via the Mailgun service.";
        private const string ERROR_UNINITIALIZED_HTTP_CONTENT = "EmailRequest is not yet initialized.  You must provide an initialized EmailRequest instance to send email via the Mailgun service.";
        private const string ERROR_NO_DOMIAN_PROVIDED = "No Mailgun domain has been provided.  You must supply a valid Mailgun domain (specific per client) in order to send Emails via Mailgun.";
        private const string ERROR_NO_HTTP_RESPONSE = "Mailgun failed during a HTTP POST (send) operation.  No HTTP Response was provided when generating the error message. This should never happen.";
        private const string ERROR_RAZOR_DISABLED_DOMAIN = "Your domain has been disabled in order to protect your email reputation." +
                                                           "Mailgun has detected content that is labeled as spam or a large amount of incorrect " +
                                                           "email addresses and/or spam complaints." +
                                                           "These issues will cause poor deliverability of your emails and need to be resolved before we can enable your account.";
        private const string ERROR_RAZOR_SUSPICIOUS_ACTIVITY = "Suspicious activity has been detected on your account. Business verification is required.";
        private const string ERROR_EMAIL_VALIDATION_SERVICE_FAILED = "EmailService - ERROR - The email validation service failed to validate 1 or more email addresses.";
        private const string ERROR_EMAIL_VALIDATION_MISSING_EMAIL = "EmailService - ERROR - The email validation cannot validate an empty string as input for the email address.";
        /// <summary>
        /// GetFormattedHTTPError joins this constant with ERROR_HTTP_STATUS_CODE into one format
        /// string, so the placeholders are numbered across both: {0} here is the response's
        /// ErrorMessage, and {1} and {2} in the next constant are the numeric status code and its
        /// enum name.
        /// </summary>
        private const string ERROR_SERVER_RESPONSE_STATUS = "Mailgun Server Response Status: {0}";
        private const string ERROR_HTTP_STATUS_CODE = "HTTP Status Code: {1} ({2})";

        // Mailgun
        private const string MAILGUN_DOMAIN = "domain";
        private const string MAILGUN_ADDRESS = "address";
        private const string MAILGUN_FROM = "from";
        private const string MAILGUN_TO = "to";
        /// <summary>
        /// Mailgun reads the "h:" prefix as a custom MIME header and the "o:" prefix on the option
        /// names below as a sending option, so these keys must keep their prefixes.
        /// </summary>
        private const string MAILGUN_REPLY_TO = "h:reply-to";
        private const string MAILGUN_SUBJECT = "subject";
        private const string MAILGUN_TEXT = "text";
        private const string MAILGUN_HTML = "html";
        private const string MAILGUN_TRACK_CLICKS = "o:tracking-clicks";
        private const string MAILGUN_TAG = "o:tag";
        /// <summary>
        /// Prefixed to each MAILGUN_VAR_* name to form a Mailgun custom variable parameter, e.g.
        /// "v:" + "servicebatchid" gives "v:servicebatchid".
        /// </summary>
        public const string MAILGUN_VAR = "v:";

        // Mailgun - Message Variables

        public const string MAILGUN_VAR_BATCHID = "servicebatchid";
        public const string MAILGUN_VAR_REMINDERBATCHID = "reminderbatchid";
        public const string MAILGUN_VAR_SENTREMINDERID = "sentreminderid";
        public const string MAILGUN_VAR_ENTITY_IDS = "entityids";
        public const string MAILGUN_VAR_ENTITY_TYPE = "entitytype";
        public const string MAILGUN_VAR_CONFIRMED_STATUS_ID = "confirmedstatusid";
        public const string MAILGUN_VAR_SENDING_PRACTICE_ID = "sendingpracticeid";
        public const string MAILGUN_VAR_SENDING_LOCATION_ID = "sendinglocationid";
        public const string MAILGUN_VAR_SENDING_LOCATION_NAME = "sendinglocationname";
        /// <summary>
        /// Used without the "v:" prefix as the file parameter name for inline attachments, both
        /// images and the ICS file.
        /// </summary>
        public const string MAILGUN_VAR_INLINE = "inline";

        // API endpoints
        private const string API_RESOURCE_MESSAGES = "/messages";
        /// <summary>
        /// Relative to the v4 base address set in InitializeMailgunValidationClient, not the v3
        /// send client.
        /// </summary>
        private const string API_RESOURCE_SINGLE_VALIDATION = "/address/validate";

        // Email Validation 
        private const string TEXT_DELIVERABLE = "deliverable";

        #endregion Constants

        #region Private Operational Variables

        /// <summary>
        /// Receives the exceptions caught by the methods that call Mailgun; none of them rethrow,
        /// so callers see only default, false or null results and must look in the log for causes.
        /// </summary>
        private readonly ErrorLogger _logger;

        #endregion Operational  Variables

        #region Public Properties

        /// <summary>
        /// Set by InitializeMailgunClient. CreateMailgunEmailRequest, SendEmail, ValidateEmail and
        /// ExecuteEmailValidationRequest each refuse to run while it is null or empty, and it also
        /// becomes the first segment of the send resource path.
        /// </summary>
        public string Domain { get; set; } = string.Empty;

        /// <summary>
        /// Null until the matching Initialize method runs; the send and status-test paths use
        /// MailgunClient, while only ExecuteEmailValidationRequest uses MailgunValidationClient, so
        /// each must be set for its own calls.
        /// </summary>
        public RestClient? MailgunClient { get; set; }
        public RestClient? MailgunValidationClient { get; set; }

        // Assigned upon creation of a single Mailgun SendMessage call.  Maxs out at 1000 "recipients", this Guid method allows the SendMessage to support multiple sending
        // operations with a separate "BatchId" for each one.
        public Guid MailgunBatchId { get; set; }
        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// The logger is stored as given and used by every catch block in the class.
        /// </summary>
        public EmailService(ErrorLogger logger)
        {
            _logger = logger;
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Builds the v3 client with HTTP basic authentication, using the user name "api" and the
        /// key as password, then draws a new MailgunBatchId and stores the domain. Calling it again
        /// replaces the client and the batch id, so requests built afterwards get a new id while
        /// EmailRequest objects built earlier keep the old one in their BatchId.
        /// </summary>
        public void InitializeMailgunClient(string apiKey, string domain)
        {
            RestClientOptions options = new RestClientOptions();
            options.Authenticator = new HttpBasicAuthenticator("api", apiKey);
            options.BaseUrl = new Uri("https://api.mailgun.net/v3");

            MailgunClient = new RestClient(options);

            MailgunBatchId = Guid.NewGuid();
            Domain = domain;
        }

        /// <summary>
        /// Validation lives under the v4 base address, so it needs a client of its own with the
        /// same basic-auth scheme; Domain is not set here even though the validation methods
        /// require it.
        /// </summary>
        public void InitializeMailgunValidationClient(string apiKey)
        {
            RestClientOptions options = new RestClientOptions();
            options.Authenticator = new HttpBasicAuthenticator("api", apiKey);
            options.BaseUrl = new Uri("https://api.mailgun.net/v4");

            MailgunValidationClient = new RestClient(options);
        }

        /// <summary>
        /// Reports only whether the send client exists; it does not check Domain or the validation
        /// client, which SendEmail and ValidateEmail test separately.
        /// </summary>
        public bool IsInitialized() => MailgunClient != null;

        /// <summary>
        /// Runs a request built by CreateMailgunEmailRequest and maps the outcome: Sent with the
        /// request's BatchId on 200 OK, otherwise Failed. Every error is caught and logged as a
        /// warning, so the caller reads MessageStatus rather than catching exceptions.
        /// </summary>
        public SendEmailResult SendEmail(EmailRequest email)
        {
            SendEmailResult sendEmailResult = new SendEmailResult();

            try
            {
                // If any of these checks throw, MessageStatus stays at its default Unknown, which
                // lets a caller tell a setup problem apart from a Mailgun rejection, which gives
                // Failed.
                if (MailgunClient == null)
                    throw new Exception(ERROR_UNINITIALIZED_HTTP_CLIENT);
                if (email == null || email.Request == null)
                    throw new Exception(ERROR_UNINITIALIZED_HTTP_CONTENT);
                if (string.IsNullOrEmpty(Domain))
                    throw new Exception(ERROR_NO_DOMIAN_PROVIDED);

                // With the default options set in InitializeMailgunClient, RestSharp reports HTTP
                // failures in the returned response instead of throwing, so the status check below
                // decides success.
                RestResponse response = MailgunClient.Execute(email.Request);

                // Only status 200 itself passes this test; every other code and a null response
                // take the else branch.
                if (response != null && response.StatusCode == HttpStatusCode.OK)
                {
                    // Upon any "200" series Http response we consider the email to be Sent...though the processing that happens on the Mailgun side may still determine that
                    // the recipienti is, say, a generic/non-existant "Role" email address such as "Undisclosed_Recipients" etc.
                    sendEmailResult.MessageStatus = CommunicationMessageStatus.Sent;
                    // BatchId comes from the EmailRequest, not the service, so it reflects the
                    // MailgunBatchId that was current when the request was built.
                    sendEmailResult.BatchId = email.BatchId.ToString();
                }
                else
                {
                    // NON-"200" status Http responses and/or a Null response are considered Failures.
                    string detailedErrorMessage = GetFormattedHTTPError(response);

                    // The exception thrown below is caught by this method's own catch, so it
                    // serves only to log the detailed message; the caller still gets this Failed
                    // result, with OperationException set when a response exists.
                    sendEmailResult.MessageStatus = CommunicationMessageStatus.Failed;

                    // Populate the error object upon a non-null Http response from a failed HTTP Post operation (creating an email)
                    if (response != null)
                    {
                        // Upon a valid response, write out a formatted detailed error message.
                        sendEmailResult.OperationException = new MailgunHTTPException(response.StatusCode.ToString(), detailedErrorMessage);
                    }

                    // Throw the errorwith the verbose formatted message (works when there is a valid or null HTTP response body).
                    throw new Exception(detailedErrorMessage);
                }
            }
            catch (Exception ex)
            {
                // Logged as a warning, while validation failures are logged as critical.
                _logger.Log(ex, "ERROR: Failed sending Email message via Mailgun.", LogSeverity.Warning);
            }

            return sendEmailResult;
        }

        /// <summary>
        /// Creates a Mailgun RestRequest instance useful for sending an Email message to our Email web service.
        /// Returns the initialized RestRequest instance along with the the common Batch Id per Mailgun send request.
        /// </summary>
        public EmailRequest? CreateMailgunEmailRequest(EmailDetails emailDetails)
        {
            // Returns null when Domain is empty or any step throws; SendEmail rejects a null
            // EmailRequest, so a failed build ends in a logged failure there rather than a send.
            EmailRequest? newEmailRequest = null;
            RestRequest request = new RestRequest();

            // Both the "o:tag" and the "v:servicebatchid" parameters carry MailgunBatchId, so
            // every request built between two InitializeMailgunClient calls shares one tag and one
            // variable value.
            try
            {
                if (string.IsNullOrEmpty(Domain))
                    throw new Exception(ERROR_NO_DOMIAN_PROVIDED);

                // The domain is added both as a URL segment parameter and directly in Resource;
                // for a Domain of "abc" the request posts to "abc/messages" under the v3 base
                // address.
                request.AddParameter(MAILGUN_DOMAIN, Domain, ParameterType.UrlSegment);

                request.Resource = Domain + API_RESOURCE_MESSAGES;
                // As a POST, each plain AddParameter below is sent as a form field; optional
                // fields are added only when non-empty, so Mailgun never receives blank reply-to,
                // text or html values.
                request.Method = Method.Post;

                // FROM email address
                request.AddParameter(MAILGUN_FROM, emailDetails.EmailFrom);

                // TO email address.
                request.AddParameter(MAILGUN_TO, emailDetails.EmailTo);

                // Subject
                request.AddParameter(MAILGUN_SUBJECT, emailDetails.Subject);

                // Reply To Email Address
                if (!string.IsNullOrEmpty(emailDetails.ReplyTo))
                    request.AddParameter(MAILGUN_REPLY_TO, emailDetails.ReplyTo);

                // Body - Plain Text
                if (!string.IsNullOrEmpty(emailDetails.BodyPlainText))
                    request.AddParameter(MAILGUN_TEXT, emailDetails.BodyPlainText);

                // Body - HTML
                if (!string.IsNullOrEmpty(emailDetails.BodyHTML))
                    request.AddParameter(MAILGUN_HTML, emailDetails.BodyHTML);

                // Click tracking...disable...we are only using MailGun tags to downstream analytics for Message Opening for now.
                request.AddParameter(MAILGUN_TRACK_CLICKS, false);

                // Tag - this is the "batch" id of sent emails.
                request.AddParameter(MAILGUN_TAG, MailgunBatchId);

                // Variable - Our own batch Id.
                request.AddParameter(MAILGUN_VAR + MAILGUN_VAR_BATCHID, MailgunBatchId);

                // Adding the associated Reminder Batch Id to the Email for downstream processing in Mailgun callbacks.
                if (emailDetails.ReminderBatchId != null)
                    request.AddParameter(MAILGUN_VAR + MAILGUN_VAR_REMINDERBATCHID, emailDetails.ReminderBatchId.Value);

                // Adding the associated Reminder Send to the Email for downstream processing in Mailgun callbacks.
                if (emailDetails.SendReminderId != null)
                    request.AddParameter(MAILGUN_VAR + MAILGUN_VAR_SENTREMINDERID, emailDetails.SendReminderId.Value);

                // Add any entity Ids to the request ("x-mailgun-variables") for downstream processing on the callbacks
                // to update the client metrics
                if (emailDetails.EntityIds != null && emailDetails.EntityIds.Count > 0)
                {
                    // GetDelimitedEntityIds joins the ids and skips empty entries; the entity type
                    // is sent only alongside them, even when EntityType itself is empty.
                    request.AddParameter(MAILGUN_VAR + MAILGUN_VAR_ENTITY_IDS, emailDetails.GetDelimitedEntityIds());
                    request.AddParameter(MAILGUN_VAR + MAILGUN_VAR_ENTITY_TYPE, emailDetails.EntityType);
                }

                // Sent on every request with the fixed value "1", whatever the EmailDetails hold.
                request.AddParameter(MAILGUN_VAR + MAILGUN_VAR_CONFIRMED_STATUS_ID, "1");

                if (!string.IsNullOrEmpty(emailDetails.PracticeId))
                    request.AddParameter(MAILGUN_VAR + MAILGUN_VAR_SENDING_PRACTICE_ID, emailDetails.PracticeId);

                // If we have a valid LocationId and LocationName we know the emails are being initiated via teh 3-Month Flow.
                if (!string.IsNullOrEmpty(emailDetails.LocationId))
                    request.AddParameter(MAILGUN_VAR + MAILGUN_VAR_SENDING_LOCATION_ID, emailDetails.LocationId);
                // LocationName is checked on its own, so either location variable can be sent
                // without the other.
                if (!string.IsNullOrEmpty(emailDetails.LocationName))
                    request.AddParameter(MAILGUN_VAR + MAILGUN_VAR_SENDING_LOCATION_NAME, emailDetails.LocationName);

                // Append any extra parameters required for special cases (currently this is used for any HTML Images add to the Email when needing to be Inlined (due to Outlook issues)
                if (emailDetails.HtmlImages.Count > 0)
                {
                    // Each image goes as a Mailgun "inline" file under its ImageName, the name an
                    // HTML body refers to by content id; entries that are null or have no bytes
                    // are skipped.
                    foreach (InlineHtmlImage htmlImage in emailDetails.HtmlImages)
                    {
                        // Every image is attached with the image/gif content type, whatever its
                        // ImageType says.
                        if (htmlImage != null && htmlImage.ImageBytes != null)
                            request.AddFile(MAILGUN_VAR_INLINE, htmlImage.ImageBytes, htmlImage.ImageName, "image/gif");
                    }
                }

                // This AddFile overload takes a file path, so ICSFile holds the path of a file
                // rather than calendar text; the file is attached under the same "inline"
                // parameter as the images.
                if (!string.IsNullOrEmpty(emailDetails.ICSFile))
                    request.AddFile(MAILGUN_VAR_INLINE, emailDetails.ICSFile);

                // Set the Batch Id as a cross communication method ID.
                newEmailRequest = new EmailRequest(request, MailgunBatchId);
            }
            catch (Exception ex)
            {
                // Logged with the logger's default severity, and newEmailRequest stays null.
                _logger.Log(ex, "ERROR: Failed creating a Mailgun Email 'RestRequest' instance.");
            }
            return newEmailRequest;
        }

        /// <summary>
        /// Returns true only when Mailgun answers 200 with a result of "deliverable". An empty
        /// address or Domain, a missing validation client, or any error gives false after a
        /// critical log entry.
        /// </summary>
        public bool ValidateEmail(string emailAddress)
        {
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(Domain))
                    throw new Exception(ERROR_NO_DOMIAN_PROVIDED);
                if (string.IsNullOrEmpty(emailAddress))
                    throw new Exception(ERROR_EMAIL_VALIDATION_MISSING_EMAIL);

                // RestRequest defaults to GET, so the address goes into the query string of the v4
                // "/address/validate" call.
                RestRequest request = new RestRequest();
                request.Resource = API_RESOURCE_SINGLE_VALIDATION;
                request.AddParameter(MAILGUN_ADDRESS, emailAddress);

                result = ExecuteEmailValidationRequest(request);
            }
            catch (Exception ex)
            {
                _logger.Log(ex, ERROR_EMAIL_VALIDATION_SERVICE_FAILED, LogSeverity.Critical);
            }

            return result;
        }

        /// <summary>
        /// Checks reachability and credentials by listing a few domains rather than sending or
        /// validating anything, and returns true only on 200 OK.
        /// </summary>
        public bool TestMailgunStatus()
        {
            bool result = false;

            try
            {
                if (MailgunClient == null)
                    throw new Exception(ERROR_UNINITIALIZED_HTTP_CLIENT);

                RestResponse? response = null;

                RestRequest request = new RestRequest();
                // The relative "domains" resource resolves against the v3 base address; skip=0 and
                // limit=3 go into the query string of this GET, which keeps the response small.
                request.Resource = "domains";
                request.AddParameter("skip", 0);
                request.AddParameter("limit", 3);

                response = MailgunClient.Execute(request);

                // Simple test...if we get a valid response back from an API call, things are up and running.
                // Just listing the domains because an email API $.05c charge every time an email is sent on the "validate" call.
                if (response != null && response.StatusCode == HttpStatusCode.OK)
                    result = true;
            }
            catch (Exception ex)
            {
                _logger.Log(ex, "ERROR: Failed to test Mailgun API Status.");
            }

            return result;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Builds the text for the failure log and for OperationException. For a 401 response with
        /// a null ErrorMessage it gives "Mailgun Server Response Status: ", a blank line and "HTTP
        /// Status Code: 401 (Unauthorized)", followed by razor text when
        /// GetFormattedMailgunRazorMessage finds a known code.
        /// </summary>
        private string GetFormattedHTTPError(RestResponse response)
        {
            string result;

            if (response != null)
            {
                // Standard errors.
                result = string.Format(ERROR_SERVER_RESPONSE_STATUS + Environment.NewLine + Environment.NewLine +
                                        ERROR_HTTP_STATUS_CODE,
                                        response.ErrorMessage,
                                        Convert.ToInt32(response.StatusCode),
                                        response.StatusCode.ToString());

                string razorErrorMessaging = GetFormattedMailgunRazorMessage(response);

                // Append any Razor specific error messaging to the output message.
                if (!string.IsNullOrEmpty(razorErrorMessaging))
                    result += Environment.NewLine + Environment.NewLine + razorErrorMessaging;
            }
            else
            {
                // SendEmail reaches this branch when Execute returned null.
                result = ERROR_NO_HTTP_RESPONSE;
            }

            return result;
        }

        /// <summary>
        /// Credit:  https://www.mailgun.com/blog/email/dont-piss-off-your-customer-razor-error-codes/
        /// </summary>
        private string GetFormattedMailgunRazorMessage(RestResponse response)
        {
            // Returns an empty string unless the body holds a recognised razor code; only the
            // first regex match in the content is examined.
            string result = string.Empty;

            if (response != null && response.Content != null)
            {
                // Dig out the razor error code...nothing is required, just being nice ;)
                Match match = Regex.Match(response.Content, @"(rzr)\w+", RegexOptions.IgnoreCase);

                if (match.Success)
                {
                    // "rzr01" maps to the disabled-domain text and "rzr03" or "rzr04" to the
                    // suspicious-activity text; any other matched value, such as "rzr02", leaves
                    // the result empty.
                    switch (match.Value)
                    {
                        case "rzr01":
                            // Domain disabled
                            result = ERROR_RAZOR_DISABLED_DOMAIN;
                            break;
                        case "rzr03":
                        case "rzr04":
                            // Suspicious activity
                            result = ERROR_RAZOR_SUSPICIOUS_ACTIVITY;
                            break;
                        default:
                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Called by ValidateEmail; it repeats the Domain check and also requires the validation
        /// client.
        /// </summary>
        private bool ExecuteEmailValidationRequest(RestRequest request)
        {
            RestResponse? response;
            bool result = false;

            try
            {
                if (MailgunValidationClient == null)
                    throw new Exception(ERROR_UNINITIALIZED_HTTP_CLIENT);
                if (string.IsNullOrEmpty(Domain))
                    throw new Exception(ERROR_NO_DOMIAN_PROVIDED);

                response = MailgunValidationClient.Execute(request);

                if (response != null && !string.IsNullOrEmpty(response.Content))
                {
                    // The body is parsed even for non-200 answers. Newtonsoft matches JSON names
                    // such as "is_role_address" to these properties regardless of case, and
                    // invalid JSON throws into the catch below, which gives false.
                    ValidationResponse? validationResponse = JsonConvert.DeserializeObject<ValidationResponse>(response.Content);

                    // Result is lower-cased before comparison, so "Deliverable" and "deliverable"
                    // both give true, while any other value gives false.
                    if (response.StatusCode == HttpStatusCode.OK && validationResponse != null && !string.IsNullOrEmpty(validationResponse.Result))
                    {
                        // Evaluate the response from the Mailgun service for its "Result" result.  
                        // By default, if Mailgun says it is deliverable then we are happy with that.
                        // If we determined that it should be "undeliverable", then we would create additional text matching scenarios here.
                        result = validationResponse.Result.ToLower() == TEXT_DELIVERABLE;
                    }
                }
                else
                {
                    // A null response or empty body is reported on the console only, not through
                    // the logger, and the result stays false.
                    Console.WriteLine("ERROR - Mailgun did not return a response when validating an Email Address...");
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex, ERROR_EMAIL_VALIDATION_SERVICE_FAILED, LogSeverity.Critical);
            }

            return result;
        }

        #endregion Private Methods

        #region Classes / Enumerations

        /// <summary>
        /// Input to CreateMailgunEmailRequest; empty strings mean "not set", and the optional
        /// fields reach the request only when non-empty.
        /// </summary>
        public class EmailDetails
        {
            public string EmailFrom { get; set; } = string.Empty;
            public string EmailTo { get; set; } = string.Empty;
            public string ReplyTo { get; set; } = string.Empty;
            public string Subject { get; set; } = string.Empty;
            public string BodyRaw { get; set; } = string.Empty;
            public string BodyPlainText { get; set; } = string.Empty;
            public string BodyHTML { get; set; } = string.Empty;
            /// <summary>
            /// Nullable so that an absent id leaves the variable off the request instead of sending
            /// Guid.Empty.
            /// </summary>
            public Guid? ReminderBatchId { get; set; } = null;
            public Guid? SendReminderId { get; set; } = null;
            public List<string> EntityIds { get; set; } = new List<string>();
            public string EntityType { get; set; } = string.Empty;
            public string PracticeId { get; set; } = string.Empty;
            public string LocationId { get; set; } = string.Empty;
            public string LocationName { get; set; } = string.Empty;
            /// <summary>
            /// Public fields rather than properties: each image becomes an inline attachment, and
            /// ICSFile is read as a file path.
            /// </summary>
            public List<InlineHtmlImage> HtmlImages = new List<InlineHtmlImage>();
            public string ICSFile = string.Empty;

            /// <summary>
            /// Joins the non-empty ids with commas and no spaces. A comma is added only when both
            /// the result so far and the next id are non-empty, so ["a", "", "b"] gives "a,b", and
            /// a list of empty strings gives an empty string.
            /// </summary>
            public string GetDelimitedEntityIds()
            {
                string result = string.Empty;

                if (EntityIds != null)
                {
                    foreach (string entityId in EntityIds)
                    {
                        if (!string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(entityId))
                            result += ",";

                        if (!string.IsNullOrEmpty(entityId))
                            result += entityId;
                    }
                }

                return result;
            }

            /// <summary>
            /// Strips a display name before validating: for "Alias &lt;addr&gt;" only the text
            /// between the first '&lt;' and the first '&gt;', "addr", goes to
            /// RegExValidator.IsValidEmail. Without a '&lt;' the whole value is checked.
            /// </summary>
            public bool HasValidFromEmail()
            {
                string emailFromAddress = EmailFrom;

                // Ensure that the "From" email doesn't contain any alias names...if it does, clean it up.
                if (!string.IsNullOrEmpty(EmailFrom) && EmailFrom.Contains('<'))
                {
                    int startBracket = EmailFrom.IndexOf('<');
                    int endBracket = EmailFrom.IndexOf('>');

                    // When there is a '<' but no '>', the original value is kept and validated as
                    // it stands.
                    if (startBracket > -1 && endBracket > -1)
                    {
                        emailFromAddress = EmailFrom.Substring(startBracket + 1, endBracket - startBracket - 1);
                    }
                }

                return RegExValidator.IsValidEmail(emailFromAddress);
            }

            /// <summary>
            /// Unlike the From check, no display name is stripped, so "Alias &lt;addr&gt;" is
            /// validated whole.
            /// </summary>
            public bool HasValidToEmail()
            {
                return RegExValidator.IsValidEmail(this.EmailTo);
            }
        }

        /// <summary>
        /// Describes one image to inline: ImageBytes and ImageName feed the request's inline file,
        /// and FormatInlineImage builds a content-id reference from the name and type.
        /// </summary>
        public class InlineHtmlImage
        {
            public string RawHtmlImage = string.Empty;
            public byte[]? ImageBytes;
            public string ImageName = string.Empty;
            public ImageFileType ImageType;

            /// <summary>
            /// Returns "cid:" plus ImageName, the lowercase type text and a closing double quote,
            /// e.g. ImageName "logo" with PNG gives cid:logopng" ; any ImageType not listed returns
            /// an empty string.
            /// </summary>
            public string FormatInlineImage()
            {
                string result = string.Empty;

                switch (ImageType)
                {
                    case ImageFileType.JPG:
                        result = "cid:" + ImageName + "jpg\"";
                        break;

                    case ImageFileType.JPEG:
                        result = "cid:" + ImageName + "jpeg\"";
                        break;

                    case ImageFileType.PNG:
                        result = "cid:" + ImageName + "png\"";
                        break;

                    case ImageFileType.BMP:
                        result = "cid:" + ImageName + "bmp\"";
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Pairs a built request with the MailgunBatchId current at build time; SendEmail copies
        /// this BatchId into a successful SendEmailResult.
        /// </summary>
        public class EmailRequest
        {
            public Guid BatchId { get; set; }
            public RestRequest Request { get; set; }

            public EmailRequest(RestRequest request, Guid batchId)
            {
                Request = request;
                BatchId = batchId;
            }
        }

        /// <summary>
        /// A plain data holder, not an Exception subclass: Code is the status enum name, e.g.
        /// "BadRequest", and Message is the text from GetFormattedHTTPError.
        /// </summary>
        public class MailgunHTTPException
        {
            public string Code { get; set; } = string.Empty;
            public string Message { get; set; } = string.Empty;

            public MailgunHTTPException() { }

            public MailgunHTTPException(string code, string message)
            {
                Code = code;
                Message = message;
            }
        }

        /// <summary>
        /// Unknown until SendEmail gets past its checks; BatchId is filled only on success, and
        /// OperationException only on a failure that has a response.
        /// </summary>
        public class SendEmailResult
        {
            public CommunicationMessageStatus MessageStatus { get; set; } = CommunicationMessageStatus.Unknown;
            public string BatchId { get; set; } = string.Empty;
            public MailgunHTTPException? OperationException { get; set; }
        }

        public enum EmailValidationResult
        {
            unknown = -1,
            Invalid = 0,
            Valid = 1,
            LimitReached = 2
        }

        /// <summary>
        /// Mirrors the JSON body of the v4 validation answer; ExecuteEmailValidationRequest reads
        /// only Result.
        /// </summary>
        public class ValidationResponse
        {
            public string? Address { get; set; }
            public bool Is_disposable_address { get; set; }
            public bool Is_role_address { get; set; }
            public List<string>? Reason { get; set; }
            public string? Result { get; set; }
            public string? Risk { get; set; }
        }


        #endregion Classes / Enumerations
    }
}
