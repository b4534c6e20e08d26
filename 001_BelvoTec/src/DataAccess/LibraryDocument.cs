/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using SQLite;

namespace DataAccess
{
    public class LibraryDocument
    {
        public LibraryDocument()
        {

        }
    }
}
