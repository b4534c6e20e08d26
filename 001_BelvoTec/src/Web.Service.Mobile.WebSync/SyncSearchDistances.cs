/*
 * Reads a list of search distances from an XML reader. LoadSearchDistances walks the list,
 * creating one SearchDistance for each Distance start element, and LoadSearchDistance fills its
 * Description and Value until that element's end tag.
 */
using System.Collections.Generic;
using System.Xml;

using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{
    public class SyncSearchDistances
    {
        public SyncSearchDistances()
        {
        }

        /// <summary>
        /// Stops at the first node named closingTag, whether start or end tag.
        /// </summary>
        public static void LoadSearchDistances(XmlReader xmlReader, string closingTag, 
            IList<SearchDistance> searchDistances)
        {
            bool endReached = true;
            SearchDistance searchDistance = null;

            while (endReached && xmlReader.Read())
            {
                if (xmlReader.Name == "Distance")
                {
                    if (xmlReader.IsStartElement())
                    {
                        searchDistance = new SearchDistance();

                        // LoadSearchDistance reads through the Distance end tag, so the outer loop
                        // resumes at the next sibling.
                        LoadSearchDistance(xmlReader, "Distance", searchDistance);

                        searchDistances.Add(searchDistance);
                    }
                }
                else if (xmlReader.Name == closingTag)
                    endReached = false;
            }
        }

        public static void LoadSearchDistance(XmlReader xmlReader, string closingTag, SearchDistance searchDistance)
        {
            bool endReached = true;
            while (endReached && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Description":
                        // ReadString returns the element's text, or an empty string for an empty
                        // element.
                        searchDistance.Description = xmlReader.ReadString();
                        break;
                    case "Value":
                        searchDistance.Value = xmlReader.ReadString();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                            endReached = false;
                        break;
                }
            }
        }
    }
}
