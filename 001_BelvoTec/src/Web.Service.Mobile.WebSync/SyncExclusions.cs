/*
 * Requests a member's underwriting exclusions from the SOAP service and replaces that member's
 * stored exclusions with those in the reply. The request runs on a new thread.
 * ParseExclusionResponse reads the member number and hands each Exclusions element to
 * LoadExclusions, which builds one record per Exclusion through LoadExclusion. It then deletes the
 * old rows and saves the new ones through the repository.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{

    public class SyncExclusions
    {
        /// <summary>
        /// Unlike the document requests, this envelope declares the app namespace as its default
        /// and sends no Version attribute. The call returns at once, and results arrive only
        /// through the repository and the progress callback.
        /// </summary>
        public static void ExclusionRequest(string memberNumber, HipService.ShowProgress progress, string username, string password)
        {
            String StrRequest = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns=\"http://branedex.co.za/hip/app\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<ExclusionsRequest>" +
                WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + memberNumber + "</MemberNumber>" +
                "</ExclusionsRequest>" +
                "</soapenv:Body>" +
                "</soapenv:Envelope>";

            new System.Threading.Thread(() =>
            {
                HipService.CallService(StrRequest, "ExclusionsRequest", progress, ParseExclusionResponse, username, password);
            }).Start();
        }

        /// <summary>
        /// The MemberNumber element must come before Exclusions, because records are tagged and old
        /// rows deleted using whatever member was read so far, starting from an empty string.
        /// Always returns null; the outcome lives in the repository.
        /// </summary>
        public static String ParseExclusionResponse(XmlReader xmlReader)
        {
            string member = "";
            IList<UnderwritingExclusion> underwritingExclusions = new List<UnderwritingExclusion>();
            while (xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MemberNumber":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            member = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                    case "Exclusions":
                        // A non-empty Exclusions element replaces the member's rows with the
                        // parsed ones. A self-closing one only deletes them, so a member with no
                        // exclusions ends up with none stored.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadExclusions(xmlReader, "Exclusions", member, underwritingExclusions);
                            MedaidRepository.DeleteUnderwritingExclusions(member);
                            MedaidRepository.SaveUnderwritingExclusions(underwritingExclusions);
                        }
                        else if (xmlReader.IsStartElement())
                        {
                            MedaidRepository.DeleteUnderwritingExclusions(member);
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads until a node named closingTag, creating a record tagged with member for each
        /// Exclusion start element and appending it to exclusions.
        /// </summary>
        public static void LoadExclusions(XmlReader xmlReader, string closingTag, string member, IList<UnderwritingExclusion> exclusions)
        {
            bool processing = true;
            UnderwritingExclusion underwritingExclusion = null;
            while (processing && xmlReader.Read())
            {
                if (xmlReader.Name == "Exclusion")
                {
                    if (xmlReader.IsStartElement())
                    {
                        underwritingExclusion = new UnderwritingExclusion();
                        underwritingExclusion.MemberNumber = member;

                        LoadExclusion(xmlReader, "Exclusion", underwritingExclusion);
                        exclusions.Add(underwritingExclusion);
                    }

                }
                else
                {
                    if (xmlReader.Name == closingTag)
                    {
                        processing = false;
                    }
                }
            }
        }

        /// <summary>
        /// Fills one exclusion until the closing Exclusion node. DependantNo, FromDate and ToDate
        /// are parsed with Convert.ToInt32, which throws on non-numeric text and is not caught
        /// here. Description is stored in Notes.
        /// </summary>
        private static void LoadExclusion(XmlReader xmlReader, string closingTag, UnderwritingExclusion exclusion)
        {
            bool processing = true;
            while (processing && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DependantNo":
                        xmlReader.Read();
                        exclusion.DependantNo = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "FromDate":
                        xmlReader.Read();
                        exclusion.FromDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "ToDate":
                        xmlReader.Read();
                        exclusion.ToDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Description":
                        xmlReader.Read();
                        exclusion.Notes = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            processing = false;
                        }
                        break;
                }
            }
        }
    }
}
