/*
 * Builds SOAP envelopes for five wellness-assessment operations: a new assessment, an open
 * assessment, saving its answers, submitting it, and its review. Each envelope is sent from a
 * newly started thread through HipService.CallService, so the calling method returns before any
 * reply arrives. The three load calls pass a parser callback and the save and submit calls pass
 * none. Each parser walks the XmlReader forward with a switch on node names, hands each nested
 * element to a helper that reads on to a node named like its closing tag, clears its repository
 * tables first and saves the filled lists at the end. Header numbers read earlier in the stream
 * are copied onto child rows, so those header elements must come before the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using System.Xml;
using DataAccess;

namespace WebSync
{
    /// <summary>
    /// Holds no state: every member is static and the constructor does nothing, so callers use the
    /// static methods directly.
    /// </summary>
    public class SyncNewWellnesAssessment
    {
        public SyncNewWellnesAssessment()
        {
        }

        /// <summary>
        /// Sends a NewWellnessAssessmentRequest for the member and dependant and passes
        /// ParseWellnesAssessmentResponse as the callback, which replaces the stored open
        /// assessment, its questions and its domain values.
        /// </summary>
        public static void LoadNewAssessment(long EntityNumber, long DependantNo, String AssessmentType,
                                                    long SectionPage, String StartDate,
                                                    HipService.ShowProgress progress,
                                                    String username, String password)
        {
            String soapString;

            // EntityNumber fills both MemberNumber here and the Entity element further down, with
            // EntityType fixed to M.
            soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<NewWellnessAssessmentRequest xmlns=\"http://healthfund.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + EntityNumber + "</MemberNumber>" +
                "<DependantNumber>" + DependantNo  + "</DependantNumber>" +
                "<AssessmentType>" + AssessmentType + "</AssessmentType>";

            // A SectionPage of 0 leaves the element out entirely, so page 0 cannot be requested:
            // SectionPage 3 appends <SectionPage>3</SectionPage>, while SectionPage 0 appends
            // nothing.
            if (SectionPage != 0)
            {
                soapString += "<SectionPage>" + SectionPage + "</SectionPage>";
            }

            // Appended after the optional SectionPage, so the request keeps the element order
            // MemberNumber, DependantNumber, AssessmentType, SectionPage if any, StartDate,
            // Entity, EntityType.
            soapString += "<StartDate>" + StartDate + "</StartDate>" +
                          "<Entity>" + EntityNumber + "</Entity>" +
                          "<EntityType>M</EntityType>" +
                          "</NewWellnessAssessmentRequest>" +
                          "</soapenv:Body></soapenv:Envelope>";

            // The lambda captures the finished soapString and the credentials; the method has no
            // return value and does not wait for the thread, so code needing the data must rely on
            // the progress delegate or the rows the parser writes.
            Thread thread = new Thread(() =>
                HipService.CallService(soapString, progress,
                                       ParseWellnesAssessmentResponse,
                                       username, password));
            thread.Start();
        }

        /// <summary>
        /// Requests an assessment already identified by WellnessAssessmentNo, optionally one
        /// section page. It reuses ParseWellnesAssessmentResponse, so its reply overwrites the same
        /// open-assessment, question and domain-value tables as LoadNewAssessment.
        /// </summary>
        public static void LoadOpenAssessment(long EntityNumber, long DependantNo,
                                                String AssessmentType,
                                                long WellnessAssessmentNo,
                                                long SectionPage,
                                                HipService.ShowProgress progress,
                                                String username, String password)
        {
            String soapString;

            soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<WellnessAssessmentAnsRequest xmlns=\"http://healthfund.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + EntityNumber + "</MemberNumber>" +
                "<DependantNumber>" + DependantNo + "</DependantNumber>" +
                "<AssessmentType>" + AssessmentType + "</AssessmentType>" +
                "<WellnessAssessmentNo>" + WellnessAssessmentNo + "</WellnessAssessmentNo>";

            // Same rule as in LoadNewAssessment: page 0 omits the element.
            if (SectionPage != 0)
            {
                soapString += "<SectionPage>" + SectionPage + "</SectionPage>";
            }

            soapString += "</WellnessAssessmentAnsRequest>" +
                          "</soapenv:Body></soapenv:Envelope>";

            Thread thread = new Thread(() =>
                HipService.CallService(soapString, progress,
                                       ParseWellnesAssessmentResponse,
                                       username, password));
            thread.Start();
        }

        /// <summary>
        /// Sends the answers as an EditWellnessAssessmentRequest with one WellnessAssessmentAnswer
        /// block per non-null question. No parser is passed, so the reply is not written to the
        /// repository by this class. The list itself must not be null, since Where is called on it
        /// directly and throws ArgumentNullException on null.
        /// </summary>
        public static void SaveOpenAssessment(long EntityNumber, long DependantNo,
                                              String AssessmentType, 
                                              long WellnessAssessmentNo,
                                              List<WellnessAssessmentQuestion> WellnessAssessmentQuestions,
                                              HipService.ShowProgress progress,
                                              String username, String password)
        {
            String soapString;

            soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<EditWellnessAssessmentRequest xmlns=\"http://healthfund.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + EntityNumber + "</MemberNumber>" +
                "<DependantNumber>" + DependantNo + "</DependantNumber>" +
                "<WellnessAssessmentNo>" + WellnessAssessmentNo + "</WellnessAssessmentNo>" +
                "<AssessmentType>" + AssessmentType + "</AssessmentType>" +
                "<WellnessAssessmentAnswers>";

            // Null entries are skipped; every other question yields a block even with neither
            // Answer nor Notes, in which case the block carries only RiskAssessmentNo.
            foreach (WellnessAssessmentQuestion WellnessAssessmentQuestion in WellnessAssessmentQuestions.Where(x => x != null))
            {
                soapString += "<WellnessAssessmentAnswer>" +
                              "<RiskAssessmentNo>" + WellnessAssessmentQuestion.RiskAssessmentNo + "</RiskAssessmentNo>";

                // An Answer that is null, empty or exactly "-1" is left out: Answer "-1" for
                // RiskAssessmentNo 7 with no Notes yields just
                // <WellnessAssessmentAnswer><RiskAssessmentNo>7</RiskAssessmentNo></WellnessAssessmentAnswer>.
                if (!String.IsNullOrEmpty(WellnessAssessmentQuestion.Answer) &&
                    !WellnessAssessmentQuestion.Answer.Equals("-1"))
                {
                    // SecurityElement.Escape turns <, >, &, quotes and apostrophes into XML
                    // entities, so free text like "a < b" is sent as "a &lt; b" and the envelope
                    // stays well-formed.
                    soapString += "<Answer>" + SecurityElement.Escape(WellnessAssessmentQuestion.Answer) + "</Answer>";
                }

                // Notes are sent whenever non-empty, whether or not an Answer was sent for the
                // same question.
                if (!String.IsNullOrEmpty(WellnessAssessmentQuestion.Notes))
                {
                    soapString += "<Notes>" + SecurityElement.Escape(WellnessAssessmentQuestion.Notes) + "</Notes>";
                }

                soapString += "</WellnessAssessmentAnswer>";
            }

            soapString += "</WellnessAssessmentAnswers>" +
                          "</EditWellnessAssessmentRequest>" +
                          "</soapenv:Body></soapenv:Envelope>";

            // This CallService overload gets no parser, so nothing from the reply is stored here.
            Thread thread = new Thread(() =>
                HipService.CallService(soapString, progress,
                                       username, password));
            thread.Start();
        }

        /// <summary>
        /// Submits the assessment named by WellnessAssessmentNo with only identifying numbers and
        /// type. Because save and submit each start their own thread, calling this right after
        /// SaveOpenAssessment does not make the save finish first.
        /// </summary>
        public static void SubmitSelfAssessment(long EntityNumber, long DependantNo,
                                                String AssessmentType, long WellnessAssessmentNo,
                                                HipService.ShowProgress progress,
                                                String username, String password)
        {
            String soapString;

            soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<SubmitWellnessAssessRequest xmlns=\"http://healthfund.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + EntityNumber + "</MemberNumber>" +
                "<DependantNumber>" + DependantNo + "</DependantNumber>" +
                "<WellnessAssessmentNo>" + WellnessAssessmentNo + "</WellnessAssessmentNo>" +
                "<AssessmentType>" + AssessmentType + "</AssessmentType>";

            soapString += "</SubmitWellnessAssessRequest>" +
                          "</soapenv:Body></soapenv:Envelope>";

            Thread thread = new Thread(() =>
                HipService.CallService(soapString, progress,
                                       username, password));
            thread.Start();
        }

        /// <summary>
        /// Requests the review rows for one assessment; the reply goes to
        /// ParseSelfAssessmentReviewResponse, which replaces the stored reviews.
        /// </summary>
        public static void LoadAssessmentReview(long EntityNumber, long DependantNo,
                                                String AssessmentType, long WellnessAssessmentNo,
                                                HipService.ShowProgress progress,
                                                String username, String password)
        {
            String soapString;

            soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<ReviewWellnessAssessRequest xmlns=\"http://healthfund.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + EntityNumber + "</MemberNumber>" +
                "<DependantNumber>" + DependantNo + "</DependantNumber>" +
                "<WellnessAssessmentNo>" + WellnessAssessmentNo + "</WellnessAssessmentNo>";

            soapString += "</ReviewWellnessAssessRequest>" +
                          "</soapenv:Body></soapenv:Envelope>";

            Thread thread = new Thread(() =>
                HipService.CallService(soapString, progress,
                                       ParseSelfAssessmentReviewResponse,
                                       username, password));
            thread.Start();
        }

        /// <summary>
        /// Callback for both the new and the open assessment requests: all work is done by
        /// LoadNewWellnessAssessment, and null is always returned because result is never assigned.
        /// </summary>
        public static String ParseWellnesAssessmentResponse(XmlReader xmlReader)
        {
            String result = null;

            LoadNewWellnessAssessment(xmlReader);

            return result;
        }

        /// <summary>
        /// Callback for the review request; like the method above it always returns null and leaves
        /// all work to LoadSelfAssessmentReviews.
        /// </summary>
        public static String ParseSelfAssessmentReviewResponse(XmlReader xmlReader)
        {
            String result = null;

            LoadSelfAssessmentReviews(xmlReader);

            return result;
        }

        /// <summary>
        /// Consumes the whole reader: the loop runs until Read returns false, picking out header
        /// values and handing each WellnessAssessmentQuestion and Domains element to a helper. The
        /// helpers move the reader forward themselves, so this loop resumes after the element they
        /// finished.
        /// </summary>
        public static void LoadNewWellnessAssessment(XmlReader xmlReader)
        {
            List<WellnessAssessmentQuestion> WellnessAssessmentQuestions = 
                new List<WellnessAssessmentQuestion>();
            WellnessOpenAssessment WellnessOpenAssessment = new WellnessOpenAssessment();
            List<WellnessAssessmentDomainValue> WellnessAssessmentDomainValues = 
                new List<WellnessAssessmentDomainValue>();
            
            // All three tables are cleared before parsing, so stored data reflects only this
            // reply; if Convert.ToInt64 throws on a malformed number inside the loop, the saves
            // below never run and the tables stay empty.
            MedaidRepository.DeleteWellnessOpenAssessments();
            MedaidRepository.DeleteWellnessAssessmentQuestions();
            MedaidRepository.DeleteWellnessAssessmentDomainValues();

            while (xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Member":
                        // The check keeps an end-element node named Member, should the loop land
                        // on one, from being parsed as a value.
                        if (xmlReader.IsStartElement())
                        {
                            // The first Read moves from the start tag onto its text node, whose
                            // Value is the number; the second moves onto the end tag so the loop's
                            // next Read passes it. For <Member>1234</Member> MemberNumber becomes
                            // 1234; an element with no text leaves the reader on the end tag with
                            // an empty Value, which Convert.ToInt64 rejects with a
                            // FormatException.
                            xmlReader.Read();
                            WellnessOpenAssessment.MemberNumber = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                    case "Dependant":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            WellnessOpenAssessment.DependantNo = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                    case "WellnessAssessmentNo":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            WellnessOpenAssessment.WellnessAssessmentNo = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                    case "TotalSectionPages":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            WellnessOpenAssessment.TotalSectionPages = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                    // Each question start tag gets a fresh object that the helper fills up to the
                    // question's end tag before it is added.
                    case "WellnessAssessmentQuestion":
                        if (xmlReader.IsStartElement())
                        {
                            WellnessAssessmentQuestion WellnessAssessmentQuestion = 
                                new WellnessAssessmentQuestion();
                            // Copies WellnessAssessmentNo as parsed so far, so questions only
                            // carry the right number if WellnessAssessmentNo precedes them in the
                            // reply.
                            WellnessAssessmentQuestion.WellnessAssessmentNo = WellnessOpenAssessment.WellnessAssessmentNo;
                            LoadWellnessAssessmentQuestion(xmlReader, "WellnessAssessmentQuestion", WellnessAssessmentQuestion);
                            WellnessAssessmentQuestions.Add(WellnessAssessmentQuestion);
                        }
                        break;
                    // Domain values from every Domains element go into one shared list; the helper
                    // tags each value with its domain's name.
                    case "Domains":
                        if (xmlReader.IsStartElement())
                        {
                            LoadWellnessAssessmentDomains(xmlReader, "Domains", WellnessAssessmentDomainValues);
                        }
                        break;
                }
            }

            // Saves run only after the whole reply has been read, in the order assessment,
            // questions, domain values.
            MedaidRepository.SaveWellnessOpenAssessment(WellnessOpenAssessment);
            MedaidRepository.SaveWellnessAssessmentQuestions(WellnessAssessmentQuestions);
            MedaidRepository.SaveWellnessAssessmentDomainValues(WellnessAssessmentDomainValues);
        }

        /// <summary>
        /// Fills one question from the children after its start tag and stops at the first node
        /// named closingTag, which is the question's end tag because the reader starts on the start
        /// tag. Unknown children fall to the default case and are skipped. Numeric children
        /// SectionPage and DisplayOrder go through Convert.ToInt64; the rest are stored as text.
        /// </summary>
        public static void LoadWellnessAssessmentQuestion(XmlReader xmlReader, String closingTag,
                                                            WellnessAssessmentQuestion WellnessAssessmentQuestion)
        {
            Boolean workDone = true;

            // workDone turns false at the closing tag, which ends the loop before another Read and
            // leaves the reader on that end tag for the caller's loop.
            while (workDone && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "RiskAssessmentNo":
                        xmlReader.Read();
                        WellnessAssessmentQuestion.RiskAssessmentNo = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "QuestionText":
                        xmlReader.Read();
                        WellnessAssessmentQuestion.QuestionText = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Domain":
                        xmlReader.Read();
                        WellnessAssessmentQuestion.Domain = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Units":
                        xmlReader.Read();
                        WellnessAssessmentQuestion.Units = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "DataType":
                        xmlReader.Read();
                        WellnessAssessmentQuestion.DataType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "SectionPage":
                        xmlReader.Read();
                        WellnessAssessmentQuestion.SectionPage = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "DisplayOrder":
                        xmlReader.Read();
                        WellnessAssessmentQuestion.DisplayOrder = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Answer":
                        // Answer may be empty. A self-closing <Answer/> is skipped outright. For
                        // <Answer></Answer> the first Read lands straight on the end tag, Value is
                        // an empty string, and the extra Read is withheld so it does not swallow
                        // the next sibling's start tag. For <Answer>Yes</Answer> the extra Read
                        // moves from the text onto the end tag.
                        if (!xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            WellnessAssessmentQuestion.Answer = xmlReader.Value;
                            if (xmlReader.NodeType != XmlNodeType.EndElement)
                            {
                                xmlReader.Read();
                            }
                        }
                        break;
                    case "Notes":
                        // Notes use the same empty-element handling as Answer.
                        if (!xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            WellnessAssessmentQuestion.Notes = xmlReader.Value;
                            if (xmlReader.NodeType != XmlNodeType.EndElement)
                            {
                                xmlReader.Read();
                            }
                        }
                        break;
                    default:
                        // Matches by name only, so any node named closingTag ends the loop,
                        // including a nested child of that name.
                        if (xmlReader.Name == closingTag)
                        {
                            workDone = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads one Domains element. DomainName is remembered and passed down, so each
        /// DomainValues block is tagged with the name that appeared most recently before it.
        /// </summary>
        public static void LoadWellnessAssessmentDomains(XmlReader xmlReader, String closingTag,
                                                            IList<WellnessAssessmentDomainValue> WellnessAssessmentDomainValues)
        {
            // Starts empty, so values read before any DomainName get an empty Name.
            String DomainName = "";
            Boolean workDone = true;

            while (workDone && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DomainName":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            DomainName = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                    case "DomainValues":
                        if (xmlReader.IsStartElement())
                        {
                            LoadWellnessAssessmentDomainValues(xmlReader, "DomainValues", DomainName, WellnessAssessmentDomainValues);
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
        /// Walks one DomainValues element, handing each DomainValue start tag to
        /// LoadWellnessAssessmentDomainValue, and stops at the DomainValues closing tag.
        /// </summary>
        private static void LoadWellnessAssessmentDomainValues(XmlReader xmlReader, String closingTag,
                                                                String DomainName,
                                                                IList<WellnessAssessmentDomainValue> wellnessAssessmentDomainValues)
        {
            Boolean workDone = true;

            while (workDone && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DomainValue":
                        if (xmlReader.IsStartElement())
                        {
                            LoadWellnessAssessmentDomainValue(xmlReader, "DomainValue", DomainName, wellnessAssessmentDomainValues);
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
        /// Builds one domain value from optional Value, Description and DisplayOrder children; a
        /// missing child leaves that property as the new object had it.
        /// </summary>
        private static void LoadWellnessAssessmentDomainValue(XmlReader xmlReader, String closingTag,
                                                                String domainName, 
                                                                IList<WellnessAssessmentDomainValue> wellnessAssessmentDomainValues)
        {
            WellnessAssessmentDomainValue WellnessAssessmentDomainValue = new WellnessAssessmentDomainValue();
            // The name comes from the enclosing Domains element, not from the DomainValue element
            // itself.
            WellnessAssessmentDomainValue.Name = domainName;

            Boolean workDone = true;

            while (workDone && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Value":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            WellnessAssessmentDomainValue.Value = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                    case "Description":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            WellnessAssessmentDomainValue.Description = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                    case "DisplayOrder":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            WellnessAssessmentDomainValue.DisplayOrder = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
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

            // Added after the loop whether it stopped at the closing tag or because the reader ran
            // out of nodes.
            wellnessAssessmentDomainValues.Add(WellnessAssessmentDomainValue);
        }

        /// <summary>
        /// Parses a review reply the same way LoadNewWellnessAssessment parses assessments: clear
        /// the stored reviews, walk the whole reader, then save the collected list.
        /// </summary>
        public static void LoadSelfAssessmentReviews(XmlReader xmlReader)
        {
            List<WellnessAssessmentReview> WellnessAssessmentReviews = 
                new List<WellnessAssessmentReview>();

            MedaidRepository.DeleteWellnessAssessmentReviews();
            
            // Header numbers start at 0 and are copied into each review when its start tag is met,
            // so a review appearing before Member, Dependant or WellnessAssessmentNo keeps 0 in
            // that field.
            Int64 MemberNumber = 0;
            Int64 DependantNo = 0;
            Int64 WellnessAssessmentNo = 0;

            while (xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Member":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            MemberNumber = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                    case "Dependant":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            DependantNo = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                    case "WellnessAssessmentNo":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            WellnessAssessmentNo = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                    case "WellnessAssessmentReview":
                        if (xmlReader.IsStartElement())
                        {
                            WellnessAssessmentReview WellnessAssessmentReview = 
                                new WellnessAssessmentReview();
                            WellnessAssessmentReview.MemberNumber = MemberNumber;
                            WellnessAssessmentReview.DependantNo = DependantNo;
                            WellnessAssessmentReview.WellnessAssessmentNo = WellnessAssessmentNo;
                            LoadSelfAssessmentReview(xmlReader, "WellnessAssessmentReview", WellnessAssessmentReview);
                            WellnessAssessmentReviews.Add(WellnessAssessmentReview);
                        }
                        break;
                }
            }

            MedaidRepository.SaveWellnessAssessmentReviews(WellnessAssessmentReviews);
        }

        /// <summary>
        /// Fills one review from its children, ending at the first node named closingTag.
        /// AnswerDescription and Note may be empty and use the same handling as Answer in
        /// LoadWellnessAssessmentQuestion; RiskAssessmentNo, SectionNo and DisplayOrder are
        /// converted to Int64.
        /// </summary>
        public static void LoadSelfAssessmentReview(XmlReader xmlReader, String closingTag,
                                                    WellnessAssessmentReview WellnessAssessmentReview)
        {
            Boolean workDone = true;

            while (workDone && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "RiskAssessmentNo":
                        xmlReader.Read();
                        WellnessAssessmentReview.RiskAssessmentNo = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "SectionNo":
                        xmlReader.Read();
                        WellnessAssessmentReview.SectionNo = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "QuestionText":
                        xmlReader.Read();
                        WellnessAssessmentReview.QuestionText = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AnswerDescription":
                        if (!xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            WellnessAssessmentReview.AnswerDescription = xmlReader.Value;
                            if (xmlReader.NodeType != XmlNodeType.EndElement)
                            {
                                xmlReader.Read();
                            }
                        }
                        break;
                    case "Note":
                        if (!xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            WellnessAssessmentReview.Note = xmlReader.Value;
                            if (xmlReader.NodeType != XmlNodeType.EndElement)
                            {
                                xmlReader.Read();
                            }
                        }
                        break;
                    // IsAnswered, RiskRating, IsNormal and IsInterventionRequired are kept as raw
                    // text, with no conversion to bool or number.
                    case "IsAnswered":
                        xmlReader.Read();
                        WellnessAssessmentReview.IsAnswered = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "DisplayOrder":
                        xmlReader.Read();
                        WellnessAssessmentReview.DisplayOrder = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "RiskRating":
                        xmlReader.Read();
                        WellnessAssessmentReview.RiskRating = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "IsNormal":
                        xmlReader.Read();
                        WellnessAssessmentReview.IsNormal = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "IsInterventionRequired":
                        xmlReader.Read();
                        WellnessAssessmentReview.IsInterventionRequired = xmlReader.Value;
                        xmlReader.Read();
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
    }
}
