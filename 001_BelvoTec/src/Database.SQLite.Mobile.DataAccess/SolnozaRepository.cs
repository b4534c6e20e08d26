using System.Collections.Generic;

/**
 * @(#) SolnozaRepository.cs
 * Static facade over the same SolnozaDatabase as MedaidRepository (its members are reached as SolnozaRepository.X).
 */
namespace Database.SQLite.Mobile.DataAccess
{
    public class SolnozaRepository : MedaidRepository
    {
        /// <summary>
        /// Each member passes the call straight through with no checks or caching of its own, so
        /// results and exceptions come back unchanged.
        /// </summary>
        public static IList<Dependant> GetLoginDependant(string memberNumber)
        {
            return me.db.GetLoginDependant(memberNumber);
        }

        public static IList<SpecialSkills> GetProviderSpecialSkills(long providerNumber)
        {
            return me.db.GetProviderSpecialSkills(providerNumber);
        }

        public static IList<SearchDistance> GetSearchDistances()
        {
            return me.db.GetSearchDistances();
        }

        public static SearchDistance GetSearchDistanceFromDescription(string description)
        {
            return me.db.GetSearchDistanceFromDescription(description);
        }

        /// <summary>
        /// Returns the underlying call's result as is.
        /// </summary>
        public static int DeleteProviderGeoLocations(string searchType)
        {
            return me.db.DeleteProviderGeoLocations(searchType);
        }

        public static IList<LibraryItem> GetLibraryItems()
        {
            return me.db.GetLibraryItems();
        }

        public static LibraryItem GetLibraryItemByDocumentNumber(long documentNumber)
        {
            return me.db.GetLibraryItemByDocumentNumber(documentNumber);
        }
    }
}
