/*
 * Declares the record types that sqlite-net maps to tables in a local SQLite database. Each public
 * property with a getter and a setter becomes a column, the class name becomes the table name, and
 * the SQLite attributes set keys, indexes and declared text lengths. Every class has a
 * parameterless constructor, which sqlite-net needs when it builds objects from query rows, and
 * most classes add a constructor that fills only some columns. Tables relate to each other only
 * through shared values such as MemberNumber, DependantNo or WellnessAssessmentNo. No foreign keys
 * are declared, so the code that writes rows must keep those values consistent.
 */
using System;
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    /// <summary>
    /// Member details table whose rows are identified by the generated Id. MemberNumber has only a
    /// plain non-unique index, so the table itself does not stop two rows from sharing a member
    /// number.
    /// </summary>
    public class Member
    {
        /// <summary>
        /// sqlite-net creates an empty object through this constructor, then sets each column
        /// property from the row it reads.
        /// </summary>
        public Member()
        {
        }

        /// <summary>
        /// Fills twelve of the columns. Every other property keeps its default (null for strings, 0
        /// for numbers), and Id stays 0 until sqlite-net assigns it on insert.
        /// </summary>
        public Member
        (
            string memberNumber,
            String forename,
            String surname,
            String idNumber,
            int birthDate,
            int commencementDate,
            String productName,
            int waitingPeriod,
            String gender,
            String contactTelephone,
            String cellPhone,
            String email
        )
        {
            MemberNumber = memberNumber;
            Forename = forename;
            Surname = surname;
            IDNumber = idNumber;
            BirthDate = birthDate;
            CommencementDate = commencementDate;
            ProductName = productName;
            WaitingPeriod = waitingPeriod;
            Gender = gender;
            ContactTelephone = contactTelephone;
            CellPhone = cellPhone;
            Email = email;
        }

        /// <summary>
        /// Builds a new Member with the same field values, Id included. Strings are immutable, so
        /// setting a property on the copy never changes the original. sqlite-net updates by primary
        /// key, though, so calling Update with the copy writes to the original's row.
        /// </summary>
        public Member ShallowCopy()
        {
            return (Member)this.MemberwiseClone();
        }

        /// <summary>
        /// Because of AutoIncrement, sqlite-net leaves Id out of the INSERT and writes the
        /// generated value back into the object, so callers never set it for a new row.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Indexed so that queries filtering on MemberNumber can use the index instead of scanning
        /// every member row.
        /// </summary>
        [Indexed, MaxLength(12)]
        public string MemberNumber { get; set; }
        /// <summary>
        /// In sqlite-net, MaxLength changes only the declared type of string columns; a long
        /// property like this one is still declared as an integer column.
        /// </summary>
        [Indexed, MaxLength(12)]
        public long PayerNumber { get; set; }
        /// <summary>
        /// Declared one character long. SQLite does not enforce declared varchar lengths, so a
        /// longer value is stored in full unless the writer trims it; the same holds for every
        /// MaxLength on a string in this file.
        /// </summary>
        [MaxLength(1)]
        public String SelfPaying { get; set; }
        [MaxLength(32)]
        public String Forename { get; set; }
        [MaxLength(32)]
        public String MiddleName { get; set; }
        [MaxLength(32)]
        public String Surname { get; set; }
        [MaxLength(12)]
        public String IDNumber { get; set; }
        [MaxLength(8)]
        public int BirthDate { get; set; }
        [MaxLength(8)]
        public int CommencementDate { get; set; }
        [MaxLength(12)]
        public long ProductNumber { get; set; }
        [MaxLength(100)]
        public String ProductName { get; set; }
        [MaxLength(2)]
        public int WaitingPeriod { get; set; }
        [MaxLength(1)]
        public String Gender { get; set; }
        [MaxLength(15)]
        public String ContactTelephone { get; set; }
        [MaxLength(15)]
        public String CellPhone { get; set; }
        [MaxLength(15)]
        public String Email { get; set; }
        [MaxLength(30)]
        public String PostalAddressLine1 { get; set; }
        [MaxLength(30)]
        public String PostalAddressLine2 { get; set; }
        [MaxLength(30)]
        public String PostalAddressLine3 { get; set; }
        [MaxLength(4)]
        public String PostalAddressCode { get; set; }
        [MaxLength(30)]
        public String PhysicalAddressLine1 { get; set; }
        [MaxLength(30)]
        public String PhysicalAddressLine2 { get; set; }
        [MaxLength(30)]
        public String PhysicalAddressLine3 { get; set; }
        [MaxLength(4)]
        public String PhysicalAddressCode { get; set; }
        [MaxLength(30)]
        public String ContributionsBank { get; set; }
        [MaxLength(12)]
        public String ContributionsAccount { get; set; }
        [MaxLength(6)]
        public String ContributionsBranch { get; set; }
        [MaxLength(10)]
        public String ContributionsAccountType { get; set; }
        [MaxLength(1)]
        public String IsContributionsAccountInvalid { get; set; }
        [MaxLength(30)]
        public String ClaimsRefundBank { get; set; }
        [MaxLength(30)]
        public String PolicyHolderNo { get; set; }
        [MaxLength(12)]
        public String ClaimsRefundAccount { get; set; }
        [MaxLength(6)]
        public String ClaimsRefundBranch { get; set; }
        [MaxLength(10)]
        public String ClaimsRefundAccountType { get; set; }
        [MaxLength(1)]
        public String IsClaimsRefundAccountInvalid { get; set; }
        /// <summary>
        /// Premium and SavingsBalance are whole Int64 values; any scaling to a display amount
        /// happens outside this class.
        /// </summary>
        [MaxLength(12)]
        public Int64 Premium { get; set; }
        [MaxLength(2)]
        public int DependantNo { get; set; }
        [MaxLength(12)]
        public Int64 SavingsBalance { get; set; }
        [MaxLength(1)]
        public String IsLead { get; set; }
        [MaxLength(8)]
        public int TerminationDate { get; set; }
        [MaxLength(8)]
        public String  Status { get; set; }
        [MaxLength(8)]
        public String StatusDescription { get; set; }
        [MaxLength(20)]
        public String NewBusinessStepDescription { get; set; }
        [MaxLength(1)]
        public String IsNTU { get; set; }
        [MaxLength(1)]
        public String ContactTelephoneInvalid { get; set; }
        [MaxLength(1)]
        public String CellPhoneInvalid { get; set; }
        [MaxLength(1)]
        public String EmailInvalid { get; set; }
        [MaxLength(1)]
        public String PostalAddressInvalid { get; set; }
        [MaxLength(1)]
        public String PhysicalAddressInvalid { get; set; }
        [MaxLength(1)]
        public String ContributionsBankDetailsInvalid { get; set; }
        [MaxLength(1)]
        public String ClaimsRefundBankDetailsInvalid { get; set; }
        [MaxLength(500)]
        public String BenefitsBrochureURL { get; set; }
        /// <summary>
        /// These last five properties have no attributes, yet sqlite-net still creates a column for
        /// each one, declared as text with no length.
        /// </summary>
        public String ProductNameOnly { get; set; }
        public String ProductDescription { get; set; }
        public String Title { get; set; }
        public String PhysicalAddressLine4 { get; set; }
        public String PostalAddressLine4 { get; set; }

    }

    /// <summary>
    /// Requirement table keyed by a number the caller supplies. Because RequirementNumber has no
    /// AutoIncrement, a second Insert with the same number fails on the primary key, while
    /// sqlite-net's InsertOrReplace overwrites the existing row.
    /// </summary>
    public class OutstandingRequirement
    {
        public OutstandingRequirement()
        {
        }

        /// <summary>
        /// Sets every column of the table, so a row built here needs no further assignment before
        /// it is stored.
        /// </summary>
        public OutstandingRequirement
        (
            Int64 requirementNumber,
            string memberNumber,
            String description,
            String isCompleted
        )
        {
            RequirementNumber = requirementNumber;
            MemberNumber = memberNumber;
            Description = description;
            IsCompleted = isCompleted;
        }

        [PrimaryKey]
        public Int64 RequirementNumber { get; set; }
        /// <summary>
        /// Named, non-unique index on MemberNumber. One member can own many requirement rows, and
        /// fetching them by member uses the index.
        /// </summary>
        [Indexed(Name = "ixOutstandingRequirement")]
        [MaxLength(12)]
        public string MemberNumber { get; set; }
        [MaxLength(500)]
        public String Description { get; set; }
        [MaxLength(1)]
        public String IsCompleted { get; set; }
    }

    /// <summary>
    /// Note table with a generated Id. Name has no index or uniqueness rule, so several notes can
    /// share a name.
    /// </summary>
    public class QuickNote
    {
        public QuickNote()
        {
        }

        public QuickNote
        (
            String name,
            String noteContent,
            Boolean deleted
        )
        {
            Name = name;
            NoteContent = noteContent;
            Deleted = deleted;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(50)]
        public String Name { get; set; }
        [MaxLength(500)]
        public String NoteContent { get; set; }
        /// <summary>
        /// sqlite-net stores a bool as an integer 0 or 1, and MaxLength has no effect on it.
        /// Setting Deleted changes only this flag and leaves the row in the table.
        /// </summary>
        [MaxLength(1)]
        public Boolean Deleted { get; set; }
    }

    /// <summary>
    /// Product table with a generated Id. ProductNumber is a separate value that has no index or
    /// uniqueness rule.
    /// </summary>
    public class Product
    {
        public Product()
        {
        }

        /// <summary>
        /// Leaves DisplayOrder at 0, so every product built through this overload has the same
        /// order value until it is set.
        /// </summary>
        public Product
        (
            Int64 productNumber,
            String description,
            String brochureFileName,
            String brochureURL
        )
        {
            ProductNumber = productNumber;
            Description = description;
            BrochureFileName = brochureFileName;
            BrochureURL = brochureURL;
        }

        /// <summary>
        /// Same as the four-argument overload, but it also sets DisplayOrder.
        /// </summary>
        public Product
        (
            Int64 productNumber,
            String description,
            String brochureFileName,
            String brochureURL,
            int displayOrder
        )
        {
            ProductNumber = productNumber;
            Description = description;
            BrochureFileName = brochureFileName;
            BrochureURL = brochureURL;
            DisplayOrder = displayOrder;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public Int64 ProductNumber { get; set; }
        [MaxLength(50)]
        public String Description { get; set; }
        [MaxLength(100)]
        public String BrochureFileName { get; set; }
        [MaxLength(500)]
        public String BrochureURL { get; set; }
        [MaxLength(3)]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// Provider location table with a generated Id. ProviderNumber is indexed but not unique.
    /// </summary>
    public class ProviderGeoLocation
    {
        public ProviderGeoLocation()
        {
        }

        /// <summary>
        /// Fills five columns. ProviderNumber, BHFNumber, DisciplineCode, CellPhone, Email,
        /// Distance and the two trailing properties stay at their defaults.
        /// </summary>
        public ProviderGeoLocation
        (
            String Name,
            String Latitude,
            String Longitude,
            String PhysicalAddress,
            String ContactTelephone
        )
        {
            // The parameters have the same names as the properties, so the this. prefix is what
            // selects the property. Without it, each assignment would set a parameter to itself
            // and leave the object empty.
            this.Name = Name;
            this.Latitude = Latitude;
            this.Longitude = Longitude;
            this.PhysicalAddress = PhysicalAddress;
            this.ContactTelephone = ContactTelephone;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Indexed, MaxLength(12)]
        public Int64 ProviderNumber { get; set; }
        [MaxLength(20)]
        public String BHFNumber { get; set; }
        [MaxLength(120)]
        public String Name { get; set; }
        [MaxLength(5)]
        public String DisciplineCode { get; set; }
        [MaxLength(20)]
        public String ContactTelephone { get; set; }
        [MaxLength(20)]
        public String CellPhone { get; set; }
        [MaxLength(20)]
        public String Email { get; set; }
        [MaxLength(1000)]
        public String PhysicalAddress { get; set; }
        /// <summary>
        /// Distance, Latitude and Longitude are stored as text, so any code that calculates with
        /// them must parse them first and handle text that does not parse.
        /// </summary>
        [MaxLength(20)]
        public String Distance { get; set; }
        [MaxLength(50)]
        public String Latitude { get; set; }
        [MaxLength(50)]
        public String Longitude { get; set; }
        public String DisiplineDescription { get; set; }
        public String SearchType { get; set; }
    }

    /// <summary>
    /// Table of individual claim lines, with a generated Id.
    /// </summary>
    public class SavingRequest
    {
        public SavingRequest()
        {
        }

        public SavingRequest
        (
            Int64 claimNumber,
            Int64 claimLineNumber,
            String treatmentDate,
            Int64 totalFee,
            Int64 amountPaid,
            Int64 maximumRefund,
            String bhfNumber,
            Int64 providerNumber,
            String providerName,
            String code,
            String codeType,
            String codeDescription
        )
        {
            // MemberNumber is not among the parameters, so a row built here has a null
            // MemberNumber until the caller sets it.
            ClaimNumber = claimNumber;
            ClaimLineNumber = claimLineNumber;
            TreatmentDate = treatmentDate;
            TotalFee = totalFee;
            AmountPaid = amountPaid;
            MaximumRefund = maximumRefund;
            ProviderNumber = providerNumber;
            ProviderName = providerName;
            BHFNumber = bhfNumber;
            Code = code;
            CodeType = codeType;
            CodeDescription = codeDescription;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Named, non-unique index on ClaimNumber alone. Several rows, such as the lines of one
        /// claim, can share a claim number and be fetched together. Order matters only when more
        /// columns share the index name, and none do here.
        /// </summary>
        [Indexed(Name = "ixClaimNumber", Order = 1, Unique = false), MaxLength(7)]
        public Int64 ClaimNumber { get; set; }
        [MaxLength(7)]
        public Int64 ClaimLineNumber { get; set; }
        [MaxLength(12)]
        public string MemberNumber { get; set; }
        [MaxLength(14)]
        public String TreatmentDate { get; set; }
        [MaxLength(12)]
        public Int64 TotalFee { get; set; }
        [MaxLength(12)]
        public Int64 AmountPaid { get; set; }
        [MaxLength(12)]
        public Int64 MaximumRefund { get; set; }
        [MaxLength(7)]
        public String BHFNumber { get; set; }
        [MaxLength(7)]
        public Int64 ProviderNumber { get; set; }
        [MaxLength(50)]
        public String ProviderName { get; set; }
        [MaxLength(7)]
        public String Code { get; set; }
        [MaxLength(7)]
        public String CodeType { get; set; }
        [MaxLength(200)]
        public String CodeDescription { get; set; }
    }

    /// <summary>
    /// One row per member number, because the text MemberNumber is the primary key. With no
    /// AutoIncrement, the caller must set it before inserting, and a second Insert for the same
    /// member fails on the key unless InsertOrReplace is used.
    /// </summary>
    public class SavingsBalances
    {
        public SavingsBalances()
        {
        }

        /// <summary>
        /// A primary key declared on a string gives the table a unique index on that text, so
        /// lookups by member number go through the key.
        /// </summary>
        [PrimaryKey]
        [MaxLength(12)]
        public string MemberNumber { get; set; }
        [MaxLength(12)]
        public Int64 CurrentSavings { get; set; }
        [MaxLength(12)]
        public Int64 OverdraftSavings { get; set; }
        [MaxLength(12)]
        public Int64 ReservedSavings { get; set; }
        [MaxLength(12)]
        public Int64 AvailableSavings { get; set; }
    }

    /// <summary>
    /// Tariff table with a generated Id. The ToString override lets a Tariff appear as its
    /// description wherever it is turned into text.
    /// </summary>
    public class Tariff
    {
        public Tariff()
        {
        }

        public Tariff
        (
            String code,
            String description
        )
        {
            TariffCode = code;
            Description = description;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// The index is non-unique, so several rows may hold the same TariffCode, and a query by
        /// code can return more than one description.
        /// </summary>
        [Indexed(Name = "ixDiscipline", Unique = false)]
        [MaxLength(7)]
        public String TariffCode { get; set; }
        [MaxLength(200)]
        public String Description { get; set; }

        /// <summary>
        /// Returns Description unchanged, so a Tariff whose Description was never set formats as
        /// null.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }

    }

    /// <summary>
    /// Holds ten computed or returned values. It has no key or column attributes, so if stored
    /// through sqlite-net its rows could not be found or updated by key.
    /// </summary>
    public class TariffCalculatorResult
    {
        public TariffCalculatorResult()
        {
        }

        /// <summary>
        /// The parameters share the property names, so each this. prefix is what sends the value to
        /// the property rather than back to the parameter.
        /// </summary>
        public TariffCalculatorResult
        (
            String DisciplineDescription,
            String CodeDescription,
            Int64 TariffAmount,
            Int64 PricedAmount,
            Int64 CopaymentAmount,
            Int64 AvailableAmount,
            Int64 BenefitAmount,
            Int64 SavingsAmount,
            String Disclaimer,
            String Message
        )
        {
            this.DisciplineDescription = DisciplineDescription;
            this.CodeDescription = CodeDescription;
            this.TariffAmount = TariffAmount;
            this.PricedAmount = PricedAmount;
            this.CopaymentAmount = CopaymentAmount;
            this.AvailableAmount = AvailableAmount;
            this.BenefitAmount = BenefitAmount;
            this.SavingsAmount = SavingsAmount;
            this.Disclaimer = Disclaimer;
            this.Message = Message;
        }

        public String DisciplineDescription { get; set; }
        public String CodeDescription { get; set; }
        public Int64 TariffAmount { get; set; }
        public Int64 PricedAmount { get; set; }
        public Int64 CopaymentAmount { get; set; }
        public Int64 AvailableAmount { get; set; }
        public Int64 BenefitAmount { get; set; }
        public Int64 SavingsAmount { get; set; }
        public String Disclaimer { get; set; }
        public String Message { get; set; }
    }

    /// <summary>
    /// Usage counter table with a generated Id. The composite unique index below allows at most one
    /// row per FunctionName and MenuName pair.
    /// </summary>
    public class UsageTrack
    {
        public UsageTrack()
        {
        }

        /// <summary>
        /// Sets only the pair of names. IsNew stays null and TotalOpened stays 0 until the caller
        /// sets them.
        /// </summary>
        public UsageTrack
        (
            String functionName,
            String menuName

        )
        {
            FunctionName = functionName;
            MenuName = menuName;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Two properties share the index name ixUsageTrack with Unique = true, so sqlite-net
        /// builds one composite unique index ordered FunctionName, then MenuName. For example, rows
        /// ("A","X") and ("A","Y") can coexist, but inserting ("A","X") a second time fails on the
        /// constraint.
        /// </summary>
        [MaxLength(12)]
        [Indexed(Unique = true, Name = "ixUsageTrack", Order = 1)]
        public String FunctionName { get; set; }
        [MaxLength(12)]
        [Indexed(Unique = true, Name = "ixUsageTrack", Order = 2)]
        public String MenuName { get; set; }
        [MaxLength(5)]
        public String IsNew { get; set; }
        [MaxLength(12)]
        public Int64 TotalOpened { get; set; }
    }

    /// <summary>
    /// Assessment table with only the generated Id as key. MemberNumber and DependantNo are plain
    /// columns with no index, so lookups by them scan the table.
    /// </summary>
    public class Assessment
    {
        public Assessment()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public string MemberNumber { get; set; }
        [MaxLength(12)]
        public Int64 DependantNo { get; set; }
        [MaxLength(30)]
        public String AssessmentType { get; set; }
        [MaxLength(50)]
        public String AssessmentName { get; set; }
        [MaxLength(200)]
        public String AssessmentDescription { get; set; }
        [MaxLength(50)]
        public String AssessmentSectionName { get; set; }
        [MaxLength(200)]
        public String AssessmentSectionDescription { get; set; }
        [MaxLength(10)]
        public String SelfAssessment { get; set; }
        [MaxLength(50)]
        public Int64 OpenWellnessAssessmentNo { get; set; }
        [MaxLength(30)]
        public String DisciplineCode { get; set; }
        public String AssessmentComplete { get; set; }
    }

    /// <summary>
    /// Table of reviewed questions and answers. The row links to a wellness assessment only through
    /// WellnessAssessmentNo, RiskAssessmentNo and SectionNo, none of which are indexed.
    /// </summary>
    public class WellnessAssessmentReview
    {
        public WellnessAssessmentReview()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public string MemberNumber { get; set; }
        [MaxLength(12)]
        public Int64 DependantNo { get; set; }
        [MaxLength(12)]
        public Int64 WellnessAssessmentNo { get; set; }
        [MaxLength(12)]
        public Int64 RiskAssessmentNo { get; set; }
        [MaxLength(30)]
        public Int64 SectionNo { get; set; }
        [MaxLength(200)]
        public String QuestionText { get; set; }
        [MaxLength(50)]
        public String AnswerDescription { get; set; }
        [MaxLength(500)]
        public String Note { get; set; }
        [MaxLength(10)]
        public String IsAnswered { get; set; }
        [MaxLength(30)]
        public Int64 DisplayOrder { get; set; }
        [MaxLength(30)]
        public String RiskRating { get; set; }
        [MaxLength(10)]
        public String IsNormal { get; set; }
        [MaxLength(10)]
        public String IsInterventionRequired { get; set; }

    }

    /// <summary>
    /// Question table for a wellness assessment, with a generated Id. Here RiskAssessmentNo is
    /// text, while WellnessAssessmentReview stores a column of the same name as Int64.
    /// </summary>
    public class WellnessAssessmentQuestion
    {
        public WellnessAssessmentQuestion()
        {
        }

        /// <summary>
        /// The PageNo argument goes into SectionPage, not into a property named after it. Every
        /// other column except QuestionText keeps its default.
        /// </summary>
        public WellnessAssessmentQuestion
        (
            String QuestionText,
            Int64 PageNo
        )
        {
            this.QuestionText = QuestionText;
            this.SectionPage = PageNo;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public string MemberNumber { get; set; }
        [MaxLength(12)]
        public Int64 DependantNo { get; set; }
        [MaxLength(12)]
        public Int64 WellnessAssessmentNo { get; set; }
        [MaxLength(30)]
        public String RiskAssessmentNo { get; set; }
        [MaxLength(30)]
        public Int64 SectionPage { get; set; }
        [MaxLength(30)]
        public Int64 DisplayOrder { get; set; }
        [MaxLength(300)]
        public String QuestionText { get; set; }
        [MaxLength(50)]
        public String Domain { get; set; }
        [MaxLength(30)]
        public String DataType { get; set; }
        [MaxLength(50)]
        public String Units { get; set; }
        [MaxLength(50)]
        public String Answer { get; set; }
        [MaxLength(200)]
        public String Notes { get; set; }
        public String QuestionType { get; set; }
    }

    /// <summary>
    /// Completed-assessment header table with a generated Id. Only the parameterless constructor
    /// exists, so every column is set property by property.
    /// </summary>
    public class WellnessAssessment
    {
        public WellnessAssessment()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public string MemberNumber { get; set; }
        [MaxLength(12)]
        public Int64 DependantNo { get; set; }
        [MaxLength(12)]
        public Int64 WellnessAssessmentNo { get; set; }
        [MaxLength(30)]
        public String AssessmentType { get; set; }
        [MaxLength(30)]
        public String AssessmentName { get; set; }
        [MaxLength(200)]
        public String AssessmentDescription { get; set; }
        [MaxLength(12)]
        public Int64 ExternalProviderNumber { get; set; }
        [MaxLength(30)]
        public String ProviderName { get; set; }
        [MaxLength(30)]
        public Int64 AssessmentDate { get; set; }
        [MaxLength(30)]
        public String RiskRating { get; set; }
        [MaxLength(12)]
        public Int64 DocumentNumber { get; set; }
    }

    /// <summary>
    /// Keeps the section page count of an assessment per member and dependant. Nothing here makes
    /// that combination unique, so several rows for the same pair are possible.
    /// </summary>
    public class WellnessOpenAssessment
    {

        public WellnessOpenAssessment()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public string MemberNumber { get; set; }
        [MaxLength(12)]
        public Int64 DependantNo { get; set; }
        [MaxLength(12)]
        public Int64 WellnessAssessmentNo { get; set; }
        [MaxLength(12)]
        public Int64 TotalSectionPages { get; set; }
    }

    /// <summary>
    /// Payer table with a generated Id. PayerNumber is text with a non-unique index, so duplicate
    /// payer numbers are not rejected by the table.
    /// </summary>
    public class Payer
    {
        public Payer()
        {
        }

        /// <summary>
        /// Builds a new Payer with the same field values, Id included. An Update with the copy
        /// therefore writes to the same row as the original, while setting properties on the copy
        /// leaves the original unchanged.
        /// </summary>
        public Payer ShallowCopy()
        {
            return (Payer)this.MemberwiseClone();
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Indexed, MaxLength(12)]
        public string PayerNumber { get; set; }
        [MaxLength(120)]
        public String Name { get; set; }
        [MaxLength(30)]
        public String Telephone { get; set; }
        [MaxLength(20)]
        public String CellPhone { get; set; }
        [MaxLength(100)]
        public String Email { get; set; }
        [MaxLength(50)]
        public String PostalAddressLine1 { get; set; }
        [MaxLength(50)]
        public String PostalAddressLine2 { get; set; }
        [MaxLength(50)]
        public String PostalAddressLine3 { get; set; }
        [MaxLength(4)]
        public String PostalAddressCode { get; set; }
        [MaxLength(50)]
        public String PhysicalAddressLine1 { get; set; }
        [MaxLength(50)]
        public String PhysicalAddressLine2 { get; set; }
        [MaxLength(50)]
        public String PhysicalAddressLine3 { get; set; }
        [MaxLength(4)]
        public String PhysicalAddressCode { get; set; }
        [MaxLength(30)]
        public String ContributionsBank { get; set; }
        [MaxLength(12)]
        public String ContributionsAccount { get; set; }
        [MaxLength(6)]
        public String ContributionsBranch { get; set; }
        [MaxLength(10)]
        public String ContributionsAccountType { get; set; }
        [MaxLength(1)]
        public String IsContributionsAccountInvalid { get; set; }
        [MaxLength(1)]
        public String TelephoneInvalid { get; set; }
        [MaxLength(1)]
        public String CellPhoneInvalid { get; set; }
        [MaxLength(1)]
        public String EmailInvalid { get; set; }
        [MaxLength(1)]
        public String PostalAddressInvalid { get; set; }
        [MaxLength(1)]
        public String PhysicalAddressInvalid { get; set; }
        [MaxLength(1)]
        public String ContributionsBankDetailsInvalid { get; set; }
        [MaxLength(1)]
        public String ClaimsRefundBankDetailsInvalid { get; set; }

    }
}
