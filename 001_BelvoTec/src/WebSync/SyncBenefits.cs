/*
 * Requests a member's benefits from the SOAP service and stores what comes back. BenefitsRequest
 * and Load differ only in whether a DependantNo goes into the envelope. Both pass it to
 * HipService.CallService on a new thread, with ParseMemberBenefitsResponse as the callback. The
 * parser takes the member number, then handles each non-empty Benefits element: LoadBenefits
 * builds one DataAccess.Benefit per Benefit child, filled by LoadBenefit, and the list is passed
 * to MedaidRepository.SaveBenefits.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Java.IO;

namespace WebSync
{
    public class SyncBenefits
    {
        static long MemberNumber;

        public SyncBenefits()
        {
        }

        public static void BenefitsRequest(long memberNumber, HipService.ShowProgress progress, string username, string password)
        {
            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><BenefitsRequest xmlns=""http://healthplan.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" + WebUtilities.GetRequestHeader() + "<MemberNumber>" + memberNumber + "</MemberNumber></BenefitsRequest></soapenv:Body></soapenv:Envelope>";

            // Returns before the call completes; the request runs on the new thread.
            new System.Threading.Thread(delegate ()
            {
                HipService.CallService(soapString, progress, ParseMemberBenefitsResponse, username, password);
            }).Start();
        }


        public static void Load(long memberNumber, int dependantNumber, HipService.ShowProgress progress, string username, string password)
        {
            MemberNumber = memberNumber;

            // For member 12345 and dependant 2, the body carries
            // <MemberNumber>12345</MemberNumber><DependantNo>2</DependantNo>.
            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><BenefitsRequest xmlns=""http://healthplan.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" + WebUtilities.GetRequestHeader() + "<MemberNumber>" + memberNumber + "</MemberNumber><DependantNo>" + dependantNumber + "</DependantNo></BenefitsRequest></soapenv:Body></soapenv:Envelope>";

            new System.Threading.Thread(delegate ()
            {
                HipService.CallService(soapString, progress, ParseMemberBenefitsResponse, username, password);
            }).Start();
        }


        /// <summary>
        /// Always returns null. MemberNumber has to be read before Benefits, since each Benefit is
        /// stamped with the value seen so far, or 0 if none has been seen.
        /// </summary>
        public static string ParseMemberBenefitsResponse(XmlReader xmlReader)
        {
            long member = 0;
            IList<DataAccess.Benefit> benefits = new List<DataAccess.Benefit>();
            while (xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MemberNumber":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            member = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                        }

                        break;

                    case "Benefits":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadBenefits(xmlReader, "Benefits", member, benefits);
                            // No stored benefits are deleted before this save.
                            DataAccess.MedaidRepository.SaveBenefits(benefits);
                        }
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Expects the reader on the start tag of a non-empty container. It stops on the first node
        /// named closingTag, which is then the container's end tag.
        /// </summary>
        public static void LoadBenefits(XmlReader xmlReader, string closingTag, long member, IList<DataAccess.Benefit> benefits)
        {
            bool done = false;

            DataAccess.Benefit benefit = null;
            while (!done && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Benefit":
                        if (xmlReader.IsStartElement())
                        {
                            benefit = new DataAccess.Benefit();
                            benefit.MemberNumber = member;
                            LoadBenefit(xmlReader, "Benefit", benefit);
                            benefits.Add(benefit);
                        }
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                            done = true;
                        break;
                }
            }
        }

        /// <summary>
        /// DependantNo and BenefitOrder go through Convert.ToInt32, so non-numeric text throws
        /// FormatException and values outside the Int32 range throw OverflowException.
        /// </summary>
        static private void LoadBenefit(XmlReader xmlReader, string closingTag, DataAccess.Benefit benefit)
        {
            bool done = false;

            while (!done && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DependantNo":
                        xmlReader.Read();
                        benefit.DependantNo = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "BenefitName":
                        xmlReader.Read();
                        benefit.BenefitName = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "BenefitDescription":
                        // A self-closing BenefitDescription is skipped. For an open-close pair
                        // with no text, the first Read lands on the end tag and the value is
                        // empty. The second Read is then skipped, so the loop's own Read does not
                        // step over the next sibling.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        benefit.BenefitDescription = xmlReader.Value;
                        if (xmlReader.NodeType != XmlNodeType.EndElement)
                            xmlReader.Read();
                        break;

                    case "BenefitOrder":
                        xmlReader.Read();
                        benefit.BenefitOrder = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    // Unknown children are passed over; only the node named closingTag ends the
                    // benefit.
                    default:
                        if (xmlReader.Name == closingTag)
                            done = true;
                        break;
                }
            }
        }
    }
}
