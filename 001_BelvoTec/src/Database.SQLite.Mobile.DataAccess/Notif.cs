/*
 * Maps a notification row whose NotifNumber SQLite assigns, and whose type and username pair must
 * be unique.
 */
using System;

using SQLite;
namespace Database.SQLite.Mobile.DataAccess
{
    public class Notif
    {
        public Notif()
        {

        }
        public Notif(String notifType,String username){

            this.NotifType = notifType;
            this.Username = username;
        }
        public Notif ShallowCopy()
        {
            return (Notif)this.MemberwiseClone();
        }
        [PrimaryKey, AutoIncrement]
        public int NotifNumber { get; set; }       
        /// <summary>
        /// The unique composite index rejects a second row with the same NotifType and Username, so
        /// inserting a duplicate pair fails.
        /// </summary>
        [Indexed("ixNotifTypeUsername", 1, Unique = true), MaxLength(30)]
        public String NotifType { get; set; }    
        [Indexed("ixNotifTypeUsername", 2, Unique = true), MaxLength(255)]
        public String Username { get; set; }
    }
}
