using System;
using System.Collections.Generic;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{
    // Reads the <ProviderGeoLocations> list of a ProviderSearchResponse (called by SyncSelfService).
    public class SyncProviderSearch
    {
        public SyncProviderSearch()
        {
        }

        /// <summary>
        /// Produces two flat lists, providers and special skills. Each skill is tied to its
        /// provider only through ProviderNumber.
        /// </summary>
        public static void LoadProviderSearch(XmlReader xmlReader, string closingTag, IList<ProviderGeoLocation> providerGeoLocations, string searchType, IList<SpecialSkills> specialSkills)
        {
            bool loop = true;
            while (loop && xmlReader.Read())
            {
                if (xmlReader.Name == "ProviderGeoLocation")
                {
                    // Skips end tags and self-closing <ProviderGeoLocation/>. The latter has no
                    // end tag, so LoadProviderGeoLocation would read past it into the following
                    // siblings.
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        ProviderGeoLocation providerGeoLocation = new ProviderGeoLocation();
                        IList<SpecialSkills> providerSpecialSkills = new List<SpecialSkills>();
                        LoadProviderGeoLocation(xmlReader, "ProviderGeoLocation", providerGeoLocation, providerSpecialSkills);
                        // Every provider in this response gets the searchType passed in by the
                        // caller.
                        providerGeoLocation.SearchType = searchType;
                        providerGeoLocations.Add(providerGeoLocation);
                        // ProviderNumber is final only after the whole provider element is read.
                        // Skills are therefore collected in a local list and stamped here,
                        // whatever order the child elements arrive in.
                        foreach (SpecialSkills specialSkill in providerSpecialSkills)
                        {
                            specialSkill.ProviderNumber = providerGeoLocation.ProviderNumber;
                            specialSkills.Add(specialSkill);
                        }
                    }
                }
                else
                {
                    if (xmlReader.Name == closingTag)
                    {
                        loop = false;
                    }
                }
            }
        }

        /// <summary>
        /// Each field expects one text child: the first Read moves onto the text, and the second
        /// moves onto the field's end tag. Without the second Read, the end tag would re-enter the
        /// same case and take the next node's value.
        /// </summary>
        public static void LoadProviderGeoLocation(XmlReader xmlReader, string closingTag, ProviderGeoLocation providerGeoLocation, IList<SpecialSkills> specialSkills)
        {
            bool loop = true;
            while (loop && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "ProviderNumber":
                        xmlReader.Read();
                        // Throws on empty or non-numeric text, which ends the whole search parse.
                        providerGeoLocation.ProviderNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "BHFNumber":
                        xmlReader.Read();
                        providerGeoLocation.BHFNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Name":
                        xmlReader.Read();
                        providerGeoLocation.Name = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "DisciplineCode":
                        xmlReader.Read();
                        providerGeoLocation.DisciplineCode = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "DisciplineDescription":
                        xmlReader.Read();
                        providerGeoLocation.DisiplineDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "PhysicalAddress":
                        xmlReader.Read();
                        providerGeoLocation.PhysicalAddress = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "ContactNo":
                        xmlReader.Read();
                        providerGeoLocation.ContactTelephone = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "CellPhoneNo":
                        xmlReader.Read();
                        providerGeoLocation.CellPhone = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Email":
                        // Email may be empty. A self-closing <Email/> stays on the element and
                        // <Email></Email> moves onto its end tag; both give "". Only a text node
                        // is followed by the extra Read.
                        if (!xmlReader.IsEmptyElement) xmlReader.Read();
                        providerGeoLocation.Email = xmlReader.NodeType == XmlNodeType.Text ? xmlReader.Value : "";
                        if (xmlReader.NodeType == XmlNodeType.Text) xmlReader.Read();
                        break;
                    case "Distance":
                        xmlReader.Read();
                        // Distance, Latitude and Longitude are kept as the raw strings from the
                        // response; they are not parsed.
                        providerGeoLocation.Distance = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Latitude":
                        xmlReader.Read();
                        providerGeoLocation.Latitude = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Longitude":
                        xmlReader.Read();
                        providerGeoLocation.Longitude = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "SpecialSkill":
                        // The start check keeps </SpecialSkill> from opening another skill.
                        // Self-closing skills are skipped because they have no end tag for
                        // LoadSpecialSkill to stop at.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            SpecialSkills specialSkill = new SpecialSkills();
                            LoadSpecialSkill(xmlReader, "SpecialSkill", specialSkill);
                            specialSkills.Add(specialSkill);
                        }
                        break;
                    default:
                        // Wrapper elements and unknown children fall through to here and are
                        // ignored unless they carry the closing name.
                        if (xmlReader.Name == closingTag)
                        {
                            loop = false;
                        }
                        break;
                }
            }
        }

        public static void LoadSpecialSkill(XmlReader xmlReader, string closingTag, SpecialSkills specialSkill)
        {
            bool loop = true;
            while (loop && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Keywords":
                        xmlReader.Read();
                        specialSkill.Keywords = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "KeywordsDescription":
                        xmlReader.Read();
                        specialSkill.KeywordsDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            loop = false;
                        }
                        break;
                }
            }
        }
    }
}
