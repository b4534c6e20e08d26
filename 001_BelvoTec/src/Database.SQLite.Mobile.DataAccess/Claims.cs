/*
 * Stores one claim per row for a member and dependant. Each row holds the provider, invoice
 * reference, treatment start, the claimed, paid, benefit and savings amounts, the status and a
 * linked statement document. The long constructor fills every column except Id, ClaimDescription
 * and the third-party and recovery fields, which start as null or zero.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class Claims
    {
        public Claims()
        {
            
        }

        /// <summary>
        /// Argument order matters here. The amounts come in the order claimed, paid, benefit,
        /// savings, and all are long, so swapping two of them still compiles without warning.
        /// </summary>
        public Claims(string memberNumber, long claimNumber, int dependantNumber,string invoiceRef, string providerName, long treatmentStart,long claimedAmt, long paidAmt, long benefitAmt, long savingsAmt, string status, long statementDocumentNumber, string statementDocumentMimeType)
        {
            MemberNumber = memberNumber;
            ClaimNumber = claimNumber;
            DependantNo = dependantNumber;
            InvoiceRef = invoiceRef;
            ProviderName = providerName;
            // TreatmentStart is a long, not a DateTime, so whatever encoding callers choose is
            // stored as a plain integer.
            TreatmentStart = treatmentStart;
            ClaimedAmount = claimedAmt;
            PaidAmount = paidAmt;
            BenefitAmount = benefitAmt;
            SavingsAmount = savingsAmt;
            Status = status;
            StatementDocumentNumber = statementDocumentNumber;
            StatementDocumentMimeType = statementDocumentMimeType;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public string MemberNumber { get; set; }
        [MaxLength(12)]
        public long ClaimNumber { get; set; }
        [MaxLength(12)]
        public int DependantNo { get; set; }
        [MaxLength(20)]
        public string InvoiceRef {get;set;}
        [MaxLength(20)]
        public string ProviderName { get; set; }
        [MaxLength(12)]
        public long TreatmentStart { get; set; }
        [MaxLength(12)]
        public long ClaimedAmount { get; set; }
        [MaxLength(10)]
        public long PaidAmount { get; set; }
        [MaxLength(10)]
        public long BenefitAmount { get; set; }
        [MaxLength(10)]
        public long SavingsAmount { get; set; }
        [MaxLength(12)]
        public string Status { get; set; }  
        [MaxLength(200)]
        public string ClaimDescription { get; set; }
        [MaxLength(12)]
        public long StatementDocumentNumber { get; set; }
        [MaxLength(30)]
        public string StatementDocumentMimeType { get; set; }
        /// <summary>
        /// These three columns carry no attributes, so sqlite-net maps them with default column
        /// types and no declared length.
        /// </summary>
        public string ThirdPartyDescription { get; set; }
        public long RecoveryAmount { get; set; }
        public long ThirdPartyAmount { get; set; }
    }
}
