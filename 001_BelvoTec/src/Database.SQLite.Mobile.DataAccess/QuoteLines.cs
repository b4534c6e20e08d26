/*
 * Describes a quote line by type, description and a DisplayOrder integer, stored as a sqlite-net
 * row whose Id SQLite assigns on insert.
 */
using System;
using SQLite;

namespace Database.SQLite.Mobile.DataAccess
{
    public class QuoteLines
    {
        public QuoteLines()
        {
            
        }
        /// <summary>
        /// The parameters share the property names, so the this. prefix is what makes each
        /// assignment reach the property rather than the parameter.
        /// </summary>
        public QuoteLines(string Type, string Description, int DisplayOrder)
        {
            this.Type = Type;
            this.Description = Description;
            this.DisplayOrder = DisplayOrder;
        }
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(50)]
        public string Type { get; set; }
        [MaxLength(75)]
        public string Description { get; set; }
        [MaxLength(3)]
        public int DisplayOrder { get; set; }
    }
}
