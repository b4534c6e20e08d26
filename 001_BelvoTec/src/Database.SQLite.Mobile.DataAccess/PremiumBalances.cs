using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class PremiumBalances
    {
        public PremiumBalances()
        {
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// The balance buckets are text, so SQL comparison is lexical: "100" sorts before "20".
        /// </summary>
        public string TotalOutstanding { get; set; }
        public string Current { get; set; }
        public string Days30 { get; set; }
        public string Days60 { get; set; }
        public string Days90 { get; set; }
        public string Days120 { get; set; }
        public string Days150Plus { get; set; }
    }
}
