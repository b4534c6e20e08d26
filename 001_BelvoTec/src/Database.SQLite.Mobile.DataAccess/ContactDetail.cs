/*
 * Maps one contact entry to a sqlite-net row. The entry is linked to a member and to an entity
 * with a one-character type, and ContactOrder is a number callers can sort entries by.
 */
using SQLite;
namespace Database.SQLite.Mobile.DataAccess
{
    public class ContactDetail
    {
        public ContactDetail()
        {
           
        }

        [PrimaryKey, AutoIncrement]  
        public int Id { get; set; }
        [MaxLength(12)]
        public string MemberNumber { get; set; }
        [MaxLength(12)]
        public string EntityNumber { get; set; }
        [MaxLength(1)]
        public string EntityType { get; set; }
        [MaxLength(50)]
        public string Name { get; set; }
        [MaxLength(100)]
        public string ContactUsDescription { get; set; }

        [MaxLength(12)]
        public long ContactOrder { get; set; }

    }

}
