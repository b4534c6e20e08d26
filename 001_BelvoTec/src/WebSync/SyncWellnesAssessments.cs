/*
 * Builds a SOAP wellness-assessment request for a member, optionally narrowed to one dependant,
 * and sends it through HipService.CallService on a new background thread.
 * ParseAssessmentHistoryResponse is passed to that call as the delegate for parsing the reply. The
 * parser reads the assessment list with forward-only XmlReader loops, building one
 * WellnessAssessment per start element. It then deletes the stored assessments and saves the new
 * list in their place. Both load methods return as soon as the thread starts, so results reach the
 * caller only through the progress delegate and the repository.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using DataAccess;

namespace WebSync
{
    public class SyncWellnesAssessments
    {
        public SyncWellnesAssessments()
        {
        }

        /// <summary>
        /// Adds a DependantNo element after MemberNumber. Both numbers are appended with default
        /// long formatting, so 12345 becomes &lt;MemberNumber&gt;12345&lt;/MemberNumber&gt;.
        /// </summary>
        public static void LoadAssessmentHistory(long EntityNumber, long DependantNo,
                                                 HipService.ShowProgress progress,
                                                 String username, String password)
        {
            String soapString;

            soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<WellnessAssessmentRequest xmlns=\"http://healthfund.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + EntityNumber + "</MemberNumber>" +
                "<DependantNo>" + DependantNo + "</DependantNo>" +
                "</WellnessAssessmentRequest>" +
                "</soapenv:Body></soapenv:Envelope>";

            // The thread is never joined, so the caller does not wait for the reply. Any exception
            // thrown inside CallService is raised on this worker thread, not the caller's.
            Thread thread = new Thread(() =>
                HipService.CallService(soapString, progress,
                                       ParseAssessmentHistoryResponse,
                                       username, password));
            thread.Start();
        }

        /// <summary>
        /// Sends the same envelope without a DependantNo element, so the request names only the
        /// member.
        /// </summary>
        public static void LoadAssessmentHistory(long EntityNumber, 
                                                 HipService.ShowProgress progress,
                                                 String username, String password)
        {
            String soapString;

            soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<WellnessAssessmentRequest xmlns=\"http://healthfund.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + EntityNumber + "</MemberNumber>" +
                "</WellnessAssessmentRequest>" +
                "</soapenv:Body></soapenv:Envelope>";

            Thread thread = new Thread(() =>
                HipService.CallService(soapString, progress,
                                       ParseAssessmentHistoryResponse,
                                       username, password));
            thread.Start();
        }

        /// <summary>
        /// Returns null in every case. Deletion runs only after the whole list is parsed, so a
        /// FormatException from a bad number leaves the stored records as they were. A reply with
        /// no WellnessAssessment elements still clears them.
        /// </summary>
        public static String ParseAssessmentHistoryResponse(XmlReader xmlReader)
        {
            List<WellnessAssessment> WellnessAssessments = new List<WellnessAssessment>();

            // Moves the reader off its initial state onto the first node, so the list loop's own
            // Read starts from there.
            xmlReader.Read();

            LoadWellnessAssessments(xmlReader, "WellnessAssessments", WellnessAssessments);

            MedaidRepository.DeleteWellnessAssessments();

            MedaidRepository.SaveWellnessAssessments(WellnessAssessments);

            return null;
        }

        /// <summary>
        /// Stops at the first node of any type whose name equals closingTag, or at end of input.
        /// Records are appended to the caller's list in document order.
        /// </summary>
        public static void LoadWellnessAssessments(XmlReader xmlReader, String closingTag,
                                              IList<WellnessAssessment> WellnessAssessments)
        {
            WellnessAssessment WellnessAssessment = null;

            Boolean workDone = true;

            while (workDone && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "WellnessAssessment":
                        // The end tag also carries the name WellnessAssessment. This check lets
                        // only the start tag open a new record.
                        if (xmlReader.IsStartElement())
                        {
                            WellnessAssessment = new WellnessAssessment();
                            // The child loop returns with the reader on the record's end tag, so
                            // the next Read here moves past that record.
                            LoadWellnessAssessment(xmlReader, "WellnessAssessment", WellnessAssessment);
                            WellnessAssessments.Add(WellnessAssessment);
                        }
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            workDone = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Each known field takes two Reads: one onto the text node to take its Value, and one onto
        /// the element's end tag. Elements whose names are not listed are passed over by the
        /// default branch.
        /// </summary>
        public static void LoadWellnessAssessment(XmlReader xmlReader, String closingTag,
                                                  WellnessAssessment WellnessAssessment)
        {
            Boolean workDone = true;

            while (workDone && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MemberNumber":
                        xmlReader.Read();
                        // Convert.ToInt64 accepts leading zeros, so "00123" gives 123. Empty or
                        // non-numeric text throws FormatException, which escapes the parse and
                        // stops the save.
                        WellnessAssessment.MemberNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "DependantNo":
                        xmlReader.Read();
                        WellnessAssessment.DependantNo = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "WellnessAssessmentNo":
                        xmlReader.Read();
                        WellnessAssessment.WellnessAssessmentNo = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "AssessmentType":
                        xmlReader.Read();
                        WellnessAssessment.AssessmentType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AssessmentDescription":
                        xmlReader.Read();
                        WellnessAssessment.AssessmentDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AssessmentName":
                        xmlReader.Read();
                        WellnessAssessment.AssessmentName = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "ExternalProviderNumber":
                        xmlReader.Read();
                        WellnessAssessment.ExternalProviderNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "ProviderName":
                        xmlReader.Read();
                        WellnessAssessment.ProviderName = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AssessmentDate":
                        xmlReader.Read();
                        // The date is kept as a plain long exactly as sent, with no date
                        // conversion.
                        WellnessAssessment.AssessmentDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "RiskRating":
                        xmlReader.Read();
                        WellnessAssessment.RiskRating = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "DocumentNumber":
                        xmlReader.Read();
                        WellnessAssessment.DocumentNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    default:
                        // No field element shares the record's name, so the first node matched
                        // here is the record's own end tag.
                        if (xmlReader.Name == closingTag)
                        {
                            workDone = false;
                        }
                        break;
                }
            }
        }     
    }
}
