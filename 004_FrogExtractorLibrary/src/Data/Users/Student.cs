/*
 * Extends User with a student's school record: year and registration details, national
 * identifiers, admission and leaving dates, status enums, needs and eligibility flags, language,
 * ethnicity, religion and care details, and a primary email. Every member is a plain field behind
 * a get/set property, so no value is checked or derived here; each setter just stores what it is
 * given.
 */
using System;
using System.Collections.Generic;
using FrogExtractorLibrary.Data.Users.Relationships;

namespace FrogExtractorLibrary.Data.Users
{
    public class Student : User
    {
        private String classRegistrationId = String.Empty;
        /// <summary>
        /// CurrentYear, CurrentYearNumber and CurrentYearId are stored apart, and nothing keeps
        /// them in step; setting one leaves the others as they were.
        /// </summary>
        private String currentYear = String.Empty;
        /// <summary>
        /// Starts at 0 until a year number is set.
        /// </summary>
        private int currentYearNumber;
        private String currentYearId = String.Empty;
        /// <summary>
        /// UPN, ULN and the admission number are kept as text, so any leading zeros or letters are
        /// kept exactly as given.
        /// </summary>
        private String upn = String.Empty;
        private String uln = String.Empty;
        private String admissionNumber = String.Empty;
        /// <summary>
        /// DateOfAdmission and DateOfYearStart are not nullable, so each reads DateTime.MinValue
        /// until set; only DateOfLeaving can be null, meaning no leaving date is recorded.
        /// </summary>
        private DateTime dateOfAdmission;
        private DateTime dateOfYearStart;
        private DateTime? dateOfLeaving;

        /// <summary>
        /// Both enums start at Unknown.
        /// </summary>
        private RegStatus registrationStatus = RegStatus.Unknown;
        private ModeOfTravel modeOfTravel = ModeOfTravel.Unknown;

        /// <summary>
        /// All these yes/no flags start false, so an unfilled record reads as not SEN, not FSM and
        /// so on.
        /// </summary>
        private bool sen = false;
        private bool pupil_premium = false;
        private bool is_core_pupil = false;
        private bool free_school_meals = false;
        private bool service_children = false;
        private bool is_traveller = false;
        private bool english_additional_language = false;

        /// <summary>
        /// status and boarderStatus have no initialiser, so each starts at its enum's zero value,
        /// unlike the enums set to Unknown.
        /// </summary>
        private StudentStatus status;

        private bool giftedAndTalented = false;

        /// <summary>
        /// Home language and first language are separate strings; either can be set without the
        /// other.
        /// </summary>
        private String homeLanguage = String.Empty;
        private String firstLanguage = String.Empty;
        private BoarderStatus boarderStatus;
        private AsylumStatus asylumStatus = AsylumStatus.Unknown;

        /// <summary>
        /// Ethnicity and its code are stored separately and are not cross-checked.
        /// </summary>
        private String ethnicity = String.Empty;
        private String ethnicity_code = String.Empty;

        /// <summary>
        /// The in-care and young-carer flags also start false.
        /// </summary>
        private bool inCare = false;
        private bool isYoungCarer = false;

        private String religion = String.Empty;
        private String nationality = String.Empty;
        /// <summary>
        /// Starts as an empty list. The getter returns this same list, so callers can add
        /// disabilities in place, and the setter replaces it.
        /// </summary>
        private List<String> disabilities = new List<string>();
        /// <summary>
        /// Meals and dietary requirements are free text and start empty.
        /// </summary>
        private String meals = String.Empty;
        private String dietaryRequirements = String.Empty;

        private String email_primary = String.Empty;

        /// <summary>
        /// The constructor only runs User's constructor; all student fields take the defaults given
        /// above.
        /// </summary>
        public Student() : base()
        {
        }

        public String ClassRegistrationId
        {
            get { return classRegistrationId; }
            set { classRegistrationId = value; }
        }

        public String CurrentYear
        {
            get { return currentYear; }
            set { currentYear = value; }
        }

        public int CurrentYearNumber
        {
            get { return currentYearNumber; }
            set { currentYearNumber = value; }
        }

        public String CurrentYearId
        {
            get { return currentYearId; }
            set { currentYearId = value; }
        }

        public String UPN
        {
            get { return upn; }
            set { upn = value; }
        }

        public String ULN
        {
            get { return uln; }
            set { uln = value; }
        }
        
        public String AdmissionNumber
        {
            get { return admissionNumber; }
            set { admissionNumber = value; }
        }

        public DateTime DateOfAdmission
        {
            get { return dateOfAdmission; }
            set { dateOfAdmission = value; }
        }

        public DateTime DateOfYearStart
        {
            get { return dateOfYearStart; }
            set { dateOfYearStart = value; }
        }

        /// <summary>
        /// Set this to null to clear a leaving date.
        /// </summary>
        public DateTime? DateOfLeaving
        {
            get { return dateOfLeaving; }
            set { dateOfLeaving = value; }
        }

        public RegStatus RegistrationStatus
        {
            get { return registrationStatus; }
            set { registrationStatus = value; }
        }

        public ModeOfTravel ModeOfTravel
        {
            get { return modeOfTravel; }
            set { modeOfTravel = value; }
        }     

        public bool SEN
        {
            get { return sen; }
            set { sen = value; }
        }

        public bool PupilPremium
        {
            get { return pupil_premium; }
            set { pupil_premium = value; }
        }

        public bool IsCorePupil
        {
            get { return is_core_pupil; }
            set { is_core_pupil = value; }
        }

        /// <summary>
        /// FSM reads and writes the free_school_meals field, and EAL below reads and writes the
        /// english_additional_language field.
        /// </summary>
        public bool FSM
        {
            get { return free_school_meals; }
            set { free_school_meals = value; }
        }

        public bool ServiceChildren
        {
            get { return service_children; }
            set { service_children = value; }
        }

        public bool IsTraveller
        {
            get { return is_traveller; }
            set { is_traveller = value; }
        }

        public bool EAL
        {
            get { return english_additional_language; }
            set { english_additional_language = value; }
        }

        public StudentStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public bool GiftedAndTalented
        {
            get { return giftedAndTalented; }
            set { giftedAndTalented = value; }
        }

        public String HomeLanguage
        {
            get { return homeLanguage; }
            set { homeLanguage = value; }
        }

        public String FirstLanguage
        {
            get { return firstLanguage; }
            set { firstLanguage = value; }
        }

        public BoarderStatus BoarderStatus
        {
            get { return boarderStatus; }
            set { boarderStatus = value; }
        }

        public AsylumStatus AsylumStatus
        {
            get { return asylumStatus; }
            set { asylumStatus = value; }
        }

        public String Ethnicity
        {
            get { return ethnicity; }
            set { ethnicity = value; }
        }

        public String EthnicityCode
        {
            get { return ethnicity_code; }
            set { ethnicity_code = value; }
        }

        public String Religion
        {
            get { return religion; }
            set { religion = value; }
        }

        public String Nationality
        {
            get { return nationality; }
            set { nationality = value; }
        }

        public List<String> Disabilities
        {
            get { return disabilities; }
            set { disabilities = value; }
        }

        public bool InCare
        {
            get { return inCare; }
            set { inCare = value; }
        }

        public bool IsYoungCarer
        {
            get { return isYoungCarer; }
            set { isYoungCarer = value; }
        }

        public String Meals
        {
            get { return meals; }
            set { meals = value; }
        }

        public String DietaryRequirements
        {
            get { return dietaryRequirements; }
            set { dietaryRequirements = value; }
        }

        /// <summary>
        /// Reads and writes email_primary, which stays empty until set.
        /// </summary>
        public String EmailPrimary
        {
            get { return email_primary; }
            set { email_primary = value; }
        }
    }
}
