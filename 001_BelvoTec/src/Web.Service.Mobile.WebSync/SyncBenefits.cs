/*
 * Requests a member's benefits from the HIP service and saves what comes back. BenefitsRequest and
 * Load build a SOAP BenefitsRequest envelope, Load adding a DependantNo. Both call
 * HipService.CallService on a new thread with ParseMemberBenefitsResponse as the handler. The
 * parser picks up the response's member number. LoadBenefits and LoadBenefit then advance the same
 * XmlReader through each Benefit element, building a list that is passed to
 * MedaidRepository.SaveBenefits.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{
    public class SyncBenefits
    {
        #region Constructors
        public SyncBenefits()
        { }
        #endregion
        /// <summary>
        /// Written by Load before each request; the parser takes the member number from the
        /// response rather than from this field.
        /// </summary>
        private static string MemberNumber = "";

        /// <summary>
        /// Returns once the worker thread starts; the response is dealt with by the parse handler,
        /// not by this method.
        /// </summary>
        public static void BenefitsRequest(string memberNumber, HipService.ShowProgress progress, string username, string password)
        {
            String soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><BenefitsRequest xmlns=""http://healthfund.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" +
                        WebUtilities.GetRequestHeader() +
                        "<MemberNumber>" + memberNumber + "</MemberNumber>" +
                        "</BenefitsRequest></soapenv:Body></soapenv:Envelope>";

            // The thread captures soapString, progress and the credentials, so the service call
            // runs without blocking the caller.
            System.Threading.Thread worker = new System.Threading.Thread(delegate ()
            {
                HipService.CallService(soapString, "BenefitsRequest", progress, ParseMemberBenefitsResponse, username, password);
            });
            worker.Start();
        }
        /// <summary>
        /// Adds the dependant to the request after the member number, e.g. dependant 1 adds
        /// &lt;DependantNo&gt;1&lt;/DependantNo&gt;.
        /// </summary>
        public static void Load(string memberNumber, int dependantNumber, HipService.ShowProgress progress, string username, string password)
        {
            MemberNumber = memberNumber;
            String soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><BenefitsRequest xmlns=""http://healthfund.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" +
                        WebUtilities.GetRequestHeader() +
                        "<MemberNumber>" + memberNumber + "</MemberNumber>" +
                        "<DependantNo>" + dependantNumber.ToString() + "</DependantNo>" +
                        "</BenefitsRequest></soapenv:Body></soapenv:Envelope>";

            System.Threading.Thread worker = new System.Threading.Thread(delegate ()
            {
                HipService.CallService(soapString, "BenefitsRequest", progress, ParseMemberBenefitsResponse, username, password);
            });
            worker.Start();
        }

        /// <summary>
        /// MemberNumber must precede Benefits in the response, because its value is read before
        /// LoadBenefits stamps each Benefit; otherwise the benefits carry an empty member number.
        /// Always returns null.
        /// </summary>
        public static string ParseMemberBenefitsResponse(XmlReader xmlReader)
        {
            string memberNumber = "";
            IList<Benefit> benefits = new List<Benefit>();
            while (xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MemberNumber":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            memberNumber = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                    case "Benefits":
                        // The IsStartElement and empty checks keep an end tag or an empty
                        // <Benefits/> from triggering a parse or a save.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadBenefits(xmlReader, "Benefits", memberNumber, benefits);
                            // No delete call comes before this save, unlike the authorisation
                            // sync; whether old benefits remain depends on what SaveBenefits does
                            // with existing rows.
                            MedaidRepository.SaveBenefits(benefits);
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates a Benefit per Benefit start element, stamped with the member number, and appends
        /// it to the caller's list. Stops at the closingTag element or at the end of input.
        /// </summary>
        public static void LoadBenefits(XmlReader xmlReader, string closingTag, string member, IList<Benefit> benefits)
        {
            bool readNextNode = true;
            Benefit benefit = null;
            while (readNextNode && xmlReader.Read())
            {
                if (xmlReader.Name == "Benefit")
                {
                    if (xmlReader.IsStartElement())
                    {
                        benefit = new Benefit();
                        benefit.MemberNumber = member;
                        LoadBenefit(xmlReader, "Benefit", benefit);
                        benefits.Add(benefit);
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    readNextNode = false;
                }
            }
        }
        /// <summary>
        /// Each field has three guards: it must be a start tag, it must not be empty, and its first
        /// child must be a text node. Only then is Value copied and the reader moved onto the end
        /// tag.
        /// </summary>
        private static void LoadBenefit(XmlReader xmlReader, string closingTag, Benefit benefit)
        {
            bool readNextNode = true;
            while (readNextNode && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DependantNo":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            // If the child is not text, e.g. a comment, the field keeps its value
                            // and the reader stays on that node for the next loop iteration.
                            if (xmlReader.NodeType == XmlNodeType.Text)
                            {
                                // <DependantNo>2</DependantNo> gives 2; non-numeric text throws
                                // FormatException out through ParseMemberBenefitsResponse.
                                benefit.DependantNo = Convert.ToInt32(xmlReader.Value);
                                xmlReader.Read();
                            }
                        }
                        break;
                    case "BenefitName":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            if (xmlReader.NodeType == XmlNodeType.Text)
                            {
                                benefit.BenefitName = xmlReader.Value;
                                xmlReader.Read();
                            }
                        }
                        break;
                    case "BenefitDescription":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            if (xmlReader.NodeType == XmlNodeType.Text)
                            {
                                benefit.BenefitDescription = xmlReader.Value;
                                xmlReader.Read();
                            }
                        }
                        break;
                    case "BenefitOrder":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            if (xmlReader.NodeType == XmlNodeType.Text)
                            {
                                // BenefitOrder is parsed as a 32-bit integer in the same way.
                                benefit.BenefitOrder = Convert.ToInt32(xmlReader.Value);
                                xmlReader.Read();
                            }
                        }
                        break;
                    default:
                        // Ends on the Benefit end tag and returns control to LoadBenefits with the
                        // reader on it.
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
