/*
 * Stores one way of reaching a contact. It is tied to a contact entry only by the
 * ContactDetailEntityNumber string, since no foreign key is declared. Each row holds a type, up to
 * four value strings, and one-character flags plus an order for card and contact-us display.
 */
using System;

using SQLite;
namespace Database.SQLite.Mobile.DataAccess
{
    public class ContactMethod
    {
        public ContactMethod()
        {
            
        }
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public string ContactDetailEntityNumber { get; set; }
        [MaxLength(20)]
        public string Type { get; set; }   
        [MaxLength(1)]
        public string CardRequired { get; set; }
        [MaxLength(12)]
        public long CardOrder { get; set; }
        [MaxLength(100)]
        public string CardDescription { get; set; }
        [MaxLength(1)]
        public string ContactUsRequired { get; set; }
        [MaxLength(100)]
        public string Value { get; set; }
        [MaxLength(100)]
        public string Value2 { get; set; }
        [MaxLength(100)]
        public string Value3 { get; set; }
        [MaxLength(100)]
        public string Value4 { get; set; }

    }

}
