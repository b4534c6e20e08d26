/*
 * Reads outstanding-requirement entries from a reply that is already being read and appends them
 * to a list the caller owns. LoadOutstandingRequirements walks the container up to its closing
 * tag, creating one OutstandingRequirement per start tag and stamping it with the given member
 * number. LoadOutstandingRequirement then fills that entry from its children until the entry's own
 * closing tag.
 */
using System;
using System.Xml;
using System.Net.Http;

using System.Collections.Generic;
using Android.App;
using Database.SQLite.Mobile.DataAccess;
using Xamarin.Essentials;

namespace Web.Service.Mobile.WebSync
{
    public class SyncOutstandingRequirements
    {
        public SyncOutstandingRequirements()
        {
        }

        /// <summary>
        /// Stops at the first node named closingTag after the current position. The list is
        /// appended to and never cleared, so repeated calls accumulate entries.
        /// </summary>
        public static void LoadOutstandingRequirements(XmlReader xmlReader, string closingTag, string member, IList<OutstandingRequirement> outstandingRequirements)
        {
            bool load = true;

            while (load && xmlReader.Read())
            {
                if (xmlReader.Name == "OutstandingRequirement")
                {
                    if (xmlReader.IsStartElement())
                    {
                        OutstandingRequirement outstandingRequirement = new OutstandingRequirement();
                        outstandingRequirement.MemberNumber = member;
                        LoadOutstandingRequirement(xmlReader, "OutstandingRequirement", outstandingRequirement);
                        outstandingRequirements.Add(outstandingRequirement);
                    }
                }
                else if (xmlReader.Name == closingTag)
                    load = false;
            }

        }

        public static void LoadOutstandingRequirement(XmlReader xmlReader, string closingTag, OutstandingRequirement outstandingRequirement)
        {
            bool load = true;

            while (load && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "RequirementNumber":
                        xmlReader.Read();
                        // RequirementNumber must be integer text; Convert.ToInt64 throws on
                        // anything else.
                        outstandingRequirement.RequirementNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Description":
                        // Both <Description/> and <Description></Description> give an empty
                        // string. In the second form, Read lands directly on the end tag, and no
                        // further Read is done, so the next loop iteration steps past it.
                        if (xmlReader.IsEmptyElement)
                        {
                            outstandingRequirement.Description = string.Empty;
                            break;
                        }
                        xmlReader.Read();
                        if (xmlReader.NodeType == XmlNodeType.EndElement)
                        {
                            outstandingRequirement.Description = string.Empty;
                            break;
                        }
                        outstandingRequirement.Description = xmlReader.Value;
                        xmlReader.Read();
                        break;


                    default:
                        if (xmlReader.Name == closingTag)
                            load = false;
                        break;
                }
            }

        }
    }
}
