namespace Database.SQLite.Mobile.DataAccess
{
    /// <summary>
    /// Has no table attributes; Value is held as text, not as a number.
    /// </summary>
    public class SearchDistance
    {
        public SearchDistance()
        {
        }

        public string Description { get; set; }
        public string Value { get; set; }
    }
}
