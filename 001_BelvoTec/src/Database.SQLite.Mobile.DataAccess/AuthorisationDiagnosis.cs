/*
 * Stores one numbered diagnosis line of an authorisation as a SQLite row with an auto-incremented
 * Id.
 */
using System;
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class AuthorisationDiagnosis
    {
        public AuthorisationDiagnosis()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }


        /// <summary>
        /// AuthNumber with DiagnosisLine forms the unique index ixAuthDiagUnique, so a second row
        /// with the same pair fails on insert.
        /// </summary>
        [Indexed(Name ="ixAuthDiagUnique",Unique = true,Order = 1)]
        [MaxLength(12)]
        public long AuthNumber { get; set; }

        [Indexed(Name = "ixAuthDiagUnique", Unique = true, Order = 2)]
        [MaxLength(12)]
        public long DiagnosisLine { get; set; }

        [MaxLength(15)]
        public String Diagnosis { get; set; }

        [MaxLength(500)]
        public String DiagnosisDescription { get; set; }

    }
}
