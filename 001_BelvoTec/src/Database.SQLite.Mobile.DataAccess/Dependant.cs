/*
 * Holds one dependant of a member as a SQLite row with an auto-incremented Id. The row covers
 * identity, option and waiting period, contact details, postal and physical addresses, bank
 * accounts, NOK details and profile-picture fields. MemberNumber and DependantNo form a unique
 * index, so a member can have only one row per dependant number. The long constructor fills the
 * core identity and contact fields and leaves the rest at defaults. ShallowCopy gives an
 * independent copy.
 */
using System;
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class Dependant
    {
        public Dependant()
        {
        }

        /// <summary>
        /// Every property is an int or a string, so changing a property on the copy never alters
        /// the original.
        /// </summary>
        public Dependant ShallowCopy()
        {
            return (Dependant)this.MemberwiseClone();
        }

        /// <summary>
        /// Sets 18 fields; argument order differs from declaration order, with dependantNo and
        /// dependantOrder last. MiddleName, TerminationDate, Status, IsActiveAuths, WorkTelephone,
        /// the addresses, the bank details, Premium and every property from DependantNumber onward
        /// stay null or 0.
        /// </summary>
        public Dependant(string memberNumber, string forename, string surname, string idType,
                               string idNumber, int birthDate, int commencementDate, String optionName, int waitingPeriod, string gender, string dependantType, string relationship,
                               string holderName, string homeTelephone, string cellPhone, string email, Int32 dependantNo, int dependantOrder)
        {
            MemberNumber = memberNumber;
            Forename = forename;
            Surname = surname;
            IDType = idType;
            IDNumber = idNumber;
            BirthDate = birthDate;
            CommencementDate = commencementDate;
            OptionName = optionName;
            WaitingPeriod = waitingPeriod;
            Gender = gender;
            DependantOrder = dependantOrder;
            DependantType = dependantType;
            Relationship = relationship;
            HolderName = holderName;
            HomeTelephone = homeTelephone;
            CellPhone = cellPhone;
            Email = email;
            DependantNo = dependantNo;
        }

        /// <summary>
        /// SQLite assigns Id on insert; rows are identified in practice by MemberNumber with
        /// DependantNo.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Paired with DependantNo in ixDependantUnique, inserting a second row with the same
        /// member number and dependant number fails.
        /// </summary>
        [Indexed(Name = "ixDependantUnique" ,Unique = true,Order = 1)]
        [MaxLength(12)]
        public string MemberNumber { get; set; }
      

        /// <summary>
        /// DependantNo is kept apart from DependantOrder below and from the string DependantNumber,
        /// which is its own column.
        /// </summary>
        [Indexed(Name = "ixDependantUnique", Unique = true,Order = 2)]
        [MaxLength(2)]
        public Int32 DependantNo { get; set; }


        [MaxLength(12)]
        public int DependantOrder { get; set; }

  

        [MaxLength(32)]
        public String Forename { get; set; }

        [MaxLength(32)]
        public String MiddleName { get; set; }

        [MaxLength(32)]
        public String Surname { get; set; }


        [MaxLength(1)]
        public String IDType { get; set; }


        [MaxLength(12)]
        public String IDNumber { get; set; }

        /// <summary>
        /// The date fields here and BenefitStartDate are plain ints. TerminationDate stays 0 unless
        /// set after construction.
        /// </summary>
        [MaxLength(8)]
        public int BirthDate { get; set; }

        [MaxLength(8)]
        public int CommencementDate { get; set; }

        [MaxLength(8)]
        public int TerminationDate { get; set; }

        [MaxLength(1)]
        public String Status { get; set; }

        [MaxLength(100)]
        public String OptionName { get; set; }

        [MaxLength(2)]
        public int WaitingPeriod { get; set; }

        [MaxLength(1)]
        public String IsActiveAuths { get; set; }



        [MaxLength(1)]
        public String Gender { get; set; }

        [MaxLength(10)]
        public String DependantType { get; set; }

        [MaxLength(15)]
        public String Relationship { get; set; }

        [MaxLength(15)]
        public String HolderName { get; set; }

        [MaxLength(15)]
        public String HomeTelephone { get; set; }

        [MaxLength(15)]
        public String WorkTelephone { get; set; }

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
        public String ContributionBank { get; set; }

        [MaxLength(12)]
        public String ContributionAccount { get; set; }

        [MaxLength(6)]
        public String ContributionBranch { get; set; }

        [MaxLength(10)]
        public String ContributionAccountType { get; set; }

        [MaxLength(30)]
        public String ClaimsRefundBank { get; set; }

        [MaxLength(12)]
        public String ClaimsRefundAccount { get; set; }

        [MaxLength(6)]
        public String ClaimsRefundBranch { get; set; }

        [MaxLength(10)]
        public String ClaimsRefundAccountType { get; set; }

        /// <summary>
        /// Held as an int, so Premium stores whole numbers only.
        /// </summary>
        [MaxLength(12)]
        public int Premium { get; set; }
        /// <summary>
        /// Properties from here on carry no attributes. sqlite-net still maps each one to a column
        /// named after the property, using its default column settings.
        /// </summary>
        public String DependantNumber { get; set; }
        public String Title { get; set; }
        public String ContactTelephone { get; set; }
        public String ContactTelephoneInvalid { get; set; }
        public String CellPhoneInvalid { get; set; }
        public String EmailInvalid { get; set; }
        public String PhysicalAddressInvalid { get; set; }
        public String PostalAddressInvalid { get; set; }
        public String NOKName { get; set; }
        public String NOKRelationship { get; set; }
        public String NOKEmail { get; set; }
        public String NOKContactTelephone { get; set; }
        public String PhysicalAddressLine1 { get; set; }
        public String PhysicalAddressLine2 { get; set; }
        public String PhysicalAddressLine3 { get; set; }
        public String PhysicalAddressLine4 { get; set; }
        public String PhysicalAddressCode { get; set; }
        public String PostalAddressLine4 { get; set; }
        public int BenefitStartDate { get; set; }
        /// <summary>
        /// An int, whereas the document tables use long document numbers, so values beyond the int
        /// range cannot be held here.
        /// </summary>
        public int ProfilePictureDocumentNumber { get; set; }
        public String ProfilePictureFileExtension { get; set; }
        public String ProfilePictureFilePath { get; set; }
        public String ProfilePictureMimeType { get; set; }


    }
}
