/*
 * Stores one authorisation for a member's dependant as a SQLite row keyed by AuthNumber. The row
 * holds its type, validity range, reference, diagnoses, procedure and status.
 */
using System;
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class Authorisation
    {
        public Authorisation()
        {
        }

        /// <summary>
        /// AuthNumber, Reference, the diagnoses, the procedure and Status are left unset. Every
        /// object built here therefore has key 0 until a caller assigns AuthNumber, and inserting
        /// two such objects collides.
        /// </summary>
        public Authorisation(string memberNumber, int dependantNo, string authType, string authTypeDescription, int fromDate, int toDate)
        {
            MemberNumber = memberNumber;
            DependantNo = dependantNo;
            AuthType = authType;
            // The column takes the property's name as spelled, so renaming AuthTypeDescrition also
            // renames the stored column.
            AuthTypeDescrition = authTypeDescription;
            FromDate = fromDate;
            ToDate = toDate;
        }


        [PrimaryKey, MaxLength(12)]
        public long AuthNumber { get; set; }

        [MaxLength(12)]
        public string MemberNumber { get; set; }

        [MaxLength(2)]
        public int DependantNo { get; set; }

        [MaxLength(1)]
        public String AuthType { get; set; }

        [MaxLength(30)]
        public String AuthTypeDescrition { get; set; }

        [MaxLength(8)]
        public int FromDate { get; set; }


        [MaxLength(8)]
        public int ToDate { get; set; }

        [MaxLength(12)]
        public long Reference { get; set; }


        [MaxLength(100)]
        public String PrimaryDiagnosis { get; set; }

        [MaxLength(100)]
        public String SecondaryDiagnosis { get; set; }


        [MaxLength(500)]
        public String PrimaryProcedure { get; set; }

        [MaxLength(10)]
        public String Status { get; set; }

    }
}
