using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using GodsEye.Classes.Enumerations;
using Newtonsoft.Json;

namespace GodsEye.Models.TelriLin
{
    /// <summary> FilterOptions</summary>
    public class BlastModeFilter
    {
        /// <summary> Filter Id</summary>
        [Key]
        [JsonProperty("blastModeFilterId")]
        public Guid? BlastModeFilterId { get; set; }

        /// <summary> Practice Id</summary>
        [JsonProperty("practiceId")]
        [Required]
        public Guid PracticeId { get; set; }

        /// <summary> Location id</summary>
        [JsonProperty("locationId")]
        [Required]
        public Guid LocationId { get; set; }

        /// <summary> Name of filter</summary>
        [JsonProperty("name")]
        [Required]
        public string? Name { get; set; }

        /// <summary> Is active filter?</summary>
        [JsonProperty("IsActive")]
        public bool IsActive { get; set; }

        /// <summary> Location</summary>
        [JsonProperty("location")]
        public string? Location { get; set; }

        /// <summary> Patient source</summary>
        [JsonProperty("patientSource")]
        public string? PatientSource { get; set; }

        /// <summary> Range for age</summary>
        [JsonProperty("ageRangeStart")]
        public int? AgeRangeStart { get; set; }

        /// <summary> Range for age</summary>
        [JsonProperty("ageRangeEnd")]
        public int? AgeRangeEnd { get; set; }

        /// <summary> Does patient has children</summary>
        [JsonProperty("haveChildren")]
        public bool? HaveChildren { get; set; }

        /// <summary> Range for age of childs</summary>
        [JsonProperty("childAgeRangeStart")]
        public int? ChildAgeRangeStart { get; set; }

        /// <summary> Range for age of childs</summary>
        [JsonProperty("childAgeRangeEnd")]
        public int? ChildAgeRangeEnd { get; set; }

        /// <summary> How many months patient has not been billed </summary>
        [JsonProperty("nobillingForXMonths")]
        public int? NoBillingForXMonths { get; set; }

        /// <summary> How many months patient has billed </summary>
        [JsonProperty("anyBillingForXMonths")]
        public int? AnyBillingForXMonths { get; set; }

        /// <summary> Remaining insurance</summary>
        [JsonProperty("insuranceRemaining")]
        public double? InsuranceRemaining { get; set; }
        /// <summary>Billing over amount</summary>
        [JsonProperty("billingOverX")]
        public double? BillingOverX { get; set; }
        /// <summary>Start date for billing over amount</summary>
        [JsonProperty("billingOverXStartDate")]
        public DateTime? BillingOverXStartDate { get; set; }
        /// <summary>End date for billing over amount</summary>
        [JsonProperty("billingOverXEndDate")]
        public DateTime? BillingOverXEndDate { get; set; }
        /// <summary>Billing under amount</summary>
        [JsonProperty("billingUnderX")]
        public double? BillingUnderX { get; set; }
        /// <summary>Start date for billing under amount</summary>
        [JsonProperty("billingUnderXStartDate")]
        public DateTime? BillingUnderXStartDate { get; set; }
        /// <summary>End date for billing under amount</summary>
        [JsonProperty("billingUnderXEndDate")]
        public DateTime? BillingUnderXEndDate { get; set; }
        /// <summary> Is patient currently employed </summary>
        [JsonProperty("employment")]
        public bool? Employment { get; set; }

        /// <summary> Does patient has spouse</summary>
        [JsonProperty("haveSpouse")]
        public bool? HaveSpouse { get; set; }

        #region for filters
        /// <summary>
        /// AsapList filter start units
        /// </summary>
        [JsonProperty("minUnitsAsapList")]
        public int? MinUnitsAsapList { get; set; }
        /// <summary>
        /// AsapList filter end units
        /// </summary>
        [JsonProperty("maxUnitsAsapList")]
        public int? MaxUnitsAsapList { get; set; }
        /// <summary>
        /// AsapList filter Days Into Future
        /// </summary>
        [JsonProperty("daysIntoFutureAsapList")]
        public int? DaysIntoFutureAsapList { get; set; }
        /// <summary>
        /// WaitingList filter start units
        /// </summary>
        [JsonProperty("minUnitsWaitingList")]
        public int? MinUnitsWaitingList { get; set; }
        /// <summary>
        /// WaitingList filter end units
        /// </summary>
        [JsonProperty("maxUnitsWaitingList")]
        public int? MaxUnitsWaitingList { get; set; }
        /// <summary>
        /// Unscheduled Appointment List filter start units
        /// </summary>
        [JsonProperty("minUnitsUnscheduledAppointmentList")]
        public int? MinUnitsUnscheduledAppointmentList { get; set; }
        /// <summary>
        /// Unscheduled Appointment List filter end units
        /// </summary>
        [JsonProperty("maxUnitsUnscheduledAppointmentList")]
        public int? MaxUnitsUnscheduledAppointmentList { get; set; }
        /// <summary>
        /// Unscheduled Appointment List filter include providers
        /// </summary>
        [JsonProperty("unscheduledAppointmentsIncludingProviders")]
        public bool? UnscheduledAppointmentsIncludingProviders { get; set; }
        /// <summary>
        /// filter with some providers for unscheduled appoinments
        /// </summary>
        [JsonProperty("unscheduledAppointmentsWithTheFollowingProviders")]
        public string? UnscheduledAppointmentsWithTheFollowingProviders { get; set; }

        /// <summary>
        /// filter for outstanding patient balance amount
        /// </summary>
        [JsonProperty("outstandingPatientBalanceAmount")]
        public double? OutstandingPatientBalanceAmount { get; set; }

        /// <summary>
        /// filter for days when balance missed
        /// </summary>
        [JsonProperty("outstandingPatientBalanceDays")]
        public int? OutstandingPatientBalanceDays { get; set; }

        /// <summary>
        /// filter for outstanding insurance balance amount
        /// </summary>
        [JsonProperty("outstandingInsuranceBalanceAmount")]
        public double? OutstandingInsuranceBalanceAmount { get; set; }

        /// <summary>
        /// filter for days when balance missed
        /// </summary>
        [JsonProperty("outstandingInsuranceBalanceDays")]
        public int? OutstandingInsuranceBalanceDays { get; set; }

        /// <summary>
        /// Do not have future hygiene appointments
        /// </summary>
        [JsonProperty("noFutureHygieneAppointment")]
        public bool? NoFutureHygieneAppointment { get; set; }

        /// <summary>
        /// Don not have insurance
        /// </summary>
        [JsonProperty("patientWithoutInsurance")]
        public bool? PatientWithoutInsurance { get; set; }

        /// <summary>
        /// ADA codes to filter
        /// </summary>
        [Column(TypeName = "jsonb")]
        [JsonProperty("procedureCodesBilled")]
        public string? ProcedureCodesBilled { get; set; }

        /// <summary>
        /// ADA codes to filter
        /// </summary>
        [JsonProperty("procedureCodesBilledStartDate")]
        public DateTime? ProcedureCodesBilledStartDate { get; set; }

        /// <summary>
        /// ADA codes to filter
        /// </summary>
        [JsonProperty("procedureCodesBilledEndDate")]
        public DateTime? ProcedureCodesBilledEndDate { get; set; }

        /// <summary>
        /// ADA codes to filter
        /// </summary>
        [Column(TypeName = "jsonb")]
        [JsonProperty("procedureCodesNotBilled")]
        public string? ProcedureCodesNotBilled { get; set; }

        /// <summary>
        /// ADA codes to filter
        /// </summary>
        [JsonProperty("procedureCodesNotBilledStartDate")]
        public DateTime? ProcedureCodesNotBilledStartDate { get; set; }

        /// <summary>
        /// ADA codes to filter
        /// </summary>
        [JsonProperty("procedureCodesNotBilledEndDate")]
        public DateTime? ProcedureCodesNotBilledEndDate { get; set; }

        /// <summary>
        /// Outstanding treatment filter
        /// </summary>
        [JsonProperty("outstandingTreatment")]
        public OutstandingTreatmentFilter? OutstandingTreatment { get; set; }

        /// <summary>
        /// does filter include unscheduled appoinment OutstandingTreatment?
        /// </summary>
        [JsonProperty("outstandingTreatmentIncludesUnscheduledAppointmentProviders")]
        public bool? OutstandingTreatmentIncludesUnscheduledAppointmentProviders { get; set; }

        /// <summary>
        /// OutstandingTreatmentProvidersIncludeUnscheduledAppoinment
        /// </summary>
        [JsonProperty("outstandingTreatmentWithTheseUnscheduledAppointmentProviders")]
        public string? OutstandingTreatmentWithTheseUnscheduledAppointmentProviders { get; set; }

        /// <summary>
        /// does filter include treatment plan providers OutstandingTreatment?
        /// </summary>
        [JsonProperty("outstandingTreatmentIncludesTreatmentPlanProviders")]
        public bool? OutstandingTreatmentIncludesTreatmentPlanProviders { get; set; }

        /// <summary>
        /// OutstandingTreatmentProvidersIncludeTreatmentPlan
        /// </summary>
        [JsonProperty("outstandingTreatmentWithTheseTreatmentPlanProviders")]
        public string? OutstandingTreatmentWithTheseTreatmentPlanProviders { get; set; }

        /// <summary>
        /// Comparison insuranceRemaining
        /// </summary>
        [JsonProperty("insuranceRemainingComparison")]
        public NumericComparisonType? InsuranceRemainingComparison { get; set; }

        /// <summary>
        /// Comparison location
        /// </summary>
        [JsonProperty("locationComparison")]
        public StringComparisonType? LocationComparison { get; set; }

        /// <summary>
        /// Gender
        /// </summary>
        [JsonProperty("gender")]
        public Gender? Gender { get; set; }

        /// <summary>
        /// Show patient with patient birthday today?
        /// </summary>
        [JsonProperty("patientBirthday")]
        public bool? PatientBirthday { get; set; }

        /// <summary>
        /// Is the patient active?
        /// </summary>
        [JsonProperty("isPatientActive")]
        public bool? IsPatientActive { get; set; }

        /// <summary>
        /// Is the patient deleted?
        /// </summary>
        [JsonProperty("isPatientDeleted")]
        public bool? IsPatientDeleted { get; set; }
        /// <summary>
        /// StartDateTime appointment
        /// </summary>
        [JsonProperty("appointmentStartDate")]
        public DateTime? AppointmentStartDate { get; set; }

        /// <summary>
        /// EndDateTime appointment
        /// </summary>
        [JsonProperty("appointmentEndDate")]
        public DateTime? AppointmentEndDate { get; set; }

        /// <summary>
        /// user defined field for table in json
        /// </summary>
        [Column(TypeName = "jsonb")]
        [JsonProperty("userDefinedFields")]
        public string? UserDefinedFields { get; set; }
        /// <summary>
        /// does filter include ASAP list providers?
        /// </summary>
        [JsonProperty("asapListIncludingProviders")]
        public bool? AsapListIncludingProviders { get; set; }

        /// <summary>
        /// ASAP list filter with some providers
        /// </summary>
        [JsonProperty("asapListWithTheFollowingProviders")]
        public string? AsapListWithTheFollowingProviders { get; set; }

        /// <summary>
        /// TreatmentPlanFilter with some providers
        /// </summary>
        [JsonProperty("withTheseTreatmentProviders")]
        public string? WithTheseTreatmentProviders { get; set; }

        /// <summary>
        /// BillingProviderFilter with some providers
        /// </summary>
        [JsonProperty("withTheseBillingProviders")]
        public string? WithTheseBillingProviders { get; set; }

        /// <summary>
        /// RecallStart filter
        /// </summary>
        [JsonProperty("recallStartDate")]
        public DateTime? RecallStartDate { get; set; }
        /// <summary>
        /// RecallEnd filter
        /// </summary>
        [JsonProperty("recallEndDate")]
        public DateTime? RecallEndDate { get; set; }
        /// <summary>
        /// WithTheseRecallTypes
        /// </summary>
        [JsonProperty("withTheseRecallTypes")]
        public string? WithTheseRecallTypes { get; set; }
        /// <summary>
        /// show recalls whith booked appointments
        /// </summary>
        [JsonProperty("recallIsBooked")]
        public bool? RecallIsBooked { get; set; }
        /// <summary>
        /// for RecallsFuture not overdue
        /// </summary>
        [JsonProperty("recallFutureMonthsStart")]
        public int? RecallFutureMonthsStart { get; set; }
        /// <summary>
        /// for RecallsFuture not overdue
        /// </summary>
        [JsonProperty("recallFutureMonthsEnd")]
        public int? RecallFutureMonthsEnd { get; set; }
        /// <summary>
        /// for Recalls overdue
        /// </summary>
        [JsonProperty("recallOverdueMonthsStart")]
        public int? RecallOverdueMonthsStart { get; set; }
        /// <summary>
        /// for Recalls overdue
        /// </summary>
        [JsonProperty("recallOverdueMonthsEnd")]
        public int? RecallOverdueMonthsEnd { get; set; }

        /// <summary>
        /// WithThesePatientIcons
        /// </summary>
        [JsonProperty("withThesePatientIcons")]
        public string? WithThesePatientIcons { get; set; }
        /// <summary>
        /// WithoutThesePatientIcons
        /// </summary>
        [JsonProperty("withoutThesePatientIcons")]
        public string? WithoutThesePatientIcons { get; set; }

        /// <summary>
        /// BirthdayTypeFilter
        /// </summary>
        [JsonProperty("birthdayType")]
        public BirthdayType? BirthdayType { get; set; }

        /// <summary>
        /// BirthdayStartDateFilter
        /// </summary>
        [JsonProperty("birthdayStartDate")]
        public DateTime? BirthdayStartDate { get; set; }
        /// <summary>
        /// BirthdayEndDateFilter
        /// </summary>
        [JsonProperty("birthdayEndDate")]
        public DateTime? BirthdayEndDate { get; set; }
        #endregion
    }
}
