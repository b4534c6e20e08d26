using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    /// <summary>
    /// Has no primary key, so its rows can't be updated or deleted by key. One provider may have
    /// several rows.
    /// </summary>
    public class SpecialSkills
    {
        public SpecialSkills()
        {
        }

        /// <summary>
        /// Indexed for the per-provider lookup.
        /// </summary>
        [Indexed]
        public long ProviderNumber { get; set; }
        public string Keywords { get; set; }
        public string KeywordsDescription { get; set; }
    }
}
