/*
 * Sends wellness assessment requests to a SOAP service and writes the replies into the local store
 * through MedaidRepository. Each public request method builds its envelope string on the calling
 * thread, then starts a new thread that passes it to HipService.CallService and returns at once.
 * Callers hear back only through the ShowProgress delegate they supply and through what the
 * parsers store. Both question-page requests pass ParseWellnesAssessmentResponse as the reply
 * parser; the review request passes ParseSelfAssessmentReviewResponse, and save and submit pass no
 * parser. The parsers walk a forward-only XmlReader, and each nested helper consumes its element
 * up to its own closing tag before returning to its caller.
 */
using System;
using System.Xml;
using System.Net.Http;
using System.Security;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{
    /// <summary>
    /// Every member that does work is static, and the public constructor creates an instance that
    /// holds no state.
    /// </summary>
    public class SyncNewWellnesAssessment
    {
        public SyncNewWellnesAssessment()
        {
        }

        /// <summary>
        /// Requests a new assessment for the member and dependant, beginning at StartDate.
        /// EntityNumber is written into both the MemberNumber and the Entity elements, and
        /// EntityType is always sent as D.
        /// </summary>
        public static void LoadNewAssessment(string EntityNumber, long DependantNo, string AssessmentType, long SectionPage, string StartDate, HipService.ShowProgress progress, string username, string password)
        {
            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><NewWellnessAssessmentRequest xmlns=""http://hip.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" + WebUtilities.GetRequestHeader() + @"<MemberNumber>" + EntityNumber + @"</MemberNumber><DependantNumber>" + DependantNo + @"</DependantNumber><AssessmentType>" + AssessmentType + @"</AssessmentType>";

            // A SectionPage of 0 leaves the element out of the request; any other value, for
            // example 3, is written as <SectionPage>3</SectionPage>.
            if (SectionPage != 0)
                soapString += "<SectionPage>" + SectionPage + @"</SectionPage>";
            
            // StartDate is inserted as the caller formatted it. These closing tags must mirror the
            // order in which the opening tags were built above.
            soapString += "<StartDate>" + StartDate + @"</StartDate><Entity>" + EntityNumber + @"</Entity><EntityType>D</EntityType></NewWellnessAssessmentRequest></soapenv:Body></soapenv:Envelope>";

            // The delegate captures soapString, progress and the credentials, so the finished
            // envelope is fixed before the thread starts.
            ThreadStart newThreadRef = delegate
            {
                HipService.CallService(soapString, "NewWellnessAssessmentRequest", progress, new HipService.ParseXml(ParseWellnesAssessmentResponse), username, password);
            };
            Thread newThread = new Thread(newThreadRef);
            // The thread is started but never joined, so this method returns before the reply
            // arrives, and nothing here waits for the outcome or reports it.
            newThread.Start();
        }

        /// <summary>
        /// Fetches the questions of an existing assessment identified by WellnessAssessmentNo,
        /// optionally limited to one SectionPage. The reply goes through the same parser as a new
        /// assessment, so it clears and refills the same local tables.
        /// </summary>
        public static void LoadOpenAssessment(string EntityNumber, long DependantNo, string AssessmentType, long WellnessAssessmentNo, long SectionPage, HipService.ShowProgress progress, string username, string password)
        {
            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><WellnessAssessmentAnsRequest xmlns=""http://hip.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" + WebUtilities.GetRequestHeader() + @"<MemberNumber>" + EntityNumber + @"</MemberNumber><DependantNumber>" + DependantNo + @"</DependantNumber><AssessmentType>" + AssessmentType + @"</AssessmentType><WellnessAssessmentNo>" + WellnessAssessmentNo + "</WellnessAssessmentNo>";

            if (SectionPage != 0)
                soapString += "<SectionPage>" + SectionPage + @"</SectionPage>";

            // Unlike LoadNewAssessment, this request carries no StartDate, Entity or EntityType
            // elements.
            soapString += "</WellnessAssessmentAnsRequest></soapenv:Body></soapenv:Envelope>";

            ThreadStart newThreadRef = delegate
            {
                HipService.CallService(soapString, "WellnessAssessmentAnsRequest", progress, new HipService.ParseXml(ParseWellnesAssessmentResponse), username, password);
            };
            Thread newThread = new Thread(newThreadRef);
            newThread.Start();
        }

        /// <summary>
        /// Sends the answers held in WellnessAssessmentQuestions, one WellnessAssessmentAnswer
        /// element per qualifying question. No reply parser is passed, so this call writes nothing
        /// to the local database.
        /// </summary>
        public static void SaveOpenAssessment(string EntityNumber, long DependantNo, string AssessmentType, long WellnessAssessmentNo, List<WellnessAssessmentQuestion> WellnessAssessmentQuestions, HipService.ShowProgress progress, string username, string password)
        {
            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/"">" +
                                "<soapenv:Header/>" +
                                "<soapenv:Body>" +
                                  "<EditWellnessAssessmentRequest xmlns=\"http://hip.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                                    WebUtilities.GetRequestHeader() +
                                     "<MemberNumber>" + EntityNumber + "</MemberNumber>" +
                                     "<DependantNumber>" + DependantNo + "</DependantNumber>" +
                                     "<WellnessAssessmentNo>" + WellnessAssessmentNo + "</WellnessAssessmentNo>" +
                                     "<AssessmentType>" + AssessmentType + "</AssessmentType>" +
                                     "<WellnessAssessmentAnswers>";

            // Null entries are dropped, as are questions whose QuestionType is exactly HEADER; a
            // null or empty QuestionType still counts as a question. The comparison is
            // case-sensitive. Example: the types HEADER, empty and X send two answers.
            foreach (WellnessAssessmentQuestion question in WellnessAssessmentQuestions.Where(x => (x != null && (string.IsNullOrEmpty(x.QuestionType) || !x.QuestionType.Equals("HEADER")))))
            {
                // RiskAssessmentNo is always written, so every non-header question produces an
                // answer element even when it has neither an answer nor notes.
                soapString += "<WellnessAssessmentAnswer>" +
                                      "<RiskAssessmentNo>" + question.RiskAssessmentNo + "</RiskAssessmentNo>";

                // An answer of -1 is treated like no answer and its element is omitted.
                // SecurityElement.Escape turns <, >, &, quotes and apostrophes into entities, so
                // a<b goes out as a&lt;b and the envelope stays well-formed.
                if (string.IsNullOrEmpty(question.Answer) == false && question.Answer.Equals("-1") == false)
                    soapString += "<Answer>" + SecurityElement.Escape(question.Answer) + "</Answer>";

                // Notes are sent only when they are non-empty, and they are escaped the same way
                // as the answer.
                if (string.IsNullOrEmpty(question.Notes) == false)
                    soapString += "<Notes>" + SecurityElement.Escape(question.Notes) + "</Notes>";

                 soapString += "</WellnessAssessmentAnswer>";
            }

                       // These closing tags pair with the elements opened before the loop, so an
                       // empty or all-header list still yields an empty WellnessAssessmentAnswers
                       // element.
                       soapString += "</WellnessAssessmentAnswers>" +
                                  "</EditWellnessAssessmentRequest>" +
                                "</soapenv:Body>" +
                              "</soapenv:Envelope>";

            ThreadStart newThreadRef = delegate
            {
                // This CallService overload takes no ParseXml delegate, so the reply is not parsed
                // into local storage.
                HipService.CallService(soapString, "EditWellnessAssessmentRequest", progress, username, password);
            };
            Thread newThread = new Thread(newThreadRef);
            newThread.Start();
        }

        /// <summary>
        /// Submits the assessment identified by WellnessAssessmentNo. The request carries only the
        /// member, dependant, assessment number and type, with no answers.
        /// </summary>
        public static void SubmitSelfAssessment(string EntityNumber, long DependantNo, string AssessmentType, long WellnessAssessmentNo, HipService.ShowProgress progress, string username, string password)
        {
            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/"">" +
                                "<soapenv:Header/>" +
                                "<soapenv:Body>" +
                                  "<SubmitWellnessAssessRequest xmlns=\"http://hip.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                                    WebUtilities.GetRequestHeader() +
                                     "<MemberNumber>" + EntityNumber + "</MemberNumber>" +
                                     "<DependantNumber>" + DependantNo + "</DependantNumber>" +
                                     "<WellnessAssessmentNo>" + WellnessAssessmentNo + "</WellnessAssessmentNo>" +
                                     "<AssessmentType>" + AssessmentType + "</AssessmentType>";
            
            soapString += "</SubmitWellnessAssessRequest>" +
                              "</soapenv:Body>" +
                            "</soapenv:Envelope>";

            ThreadStart newThreadRef = delegate
            {
                HipService.CallService(soapString, "SubmitWellnessAssessRequest", progress, username, password);
            };
            Thread newThread = new Thread(newThreadRef);
            newThread.Start();
        }

        /// <summary>
        /// Requests the review of an assessment by member, dependant and assessment number. The
        /// reply is handed to ParseSelfAssessmentReviewResponse, which stores the review rows.
        /// </summary>
        public static void LoadAssessmentReview(string EntityNumber, long DependantNo, string AssessmentType, long WellnessAssessmentNo, HipService.ShowProgress progress, string username, string password)
        {
            string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><ReviewWellnessAssessRequest xmlns=""http://hip.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" + WebUtilities.GetRequestHeader() + @"<MemberNumber>" + EntityNumber + @"</MemberNumber><DependantNumber>" + DependantNo + @"</DependantNumber><WellnessAssessmentNo>" + WellnessAssessmentNo + "</WellnessAssessmentNo>";

            soapString += "</ReviewWellnessAssessRequest></soapenv:Body></soapenv:Envelope>";

            ThreadStart newThreadRef = delegate
            {
                HipService.CallService(soapString, "ReviewWellnessAssessRequest", progress, new HipService.ParseXml(ParseSelfAssessmentReviewResponse), username, password);
            };
            Thread newThread = new Thread(newThreadRef);
            newThread.Start();
        }

        /// <summary>
        /// Matches the ParseXml delegate shape. It stores the reply through
        /// LoadNewWellnessAssessment and always returns null as its string result.
        /// </summary>
        public static string ParseWellnesAssessmentResponse(XmlReader xmlReader)
        {
            LoadNewWellnessAssessment(xmlReader);

            return null;
        }

        /// <summary>
        /// Works the same way as ParseWellnesAssessmentResponse, but stores the reply as assessment
        /// reviews and also returns null.
        /// </summary>
        public static string ParseSelfAssessmentReviewResponse(XmlReader xmlReader)
        {
            LoadSelfAssessmentReviews(xmlReader);

            return null;
        }

        /*insert open wellness assessment summary in database*/
        public static void LoadNewWellnessAssessment(XmlReader xmlReader)
        {
            List<WellnessAssessmentQuestion> WellnessAssessmentQuestions = new List<WellnessAssessmentQuestion>();

            // One WellnessOpenAssessment collects the header values; any header element missing
            // from the reply leaves its property at the default.
            WellnessOpenAssessment WellnessAssessment = new WellnessOpenAssessment();
            List<WellnessAssessmentDomainValue> WellnessAssessmentDomainValues = new List<WellnessAssessmentDomainValue>();

            // The three Delete calls run before parsing, and the three Save calls run only after
            // the loop. An exception while reading, such as Convert.ToInt64 meeting non-numeric
            // text, therefore comes after the deletes and before any save.
            MedaidRepository.DeleteWellnessOpenAssessments();
            MedaidRepository.DeleteWellnessAssessmentQuestions();
            MedaidRepository.DeleteWellnessAssessmentDomainValues();

            // The loop visits every node, start and end tags alike. Each case tests
            // IsStartElement, because an end tag has the same Name as its start tag and must be
            // ignored.
            while (xmlReader.Read())
            {
                string nodeName = xmlReader.Name;

                switch (nodeName)
                {
                    case "Member":
                        if (xmlReader.IsStartElement())
                        {
                            // On a start tag, this Read moves to the text node whose Value is
                            // taken. The following Read lands on the end tag, which the next loop
                            // iteration steps past.
                            xmlReader.Read();
                            WellnessAssessment.MemberNumber = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                    case "Dependant":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            // Dependant, WellnessAssessmentNo and TotalSectionPages must be
                            // integer text. Convert.ToInt64 throws FormatException on other text
                            // and OverflowException beyond the long range.
                            WellnessAssessment.DependantNo = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                    case "WellnessAssessmentNo":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            WellnessAssessment.WellnessAssessmentNo = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                    case "TotalSectionPages":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            WellnessAssessment.TotalSectionPages = Convert.ToInt64(xmlReader.Value);
                            xmlReader.Read();
                        }
                        break;
                    case "WellnessAssessmentQuestion":
                        if (xmlReader.IsStartElement())
                        {
                            WellnessAssessmentQuestion WellnessAssessmentQuestion = new WellnessAssessmentQuestion();
                            // Each question copies the assessment number read so far.
                            // WellnessAssessmentNo must therefore come before the questions in the
                            // reply; a question seen earlier keeps 0.
                            WellnessAssessmentQuestion.WellnessAssessmentNo = WellnessAssessment.WellnessAssessmentNo;
                            // The helper consumes the whole question, up to its closing tag,
                            // before the question is added to the list.
                            LoadWellnessAssessmentQuestion(xmlReader, "WellnessAssessmentQuestion", WellnessAssessmentQuestion);
                            WellnessAssessmentQuestions.Add(WellnessAssessmentQuestion);
                        }
                        break;
                    case "Domains":
                        if (xmlReader.IsStartElement())
                        {
                            // Values from every Domains element accumulate in the same list, which
                            // is saved in one call after the loop.
                            LoadWellnessAssessmentDomains(xmlReader, "Domains", WellnessAssessmentDomainValues);
                        }
                        break;
                }
            }

            MedaidRepository.SaveWellnessOpenAssessment(WellnessAssessment);
            MedaidRepository.SaveWellnessAssessmentQuestions(WellnessAssessmentQuestions);
            MedaidRepository.SaveWellnessAssessmentDomainValues(WellnessAssessmentDomainValues);
        }

        public static void LoadWellnessAssessmentQuestion(XmlReader xmlReader, string closingTag, WellnessAssessmentQuestion WellnessAssessmentQuestion)
        {
            bool load = true;

            // Reads child elements until the node named closingTag. The field cases expect a text
            // child: the first Read reaches the text, and the second lands on the child's end tag.
            while (load && xmlReader.Read())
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
                    case "QuestionType":
                        xmlReader.Read();
                        WellnessAssessmentQuestion.QuestionType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "SectionPage":
                        xmlReader.Read();
                        // SectionPage and DisplayOrder are parsed as longs, so non-numeric text
                        // throws and ends the whole load.
                        WellnessAssessmentQuestion.SectionPage = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "DisplayOrder":
                        xmlReader.Read();
                        WellnessAssessmentQuestion.DisplayOrder = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Answer":
                        // An empty <Answer/> has no text node or end tag, so reading on would
                        // consume the next element. Breaking here leaves Answer unset instead.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        WellnessAssessmentQuestion.Answer = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Notes":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        WellnessAssessmentQuestion.Notes = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        // Any other child is skipped. The loop stops only at a node named
                        // closingTag, which is the question's end tag, because the caller consumed
                        // its start tag before calling.
                        if (xmlReader.Name == closingTag)
                            load = false;
                        break;
                }
            }
        }

        public static void LoadWellnessAssessmentDomains(XmlReader xmlReader, string closingTag, IList<WellnessAssessmentDomainValue> WellnessAssessmentDomainValues)
        {
            // DomainName carries over from the latest DomainName element to every DomainValues
            // block after it. Before any name has been read, it is an empty string.
            string DomainName = "";
            bool load = true;

            while (load && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DomainName":
                        // Only start tags are handled, because end tags share the same name. Here
                        // continue has the same effect as break, since the switch is the last
                        // statement in the loop.
                        if (xmlReader.IsStartElement() == false)
                            continue;

                        xmlReader.Read();
                        DomainName = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "DomainValues":
                        if (xmlReader.IsStartElement() == false)
                            continue;

                        // Example: <DomainName>X</DomainName> followed by a DomainValues block
                        // with two DomainValue children adds two entries, both named X.
                        LoadWellnessAssessmentDomainValues(xmlReader, "DomainValues", DomainName, WellnessAssessmentDomainValues);
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                            load = false;
                        break;
                }
            }
        }

        private static void LoadWellnessAssessmentDomainValues(XmlReader xmlReader, string closingTag, string DomainName, IList<WellnessAssessmentDomainValue> wellnessAssessmentDomainValues)
        {
            bool load = true;

            while (load && xmlReader.Read())
            {
                // Each DomainValue start tag becomes one entry, and the helper consumes up to that
                // entry's end tag. The loop ends at the DomainValues end tag.
                if (xmlReader.Name == "DomainValue")
                {
                    if (xmlReader.IsStartElement())
                        LoadWellnessAssessmentDomainValue(xmlReader, "DomainValue", DomainName, wellnessAssessmentDomainValues);
                }
                else if (xmlReader.Name == closingTag)
                    load = false;
            }
        }

        private static void LoadWellnessAssessmentDomainValue(XmlReader xmlReader, string closingTag, string domainName, IList<WellnessAssessmentDomainValue> wellnessAssessmentDomainValues)
        {
            // A new value is built for each DomainValue element and is named after the domain that
            // was current when the element was read.
            WellnessAssessmentDomainValue WellnessAssessmentDomainValue = new WellnessAssessmentDomainValue();
            WellnessAssessmentDomainValue.Name = domainName;
            bool load = true;

            while (load && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Value":
                        if (xmlReader.IsStartElement() == false)
                            continue;

                        xmlReader.Read();
                        WellnessAssessmentDomainValue.Value = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Description":
                        if (xmlReader.IsStartElement() == false)
                            continue;

                        xmlReader.Read();
                        WellnessAssessmentDomainValue.Description = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "DisplayOrder":
                        if (xmlReader.IsStartElement() == false)
                            continue;

                        xmlReader.Read();
                        WellnessAssessmentDomainValue.DisplayOrder = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                            load = false;
                        break;
                }
            }

            // The value is appended after the loop ends, so it is added even when some of its
            // child elements were missing.
            wellnessAssessmentDomainValues.Add(WellnessAssessmentDomainValue);
        }

        public static void LoadSelfAssessmentReviews(XmlReader xmlReader)
        {
            List<WellnessAssessmentReview> WellnessAssessmentReviews = new List<WellnessAssessmentReview>();

            // Stored reviews are deleted before parsing, and the collected list is saved in a
            // single call after the reader is exhausted.
            MedaidRepository.DeleteWellnessAssessmentReviews();
            // These header values are copied into each review when its element starts. Member,
            // Dependant and WellnessAssessmentNo must therefore precede the reviews, or the
            // reviews keep the empty string and zeros set here.
            string MemberNumber = "";
            long DependantNo = 0;
            long WellnessAssessmentNo = 0;

            while (xmlReader.Read())
            {
                string nodeName = xmlReader.Name;

                switch (nodeName)
                {
                    case "Member":
                        if (xmlReader.IsStartElement())
                        {
                            xmlReader.Read();
                            MemberNumber = xmlReader.Value;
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
                            WellnessAssessmentReview WellnessAssessmentReview = new WellnessAssessmentReview();
                            WellnessAssessmentReview.MemberNumber = MemberNumber;
                            WellnessAssessmentReview.DependantNo = DependantNo;
                            WellnessAssessmentReview.WellnessAssessmentNo = WellnessAssessmentNo;
                            // The helper reads the review's fields up to its closing tag;
                            // afterwards the filled review is added to the list.
                            LoadSelfAssessmentReview(xmlReader, "WellnessAssessmentReview", WellnessAssessmentReview);
                            WellnessAssessmentReviews.Add(WellnessAssessmentReview);
                        }
                        break;
                }
            }

            MedaidRepository.SaveWellnessAssessmentReviews(WellnessAssessmentReviews);
        }

        public static void LoadSelfAssessmentReview(XmlReader xmlReader, string closingTag, WellnessAssessmentReview WellnessAssessmentReview)
        {
            bool load = true;

            // Unlike the question parser, RiskAssessmentNo and SectionNo are parsed as longs here,
            // while RiskRating and the Is flags are stored as raw text.
            while (load && xmlReader.Read())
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
                        // AnswerDescription and Note may be empty elements. Breaking on them
                        // leaves the property at its default instead of consuming the next
                        // element.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        WellnessAssessmentReview.AnswerDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Note":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        WellnessAssessmentReview.Note = xmlReader.Value;
                        xmlReader.Read();
                        break;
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
                            load = false;
                        break;
                }
            }
        }
    }
}
