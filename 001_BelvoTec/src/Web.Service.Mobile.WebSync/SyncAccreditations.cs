/*
 * Turns one fragment of an XML response into Accreditation objects by walking a forward-only
 * XmlReader. LoadAccreditations scans until the given closing tag. For each Accreditation start
 * element it creates an Accreditation, stamps it with the intermediary number and hands the reader
 * to LoadAccreditation, which fills fields until the Accreditation end tag. Both methods share the
 * reader's position, so each one returns with the reader on the end element where it stopped, and
 * the caller's next Read continues from there.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{
    public class SyncAccreditations
    {
        #region Constructors
        public SyncAccreditations()
        {
        }
        #endregion

        /// <summary>
        /// Expects the reader to be inside the list element. Items are appended to the caller's
        /// list, which is not cleared first, and the loop also ends when the reader runs out of
        /// nodes.
        /// </summary>
        public static void LoadAccreditations(XmlReader xmlReader, string closingTag, string intermediaryNumber, IList<Accreditation> accreditations)
        {
            bool readNextNode = true;
            while (readNextNode && xmlReader.Read())
            {
                // Name matches both start and end tags, so IsStartElement limits creating an
                // Accreditation to start tags.
                if (xmlReader.Name == "Accreditation")
                {
                    if (xmlReader.IsStartElement())
                    {
                        Accreditation accreditation = new Accreditation();
                        accreditation.IntermediaryNumber = intermediaryNumber;
                        LoadAccreditation(xmlReader, "Accreditation", accreditation);
                        accreditations.Add(accreditation);
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    readNextNode = false;
                }
            }
        }
        /// <summary>
        /// Each recognised child is read as start tag, then text node, then end tag. The first Read
        /// moves to the text and Value is copied. The second Read lands on the end tag, so the
        /// loop's own Read moves past it. Whitespace and unknown elements fall to default and are
        /// skipped.
        /// </summary>
        public static void LoadAccreditation(XmlReader xmlReader, string closingTag, Accreditation accreditation)
        {
            bool readNextNode = true;
            while (readNextNode && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "AccredType":
                        // An empty element such as <AccredType/> has no text child, so reading on
                        // would pick up the next node's value instead; the field is left unset.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        accreditation.AccreditationType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AccredDesc":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        accreditation.AccreditationDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "FromDate":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        // The text is parsed as a 32-bit integer, e.g. <FromDate>42</FromDate>
                        // gives 42. Non-numeric text throws FormatException, which propagates out
                        // of both loaders.
                        accreditation.FromDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "ToDate":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        accreditation.ToDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Reference":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        accreditation.Reference = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "WarningMessage":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        accreditation.WarningMessage = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        // Stops on the element named closingTag, normally the Accreditation end
                        // tag, and leaves the reader there for LoadAccreditations.
                        if (xmlReader.Name == closingTag)
                        {
                            readNextNode = false;
                        }
                        break;
                }
            }
        }

    }
}
