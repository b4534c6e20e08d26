/*
 * Turns a stream of AvailableWellnessAssessment elements into DataAccess.Assessment objects.
 * LoadAssessments walks a container element. For each record start it creates an Assessment, lets
 * LoadAssessment fill it from child elements, then appends it to the caller's list. Both methods
 * share one forward-only XmlReader, and each stops on the end element named by closingTag, so the
 * caller's next Read resumes right after that record. Nothing here calls a service or storage; the
 * caller supplies the reader and the list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Java.IO;

namespace WebSync
{
    public class SyncAssessments
    {
        public SyncAssessments()
        {
        }

        #region samples
        /// <summary>
        /// Expects the reader on the start tag of a non-empty container, so that the first node
        /// named closingTag is its end. With a self-closing container the loop would run on into
        /// following siblings until a node with that name appears or input ends.
        /// </summary>
        public static void LoadAssessments(XmlReader xmlReader, string closingTag, IList<DataAccess.Assessment> Assessments)
        {
            bool done = false;

            DataAccess.Assessment tdd = null;
            while (!done && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "AvailableWellnessAssessment":
                        // LoadAssessment leaves the reader on the record's end tag, and the next
                        // Read here steps past it. This check keeps a stray end tag of the same
                        // name from creating an empty record.
                        if (xmlReader.IsStartElement())
                        {
                            tdd = new DataAccess.Assessment();
                            LoadAssessment(xmlReader, "AvailableWellnessAssessment", tdd);
                            Assessments.Add(tdd);
                        }
                        break;

                    default:
                        if (xmlReader.Name == closingTag)
                            done = true;
                        break;
                }
            }
        }

        static public void LoadAssessment(XmlReader xmlReader, string closingTag, DataAccess.Assessment Assessment)
        {
            bool done = false;

            while (!done && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MemberNumber":
                        // An empty MemberNumber, or one whose first Read lands on its end tag,
                        // leaves the property unset. Without this, Convert.ToInt64 would throw
                        // FormatException on the empty text.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        if (xmlReader.NodeType == XmlNodeType.EndElement)
                            break;
                        Assessment.MemberNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "DependantNo":
                        // Each field case reads the same way. The first Read moves from the start
                        // tag to its text node, whose Value is taken. The second moves onto the
                        // end tag, so the loop's own Read passes it. Convert.ToInt64 throws
                        // FormatException for non-numeric text and OverflowException past the long
                        // range.
                        xmlReader.Read();
                        Assessment.DependantNo = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "AssessmentType":
                        xmlReader.Read();
                        Assessment.AssessmentType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AssessmentName":
                        // A self-closing AssessmentName is skipped, leaving the property as it
                        // was.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        Assessment.AssessmentName = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AssessmentDescription":
                        xmlReader.Read();
                        Assessment.AssessmentDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AssessmentSectionName":
                        xmlReader.Read();
                        Assessment.AssessmentSectionName = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AssessmentSectionDescription":
                        xmlReader.Read();
                        Assessment.AssessmentSectionDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "SelfAssessment":
                        xmlReader.Read();
                        Assessment.SelfAssessment = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    
                    case "OpenWellnessAssessmentNo":
                        xmlReader.Read();
                        Assessment.OpenWellnessAssessmentNo = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "DisciplineCode":
                        xmlReader.Read();
                        Assessment.DisciplineCode = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    // Text, whitespace and unknown elements all fall through here; only a node
                    // named closingTag ends the record.
                    default:
                        if (xmlReader.Name == closingTag)
                            done = true;
                        break;
                }
            }
        }
        #endregion
    }
}
