/*
 * Copies the aged balance fields of a billing section into a PremiumBalances object by stepping an
 * XmlReader until the given closing tag. Each recognised child is read as start tag, then text
 * node, then end tag, and the reader is left on the closing element for the caller.
 */
using System.Xml;
using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{
    public class SyncBillingInformation
    {
        #region Constructors
        public SyncBillingInformation()
        { }
        #endregion
        /// <summary>
        /// The caller supplies the object and the reader's position in the XML; the loop also stops
        /// if the input ends before closingTag appears.
        /// </summary>
        public static void LoadBillingInformation(XmlReader xmlReader, string closingTag, PremiumBalances premiumBalance)
        {
            bool readNextNode = true;
            while (readNextNode && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "TotalOutstanding":
                        xmlReader.Read();
                        // Amounts are stored as the raw text with no numeric conversion, so they
                        // keep the formatting sent in the response. None of these cases check for
                        // an empty element.
                        premiumBalance.TotalOutstanding = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Current":
                        xmlReader.Read();
                        premiumBalance.Current = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Days30":
                        xmlReader.Read();
                        premiumBalance.Days30 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Days60":
                        xmlReader.Read();
                        premiumBalance.Days60 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Days90":
                        xmlReader.Read();
                        premiumBalance.Days90 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Days120":
                        xmlReader.Read();
                        premiumBalance.Days120 = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Days150Plus":
                        xmlReader.Read();
                        premiumBalance.Days150Plus = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        // Whitespace and unrecognised elements pass through here; only the
                        // closingTag element ends the loop.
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
