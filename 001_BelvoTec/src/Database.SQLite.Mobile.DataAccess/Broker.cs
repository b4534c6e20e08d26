/*
 * Holds one broker record as a sqlite-net table row. It covers identity, contact details, postal
 * and physical addresses, commission bank details, VAT and accreditation data, per-field invalid
 * flags, and payer and member totals. SQLite assigns Id on insert. The four-argument constructor
 * fills only the identifying fields, and ShallowCopy returns a field-by-field duplicate.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class Broker
    {
        public Broker()
        {
        }

        /// <summary>
        /// Sets only the number, type, name and ID number. Every other string stays null and every
        /// number stays zero until assigned.
        /// </summary>
        public Broker(string intermediaryNumber, string intermediaryType, string name, string idNumber)
        {
            IntermediaryNumber = intermediaryNumber;
            IntermediaryType = intermediaryType;
            Name = name;
            IDNumber = idNumber;
        }

        /// <summary>
        /// MemberwiseClone copies every backing field, including Id, so the copy carries the same
        /// row key. The strings are shared between the two objects, which does no harm because
        /// strings cannot change in place.
        /// </summary>
        public Broker ShallowCopy()
        {
            return (Broker)this.MemberwiseClone();
        }

        /// <summary>
        /// AutoIncrement leaves the key to SQLite, so a newly constructed Broker has Id 0 until it
        /// is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public string IntermediaryNumber { get; set; }
        /// <summary>
        /// Unlike IntermediaryNumber, this value is a long, so any leading zeros in a number are
        /// lost when it is stored here.
        /// </summary>
        [MaxLength(12)]
        public long OwningIntermediaryNumber { get; set; }
        [MaxLength(3)]
        public string IntermediaryType { get; set; }
        [MaxLength(32)]
        public string Name { get; set; }
        [MaxLength(12)]
        public string IDType { get; set; }
        [MaxLength(12)]
        public string  IDNumber { get; set; }
        [MaxLength (1)]
        public string Gender { get; set; }
        [MaxLength(15)]
        public string Telephone { get; set; }
        [MaxLength(15)]
        public string CellPhone { get; set; }
        [MaxLength(15)]
        public string Email { get; set; }
        [MaxLength(30)]
        public string PostalAddressLine1 { get; set; }
        [MaxLength(30)]
        public string PostalAddressLine2 { get; set; }
        [MaxLength(30)]
        public string PostalAddressLine3 { get; set; }
        [MaxLength(4)]
        public string PostalAddressCode { get; set; }
        [MaxLength(30)]
        public string PhysicalAddressLine1 { get; set; }
        [MaxLength(30)]
        public string PhysicalAddressLine2 { get; set; }
        [MaxLength(30)]
        public string PhysicalAddressLine3 { get; set; }
        [MaxLength(4)]
        public string PhysicalAddressCode { get; set; }
        [MaxLength(30)]
        public string CommissionBank { get; set; }
        [MaxLength(12)]
        public string CommissionAccount { get; set; }
        [MaxLength(6)]
        public string CommissionBranch { get; set; }
        [MaxLength(10)]
        public string CommissionAccountType { get; set; }
        /// <summary>
        /// This flag, like the other MaxLength(1) flags below, is a one-character string rather
        /// than a bool, so its meaning depends on the characters callers write.
        /// </summary>
        [MaxLength(1)]
        public string IsVatRegistered { get; set; }
        [MaxLength(20)]
        public string VatNumber { get; set; }
        [MaxLength(50)]
        public string VatDescription { get; set; }
        [MaxLength(1)]
        public string IsCouncilAccredited { get; set; }
        [MaxLength(20)]
        public string CouncilAccreditationType { get; set; }
        [MaxLength(12)]
        public string CouncilAccreditationNumber { get; set; }
        [MaxLength(50)]
        public string CouncilAccreditationDescription { get; set; }
        [MaxLength(8)]
        public int CouncilAccreditationExpiryDate { get; set; }
        [MaxLength(12)]
        public string IsSchemeAccredited { get; set; }
        [MaxLength(8)]
        public int SchemeAccrediationStartDate { get; set; }
        [MaxLength(50)]
        public string SchemeAccrediationDescription { get; set; }
        [MaxLength(1)]
        public string TelephoneInvalid { get; set; }
        [MaxLength(1)]
        public string CellPhoneInvalid { get; set; }
        [MaxLength(1)]
        public string EmailInvalid { get; set; }
        [MaxLength(1)]
        public string PostalAddressInvalid { get; set; }
        [MaxLength(1)]
        public string  PhysicalAddressInvalid { get; set; }
        [MaxLength(1)]
        public string CommissionBankDetailsInvalid { get; set; }
        [MaxLength(12)]
        public int TotalPayers { get; set; }
        [MaxLength(12)]
        public int TotalMembers { get; set; }
    }
}
