/*
 * Declares the enumerations used across the code, one per line in a single namespace. Members
 * without an initializer count up from zero, or from one past the previous explicit value.
 * Inserting or reordering a member therefore shifts the numbers after it, while appending keeps
 * existing numbers. Several enums reserve negative values for wildcard or unknown states. Several
 * others repeat the order of another enum, so their numbers line up under a cast.
 */
namespace GodsEye.Classes.Enumerations
{
        public enum AdminUserRole { Admin, Accountant, }
        public enum AppointmentBufferPosition { Before, After }
        public enum AppointmentType { Hygiene, Dental, Appointment, Recall }
        public enum BirthdayType { Range, ThisMonth, NextMonth }
        public enum BlastFilterType { Asap, WaitingList }
        /// <summary>
        /// The zero member is default(T) for any unset field, so an uninitialized value here reads
        /// as None. FormalTitle, Pronoun and ProcedureType likewise start with NotApplicable,
        /// NotSpecified and None.
        /// </summary>
        public enum BookingNotificationRule { None, PerConfirmation, EndOfDaySummary, }
        public enum BookingStatus { Success, OnPremFailure, TimeslotUnavailable, }
        public enum BoxFit { Fill, Contain, Cover, FitWidth, FitHeight, }
        public enum ButtonPosition { TopLeft, TopRight, MiddleLeft, MiddleRight, BottomLeft, BottomRight }
        public enum ButtonRotation { NoRotation, Clockwise90Degrees, Counterclockwise90Degrees }
        public enum ButtonTextStyle { Standard, Bold, italic }
        public enum ButtonType { Bubble, Rectangle }
        public enum CdanetType { Cdanet, Cdhanet, Dacnet }
        public enum ClinicResourceType { Chair, Room, Device }
        public enum ClinicRole { DentistOwner, DentistPartner, DentistAssociate, DentistLocum, HygienistOwner, HygienistPartner, HygienistEmployee, HygienistTemp, RdaEmployee, RdaTemp, RdarEmployee, ReceptionistEmployee, ReceptionistTemp, RecareCoordinatorEmployee, RecareCoordinatorTemp, TreatmentCoordinatorEmployee, TreatmentCoordinatorTemp, Accountant, Consultant, DenturistOwner, DenturistPartner, DenturistEmployee, DenturistTemp, }
        public enum ClinicSubscription { CommericalUse, School, Student, Charity, Nonprofit, FreeDemo, DemoTemplate }
        /// <summary>
        /// Any is -1, so Appointment is 0 through Blast at 4. default(CommunicationEntityType) is
        /// therefore Appointment, not Any.
        /// </summary>
        public enum CommunicationEntityType { Any = -1, Appointment, Recall, Survey, BulkStatements, Blast }
        /// <summary>
        /// Unknown at -1 puts Queued at 0, Sending at 1, Sent at 2 and Failed at 3.
        /// </summary>
        public enum CommunicationMessageStatus { Unknown = -1, Queued, Sending, Sent, Failed }
        public enum CommunicationMethod { Email, SMS }
        /// <summary>
        /// Its 46 tokens are numbered 0 to 45. ConfirmationLink is 34 here but 1 in
        /// CommunicationTokenTypeSpecialCase, and SecureForm is 35 here but 2 there, so only a
        /// match by name relates the two enums.
        /// </summary>
        public enum CommunicationTokenEnum { AppointmentDate, AppointmentStartTime, AppointmentEndTime, AppointmentDuration, AppoinmentTreatment, AppointmentFullInfo, AppointmentFullDate, AppointmentProviderTitle, AppointmentProviderFirstName, AppointmentProviderLastName, AppointmentProviderFullName, RecallType, RecallNote, RecallDate, RecipientNumber, RecipientTitle, RecipientFirstName, RecipientLastName, RecipientMiddleName, RecipientFullName, RecipientPreferredName, LocationName, LocationAddress, LocationPhone, LocationEmail, LocationFax, BillingProviderTitle, BillingProviderFirstName, BillingProviderLastName, BillingProviderFullName, TreatmentProviderTitle, TreatmentProviderFirstName, TreatmentProviderLastName, TreatmentProviderFullName, ConfirmationLink, SecureForm, RecallComment, BookingCode, CalendarEvent, AllAppointmentTime, AllAppointmentInfoWithTreatment, AllAppointmentInfoWithProvider, AllAppointmentInfoFullInfo, OnlineBookingLink, FirstAppointmentStartTime, AllAppointmentStartTime }
        public enum CommunicationTokenSearchOption { AllTokens, OnlyNonSpecialCaseTokens, OnlySpecialCaseTokens }
        public enum CommunicationTokenType { Appointment, Recall, Location, Recipient, Provider, Link, SecureForm, OnlineBooking }
        /// <summary>
        /// Location = 2 leaves 1 unused, so Location, Patient, Provider and Link take 2 to 5. These
        /// are the same numbers as Location, Recipient, Provider and Link in
        /// CommunicationTokenType, so casting Location (2) to that enum gives Location.
        /// </summary>
        public enum CommunicationTokenTypeAppointment { Appointment, Location = 2, Patient, Provider, Link }
        /// <summary>
        /// Starts at 2 with no member for 0 or 1, so default(CommunicationTokenTypeRecall) is 0, a
        /// value with no name whose ToString is "0".
        /// </summary>
        public enum CommunicationTokenTypeRecall { Location = 2, Patient, Provider, Link }
        public enum CommunicationTokenTypeSpecialCase { None, ConfirmationLink, SecureForm, SecureFormButton, OnlineBookingUrl, }
        public enum ConnectionStatus { Connected, Disconnected }
        public enum ConversationMessageStatus { Failed, Sent }
        public enum ConversionType { MaxiMessenger, TelriLin }
        public enum Country { Canada, USA, }
        public enum CoverageType { Basic, Major, Orthodontic, }
        /// <summary>
        /// UNKNOWN at -1 leaves INT 0, STRING 1, BOOLEAN 2 and DATE 3.
        /// </summary>
        public enum DataType { UNKNOWN = -1, INT, STRING, BOOLEAN, DATE }
        public enum DatabaseRegion { CAN_CENTRAL, USA_EAST, USA_WEST, EUR_NORTH, EUR_SOUTH, EUR_EAST, EUR_WEST }
        /// <summary>
        /// Same order as OnPremClientSoftware, so MSSQL, Postgres and Access are 0, 1 and 2 in both
        /// enums.
        /// </summary>
        public enum DatabaseType { MSSQL, Postgres, Access }
        /// <summary>
        /// Monday is 0 and Sunday is 6, unlike System.DayOfWeek, where Sunday is 0 and Monday is 1.
        /// Casting System.DayOfWeek.Monday (1) to this type gives Tuesday. A file that imports both
        /// namespaces must qualify the name.
        /// </summary>
        public enum DayOfWeek { Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Sunday }
        public enum DentalSpecialization { Dentistry, Hygiene, Denturist }
        public enum Dentition { permanent, primary, permanentAndPrimary, }
        public enum DiscoveryMethod { Website, Google, InternetAd, DentalConference, WordOfMouth, Other, NotSpecified }
        public enum EarliestTimeslotRule { NextBusinessDay, OneHour, ThreeHours }
        /// <summary>
        /// Standalone and TelriLin are 1 and 2 here and in SmsMethod, though the zero members
        /// differ.
        /// </summary>
        public enum EmailMethod { Smtp, Standalone, TelriLin, }
        public enum EmailPhoneRule { EmailOrPhone, EmailAndPhone, }
        public enum EmdeonProviderIdentificationType { Individual, NonPersonEntity }
        public enum EmdeonTaxIdType { SocialSecurity, FederalTax }
        public enum FeeGuideType { System, Custom }
        public enum FocEntityType { LegalEntity, Clinic, Contact, Provider, InsuranceCompany }
        /// <summary>
        /// Facebook follows Other, so its value is 12 while Other is 11.
        /// </summary>
        public enum FocType { Email, CellPhone, HomePhone, WorkPhone, BusinessPhone, Fax, EmergencyContact, Website, Instagram, Youtube, X, Other, Facebook }
        public enum FormLanguage { English, French, Spanish, Punjabi, Arabic, Hindi, Chinese }
        public enum FormNamePosition { TopLeft, TopCenter, TopRight, CenterLeft, Center, CenterRight, BottomLeft, BottomCenter, BottomRight }
        public enum FormalTitle { NotApplicable, Mr, Mrs, Ms, Miss, Dr, }
        public enum FuriousEnvironment { Development, Testing, Staging, Production }
        public enum FuriousParentService { Reminder, Evberex, EdiGateway, OnlineBooking }
        /// <summary>
        /// EdiGatewayNode1 is 12 while EdiGatewayNode2 and EdiGatewayNode3 are 17 and 18, so the
        /// gateway node members are not contiguous.
        /// </summary>
        public enum FuriousService { ReminderTalaria, ReminderCaduceus, ReminderLogios, ReminderPetasos, SecureForms, SecureFormsReader, Spiderman, ThirdPartyTwilio, ThirdPartyMailgun, EvberexBrisanix, EvberexFendaza, EdiLoadBalancer, EdiGatewayNode1, OnlineBookingFrontEnd, OnlineBookingBackEnd, EvberexPatientForms, EvberexGrayscale, EdiGatewayNode2, EdiGatewayNode3 }
        public enum FuriousServiceStatus { Available, AvailableButSlow, Unavailable }
        public enum Gender { Male, Female, Unknown, Other }
        /// <summary>
        /// Enum.ToString returns member names as written, so these give png, jpeg and webp in lower
        /// case.
        /// </summary>
        public enum GrayscaleImageExt { png, jpeg, webp }
        public enum GrayscaleUserRole { clinicAdmin, tenantAdmin, endUser, autologinUser }
        public enum HorizontalPosition { Left, Center, Right }
        public enum ImageFileType { JPG, JPEG, PNG, BMP }
        public enum Language { English, French }
        public enum LoginMethod { Phone, Email }
        public enum NumericComparisonType { HigherThan, LowerThan }
        public enum OnPremClientSoftware { MXD6_MSSQL, MXD6_POSTGRES, MXD6_ACCESS }
        public enum OutstandingTreatmentFilter { Both, Basic, Major, Neither }
        public enum PowerLevel { Employee, Admin, Owner }
        public enum ProcedureType { None, Diagnostic, Preventative, Restorative, Endodontics, Periodontics, ProsthodonticsRemovable, ProsthodonticsFixed, OralAndMaxillofacialSurgery, Orthodontics, AdjuntiveGeneralServices, Denturist }
        public enum Pronoun { NotSpecified, HeHimHis, SheHerHers, TheyThemTheir, }
        public enum ProviderBookingRule { BookWithAnyProvider, BookWithFirstAvailableProvider }
        /// <summary>
        /// Hygiene 0 and Dental 1 match the first two members of AppointmentType.
        /// </summary>
        public enum ProviderType { Hygiene, Dental }
        /// <summary>
        /// Thirteen members in alphabetical order take 0 to 12. UsaState below likewise holds 50
        /// members in alphabetical order, 0 to 49, and its names print in lower or camel case as
        /// written.
        /// </summary>
        public enum Province { Alberta, BritishColumbia, Manitoba, NewBrunswick, Newfoundland, NorthwestTerritories, NovaScotia, Nunavut, Ontario, PrinceEdwardIsland, Quebec, Saskatchewan, Yukon }
        public enum QueryFilterType { QueryFilter, AppointmentFilter, RecallFilter, BlastFilter }
        public enum QueryRequestDataField { Patient_ID, IsDeleted, Appt_ID, ApptStatus_ID, ApptType_ID, Recall_ID, IsBooked, RecallType_ID, ApptDateLessThan, ApptDateMoreThan, StartTimeLessThan, StartTimeMoreThan, EndTimeLessThan, EndTimeMoreThan, RecallDateLessThan, RecallDateMoreThan }
        /// <summary>
        /// GetFindFreeTimeData is 27 and BookAppointment = 29, so 28 has no member. The members
        /// after it run from GetChairUsage at 30 to GetPatientLanguage at 41.
        /// </summary>
        public enum QueryRequestQueryMethod { GetAppts, GetRecalls, UpdateAppt, UpdateRecall, GetLocationIds, UpdateAppointmentStatus, GetBlastRecipients, GetRecallTypes, GetProviders, GetATP, GetLocationData, GetReferrerData, UpdateRecallEmailSent, UpdateRecallSMSSent, UpdateRecallEmailAndSMSSent, GetAppointmentStatuses, GetPatientData, GetPatientFamily, GetPatientAppointmentInfo, GetPatientBalance, GetSMSContacts, GetAppointment, UpdateUnreadChatCount, OverviewRequest, OnPremUpdateRequest, OnPremVersionNumberRequest, UpdateCallHistory, GetFindFreeTimeData, BookAppointment = 29, GetChairUsage, GetAppointmentCategories, GetPatientInfoForResend, GetActivePatientIconIndexes, GetPatientUserDefinedFields, GetMaxiMessengerData, GetAppointmentAndPatient, GetRecallAndPatient, GetPatient, GetAsapAppointment, GetWaitListData, GetPatientLanguage, }
        public enum RamqProviderType { Dentist, OralMaxillofacialSurgeon }
        public enum Region { Canada, US, }
        /// <summary>
        /// Any -2 and Unknown -1 sit below the real statuses, which run from Queued 0 to Confirmed
        /// 5.
        /// </summary>
        public enum ReminderStatus { Any = -2, Unknown = -1, Queued, Sent, Received, Rejected, Failed, Confirmed }
        public enum RequestType { ConnectionRequest, QueryRequest, RequestReply }
        public enum SchedulerTimeUnits { TenMinutes, FifteenMinutes }
        /// <summary>
        /// Any at -1 leaves Webform at 0 and Survey at 1.
        /// </summary>
        public enum SecureFormType { Any = -1, Webform, Survey }
        /// <summary>
        /// Any -2 and NotApplicable -1 come first, then Email 0, SMS 1 and EmailAndSMS 2. Email and
        /// SMS share their numbers with CommunicationMethod.
        /// </summary>
        public enum SendMethod { Any = -2, NotApplicable = -1, Email, SMS, EmailAndSMS }
        public enum SignupRelayOperation { Create, VerifyCode, ResendCode, GetStatus }
        public enum SignupRequestSource { Public, Manual }
        public enum SignupRequestStatus { PendingVerification, Verified, PendingApproval, Approved, Rejected, Provisioned, Failed }
        public enum SmsMethod { Tollfree, Standalone, TelriLin }
        public enum SpidermanPipeline { UseCurrentEnvironment, Staging, Production }
        public enum StringComparisonType { Like, Equals }
        public enum TextDirection { Rtl, Ltr }
        /// <summary>
        /// Each ordinal times ten gives the minutes named, e.g. Thirty is 3 and 3 × 10 = 30.
        /// Timeslot15MinOptions works the same way with fifteen: FortyFive is 3 and 3 × 15 = 45.
        /// </summary>
        public enum Timeslot10MinOptions { Zero, Ten, Twenty, Thirty, Forty, Fifty }
        public enum Timeslot15MinOptions { Zero, Fifteen, Thirty, FortyFive }
        public enum ToothNumberSystem { universal, international }
        public enum UsaState { alabama, alaska, arizona, arkansas, california, colorado, connecticut, delaware, florida, georgia, hawaii, idaho, illinois, indiana, iowa, kansas, kentucky, louisiana, maine, maryland, massachusetts, michigan, minnesota, mississippi, missouri, montana, nebraska, nevada, newHampshire, newJersey, newMexio, newYork, northCarolina, northDakota, ohio, oklahoma, oregon, pennsylvania, rhodeIsland, southCarolina, southDakota, tennessee, texas, utah, vermont, virginia, washington, westVirginia, wisconsin, wyoming }
        public enum UserDefinedFieldComparison { Equals, NotEquals, Contains }
        public enum UserRole { Dev, Admin, Implementation, Support, ReadOnly }
}
