/*
 * Fills a Payer object from XML by walking an XmlReader forward through one payer's elements and
 * copying each recognised element's text into the matching Payer property. LoadPayer reads the
 * top-level fields. When it meets one of the three nested sections, it hands the same reader to a
 * private loader. That loader consumes the section up to its end tag and returns, so the outer
 * loop resumes just after the section. All four loaders share one reader position and write into
 * the same Payer instance.
 */
using System.Xml;
using System.Net.Http;

using Android.App;
using Database.SQLite.Mobile.DataAccess;
using Xamarin.Essentials;

namespace Web.Service.Mobile.WebSync
{
    /// <summary>
    /// Holds only static loaders, so no instance state exists and the empty constructor has nothing
    /// to set up.
    /// </summary>
    public class SyncPayer
    {
        public SyncPayer()
        {
        }

        /// <summary>
        /// Expects the reader positioned before a payer's children. It stops after reaching any
        /// node whose name equals closingTag, or at the end of input. Elements with unlisted names
        /// are skipped without effect.
        /// </summary>
        public static void LoadPayer(XmlReader xmlReader, string closingTag, Payer payer)
        {
            // Set false only in the default branch, once the closing tag is seen, so the loop ends
            // without reading past the payer.
            bool load = true;

            // The Read in the condition advances past whatever node the previous iteration left
            // the reader on, typically an end element.
            while (load && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "PayerNumber":
                        // Example: at <PayerNumber>x</PayerNumber>, this Read moves to the text
                        // node "x", Value gives "x", and the next Read lands on </PayerNumber>.
                        // The loop's Read then moves beyond it, so the end tag never reaches the
                        // switch.
                        xmlReader.Read();
                        payer.PayerNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Name":
                        xmlReader.Read();
                        payer.Name = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Email":
                        // A self-closing element such as <Email/> has no text node and no end
                        // element. Breaking here leaves the existing property value unchanged
                        // instead of reading into the next element.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        payer.Email = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Telephone":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        payer.Telephone = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "CellPhoneNo":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        payer.CellPhone = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "PhysicalAddress":
                        // IsStartElement is true on the opening tag. On any other node of this
                        // name, continue goes straight to the loop's next Read rather than
                        // entering the nested loader.
                        if (xmlReader.IsStartElement() == false)
                            continue;

                        // The section gets its own loader because its children, such as Line1,
                        // share names with the postal section's children and must land in
                        // different properties.
                        LoadPayerPhysicalAddress(xmlReader, "PhysicalAddress", payer);
                        break;
                    case "PostalAddress":
                        if (xmlReader.IsStartElement() == false)
                            continue;

                        LoadPayerPostalAddress(xmlReader, "PostalAddress", payer);
                        break;
                    case "ContributionsBankDetails":
                        if (xmlReader.IsStartElement() == false)
                            continue;

                        LoadPayerContributionBankDetails(xmlReader, "ContributionsBankDetails", payer);
                        break;
                    // The Invalid values are stored as the raw text read, not converted to any
                    // other type.
                    case "TelephoneInvalid":
                        xmlReader.Read();
                        payer.TelephoneInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "CellPhoneNoInvalid":
                        xmlReader.Read();
                        payer.CellPhoneInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "EmailInvalid":
                        xmlReader.Read();
                        payer.EmailInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "PhysicalAddressInvalid":
                        xmlReader.Read();
                        payer.PhysicalAddressInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "PostalAddressInvalid":
                        xmlReader.Read();
                        payer.PostalAddressInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "ContributionsBankDetailsInvalid":
                        xmlReader.Read();
                        payer.ContributionsBankDetailsInvalid = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        // Start and end tags share a name, and text and whitespace nodes have
                        // none, so they all pass through here. Only a node named closingTag stops
                        // the loop.
                        if (xmlReader.Name == closingTag)
                            load = false;
                        break;
                }
            }

        }

        /// <summary>
        /// Called on the PhysicalAddress start tag. Its first Read enters the section, and it
        /// returns once the reader stands on the node named closingTag.
        /// </summary>
        private static void LoadPayerPhysicalAddress(XmlReader xmlReader, string closingTag, Payer payer)
        {
            bool load = true;

            while (load && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    // A self-closing Line1 leaves PhysicalAddressLine1 as it was. Line2, Line3 and
                    // Postcode behave the same way.
                    case "Line1":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        payer.PhysicalAddressLine1 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line2":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        payer.PhysicalAddressLine2 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line3":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        payer.PhysicalAddressLine3 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Postcode":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        payer.PhysicalAddressCode = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                            load = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Mirrors the physical address loader but writes the Postal properties, so the same child
        /// names map to different fields depending on which section is open.
        /// </summary>
        private static void LoadPayerPostalAddress(XmlReader xmlReader, string closingTag, Payer payer)
        {
            bool load = true;

            while (load && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Line1":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        payer.PostalAddressLine1 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line2":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        payer.PostalAddressLine2 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Line3":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        payer.PostalAddressLine3 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Postcode":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        payer.PostalAddressCode = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                            load = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the four bank fields the same way. Unlike the other loaders it does not test
        /// IsEmptyElement, so each listed child is handled as an element with a text node.
        /// </summary>
        private static void LoadPayerContributionBankDetails(XmlReader xmlReader, string closingTag, Payer payer)
        {
            bool load = true;

            while (load && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    // Two Reads move from the start tag to its text and then to the end tag, which
                    // the loop's next Read passes over.
                    case "BankName":
                        xmlReader.Read();
                        payer.ContributionsBank = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "BranchCode":
                        xmlReader.Read();
                        payer.ContributionsBranch = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AccountNumber":
                        xmlReader.Read();
                        payer.ContributionsAccount = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AccountType":
                        xmlReader.Read();
                        payer.ContributionsAccountType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    // Reaching the ContributionsBankDetails end tag ends this loop. Control
                    // returns to LoadPayer, whose next Read continues after the section.
                    default:
                        if (xmlReader.Name == closingTag)
                            load = false;
                        break;
                }
            }
        }
    }
}
