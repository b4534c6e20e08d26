/*
 * Stores one numbered procedure line of an authorisation as a SQLite row with an auto-incremented
 * Id.
 */
using System;
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class AuthorisationProcedure
    {
        public AuthorisationProcedure()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }


        /// <summary>
        /// AuthNumber with ProcedureLine forms the unique index ixAuthProcUnique, so a second row
        /// with the same pair fails on insert.
        /// </summary>
        [Indexed(Name ="ixAuthProcUnique", Unique = true,Order = 1)]
        [MaxLength(12)]
        public long AuthNumber { get; set; }

        [Indexed(Name = "ixAuthProcUnique", Unique = true, Order = 2)]
        [MaxLength(12)]
        public long ProcedureLine { get; set; }

        [MaxLength(15)]
        public String Procedure { get; set; }

        [MaxLength(500)]
        public String ProcedureDescription { get; set; }

    }
}
