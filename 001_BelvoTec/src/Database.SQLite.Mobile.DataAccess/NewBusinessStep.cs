/*
 * Pairs a description with a count. With no SQLite attributes or key, it serves as a plain value
 * holder.
 */
namespace Database.SQLite.Mobile.DataAccess
{
    public class NewBusinessStep
    {
        public NewBusinessStep()
        {
            
        }

        public NewBusinessStep(string description, int count)
        {
            Description = description;
            Count = count;
        }
        public string Description { get; set; }
        public int Count { get; set; }

    }
}
