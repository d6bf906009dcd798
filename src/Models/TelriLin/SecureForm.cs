/*
 * Describes one patient form tied to a practice and location: its identity, its questions kept as
 * a JSON string, completion and provider review state, header styling, and a set of optional
 * replacement texts. Newtonsoft attributes fix the camelCase JSON names. The Required attributes
 * feed DataAnnotations validation, and the jsonb column type feeds the database mapping. The class
 * holds data only, and no member reads or changes another.
 */
using System.ComponentModel.DataAnnotations;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
    public class SecureForm
    {
        [JsonProperty("secureFormId")]
        public Guid? SecureFormId { get; set; }

        /// <summary>
        /// PracticeId and LocationId are non-nullable Guids. When the JSON omits either one, it
        /// becomes Guid.Empty, and the Required check accepts that because Required only fails on
        /// null.
        /// </summary>
        [JsonProperty("practiceId")]
        [Required]
        public Guid PracticeId { get; set; }

        [JsonProperty("locationId")]
        [Required]
        public Guid LocationId { get; set; }

        /// <summary>
        /// Required on a string fails validation for null, empty and whitespace-only values. The
        /// nullable type does not change this.
        /// </summary>
        [JsonProperty("patientId")]
        [Required]
        public string? PatientId { get; set; }

        [JsonProperty("patientUDID")]
        public string? PatientUDID { get; set; }

        [JsonProperty("patientName")]
        public string? PatientName { get; set; }

        /// <summary>
        /// FormType is a non-nullable enum, so when the JSON omits formType the property keeps the
        /// enum's default zero value.
        /// </summary>
        [JsonProperty("formType")]
        public SecureFormType FormType { get; set; }

        /// <summary>
        /// DateCreated is not nullable, so an unset value is DateTimeOffset.MinValue rather than
        /// null. DateCompleted, by contrast, can be null.
        /// </summary>
        [JsonProperty("dateCreated")]
        public DateTimeOffset DateCreated { get; set; }

        [JsonProperty("dateCompleted")]
        public DateTimeOffset? DateCompleted { get; set; }

        /// <summary>
        /// The attribute still binds to IsCompleted despite the blank line after it. IsCompleted
        /// and DateCompleted are separate fields, and nothing in this class keeps them in step.
        /// </summary>
        [JsonProperty("isCompleted")]

        public bool IsCompleted { get; set; }
        [JsonProperty("secureFormTemplateId")]
        public Guid SecureFormTemplateId { get; set; }

        [JsonProperty("secureFormName")]
        public string? SecureFormName { get; set; }

        /// <summary>
        /// Questions holds JSON text mapped to a PostgreSQL jsonb column. Because the property is a
        /// string, serializing a SecureForm writes it as an escaped JSON string, not as a nested
        /// object.
        /// </summary>
        [JsonProperty("questions")]
        [System.ComponentModel.DataAnnotations.Schema.Column(TypeName="jsonb")]
        public string? Questions { get; set; }

        [JsonProperty("isTestForm")]
        public bool IsTestForm { get; set; }

        [JsonProperty("sendNotificationOnFormCompletion")]
        public bool SendNotificationOnFormCompletion { get; set; }

        [JsonProperty("allowsProviderReview")]
        public bool AllowsProviderReview { get; set; }

        [JsonProperty("sendNotificationOnProviderReview")]
        public bool SendNotificationOnProviderReview { get; set; }

        /// <summary>
        /// Colors are carried as nullable long integers, and null means no value was supplied.
        /// </summary>
        [JsonProperty("headerBackgroundColor")]
        public long? HeaderBackgroundColor { get; set; }

        [JsonProperty("headerImageUrl")]
        public string? HeaderImageUrl { get; set; }

        [JsonProperty("headerImageHeight")]
        public double? HeaderImageHeight { get; set; }

        [JsonProperty("headerImageWidth")]
        public double? HeaderImageWidth { get; set; }

        [JsonProperty("headerImageFit")]
        public BoxFit? HeaderImageFit { get; set; }

        [JsonProperty("headerImagePosition")]
        public HorizontalPosition? HeaderImagePosition { get; set; }

        [JsonProperty("formNameTextColor")]
        public long? FormNameTextColor { get; set; }

        [JsonProperty("formNamePosition")]
        public FormNamePosition? FormNamePosition { get; set; }

        /// <summary>
        /// Padding values are kept as free-form strings, and this class does not parse or check
        /// them.
        /// </summary>
        [JsonProperty("formNamePadding")]
        public string? FormNamePadding { get; set; }

        [JsonProperty("headerLogoUrl")]
        public string? HeaderLogoUrl { get; set; }

        [JsonProperty("headerLogoHeight")]
        public double? HeaderLogoHeight { get; set; }

        [JsonProperty("headerLogoWidth")]
        public double? HeaderLogoWidth { get; set; }

        [JsonProperty("headerLogoPosition")]
        public HorizontalPosition? HeaderLogoPosition { get; set; }

        [JsonProperty("headerLogoPadding")]
        public string? HeaderLogoPadding { get; set; }

        [JsonProperty("headerLogoSpacing")]
        public double? HeaderLogoSpacing { get; set; }

        [JsonProperty("headerLogoBackgroundColor")]
        public long? HeaderLogoBackgroundColor { get; set; }

        [JsonProperty("headerLogoFit")]
        public BoxFit? HeaderLogoFit { get; set; }

        /// <summary>
        /// Each ReplacementText property is an optional string that stays null when the JSON omits
        /// it. The class supplies no fallback text of its own.
        /// </summary>
        [JsonProperty("requiredReplacementText")]
        public string? RequiredReplacementText { get; set; }

        [JsonProperty("formTextDirection")]
        public TextDirection? FormTextDirection { get; set; }

        [JsonProperty("providerNotes")]
        public string? ProviderNotes { get; set; }

        [JsonProperty("providerSignature")]
        public string? ProviderSignature { get; set; }

        [JsonProperty("reviewUser")]
        public string? ReviewUser { get; set; }

        /// <summary>
        /// ReviewDateTime is a DateTime, unlike the DateTimeOffset creation and completion dates,
        /// so it carries no UTC offset.
        /// </summary>
        [JsonProperty("reviewDateTime")]
        public DateTime? ReviewDateTime { get; set; }

        [JsonProperty("formLanguage")]
        public FormLanguage? FormLanguage { get; set; }

        [JsonProperty("submitReplacementText")]
        public string? SubmitReplacementText { get; set; }

        [JsonProperty("dropdownReplacementText")]
        public string? DropdownReplacementText { get; set; }

        [JsonProperty("typeNumberReplacementText")]
        public string? TypeNumberReplacementText { get; set; }

        [JsonProperty("typeAnswerReplacementText")]
        public string? TypeAnswerReplacementText { get; set; }

        [JsonProperty("invalidPhoneReplacementText")]
        public string? InvalidPhoneReplacementText { get; set; }

        [JsonProperty("invalidEmailReplacementText")]
        public string? InvalidEmailReplacementText { get; set; }
        
        [JsonProperty("okReplacementText")]
        public string? OkReplacementText { get; set; }

        [JsonProperty("cancelReplacementText")]
        public string? CancelReplacementText { get; set; }

        [JsonProperty("closeReplacementText")]
        public string? CloseReplacementText { get; set; }

        [JsonProperty("retryReplacementText")]
        public string? RetryReplacementText { get; set; }

        [JsonProperty("attemptReplacementText")]
        public string? AttemptReplacementText { get; set; }

        [JsonProperty("selectDateReplacementText")]
        public string? SelectDateReplacementText { get; set; }

        [JsonProperty("successfulSubmitReplacementText")]
        public string? SuccessfulSubmitReplacementText { get; set; }

        [JsonProperty("submitFailedTitleReplacementText")]
        public string? SubmitFailedTitleReplacementText { get; set; }

        [JsonProperty("submitFailedBodyReplacementText")]
        public string? SubmitFailedBodyReplacementText { get; set; }

        [JsonProperty("submitMaxAttemptsReachedReplacementText")]
        public string? SubmitMaxAttemptsReachedReplacementText { get; set; }

        [JsonProperty("formAlreadyCompletedReplacementText")]
        public string? FormAlreadyCompletedReplacementText { get; set; }

        [JsonProperty("formDoesntExistReplacementText")]
        public string? FormDoesntExistReplacementText { get; set; }

        [JsonProperty("malformedFormReplacementText")]
        public string? MalformedFormReplacementText { get; set; }

        [JsonProperty("pleaseContactOfficeReplacementText")]
        public string? PleaseContactOfficeReplacementText { get; set; }

        [JsonProperty("initialHereReplacementText")]
        public string? InitialHereReplacementText { get; set; }

        /// <summary>
        /// IsArchived, IsExpired and DateDeleted are independent fields, and the model never
        /// derives one from another.
        /// </summary>
        [JsonProperty("isArchived")]
        public bool IsArchived { get; set; }

        [JsonProperty("isExpired")]
        public bool IsExpired { get; set; }

        /// <summary>
        /// Nullable, unlike CommunicationEntityType on TelrilinTemplate, so a form can exist without
        /// an entity type.
        /// </summary>
        [JsonProperty("entityType")]
        public CommunicationEntityType? EntityType { get; set; }

        [JsonProperty("comparePreviousAnswers")]
        public bool ComparePreviousAnswers { get; set; }

        [JsonProperty("dateDeleted")]
        public DateTime? DateDeleted { get; set; }

        [JsonProperty("formDeletedReplacementText")]
        public string? FormDeletedReplacementText { get; set; }

        [JsonProperty("formExpiredReplacementText")]
        public string? FormExpiredReplacementText { get; set; }

        [JsonProperty("formDeletedOnSubmitReplacementText")]
        public string? FormDeletedOnSubmitReplacementText { get; set; }

        [JsonProperty("formExpiredOnSubmitReplacementText")]
        public string? FormExpiredOnSubmitReplacementText { get; set; }
    }
}
