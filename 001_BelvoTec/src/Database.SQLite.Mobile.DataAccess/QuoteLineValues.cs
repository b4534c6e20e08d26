/*
 * Stores a value string against a product number and a quote line type. No index is declared, so
 * the same product and type pair can be stored more than once.
 */
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class QuoteLineValues
    {
        public QuoteLineValues()
        {
            
        }
        public QuoteLineValues(long productNumber,string Value,string QuoteLineType)
        {            
            this.ProductNumber = productNumber;
            this.Value = Value;
            this.QuoteLineType = QuoteLineType;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(12)]
        public long ProductNumber { get; set; }
        [MaxLength(15)]
        public string Value { get; set; }
        [MaxLength(100)]
        public string QuoteLineType { get; set; }

    }
}
