/*
 * Reads AvailableWellnessAssessment entries from an XML response into Assessment objects.
 * LoadAssessments walks forward until its closing tag. At each AvailableWellnessAssessment start
 * element it creates an Assessment, lets LoadAssessment fill it from the child elements, and
 * appends it to the caller's list. Both methods advance the same XmlReader, so LoadAssessment must
 * return on the entry's end tag for the outer loop to resume at the next sibling.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{
    public class SyncAssessments
    {
        #region Constructors
        public SyncAssessments()
        {
        }
        #endregion

        /// <summary>
        /// The list is only appended to, never cleared. Reading also stops when the reader reaches
        /// the end of the input without meeting closingTag.
        /// </summary>
        public static void LoadAssessments(XmlReader xmlReader, string closingTag, IList<Assessment> Assessments)
        {
            bool readNextNode = true;
            Assessment Assessment = null;
            while (readNextNode && xmlReader.Read())
            {
                if (xmlReader.Name == "AvailableWellnessAssessment")
                {
                    if (xmlReader.IsStartElement())
                    {
                        Assessment = new Assessment();
                        LoadAssessment(xmlReader, "AvailableWellnessAssessment", Assessment);
                        Assessments.Add(Assessment);
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    readNextNode = false;
                }
            }
        }
        /// <summary>
        /// Copies text children into the Assessment by the same pattern each time: Read to the text
        /// node, take Value, then Read onto the end tag. Whitespace and unrecognised elements fall
        /// to default.
        /// </summary>
        public static void LoadAssessment(XmlReader xmlReader, string closingTag, Assessment Assessment)
        {
            bool readNextNode = true;
            while (readNextNode && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MemberNumber":
                        // Only MemberNumber and AssessmentName skip empty elements; the other
                        // cases read straight into the next node without that check.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        Assessment.MemberNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "DependantNo":
                        xmlReader.Read();
                        // Parsed as a 64-bit integer, e.g. <DependantNo>3</DependantNo> gives 3.
                        // Non-numeric text throws FormatException out of both loaders.
                        Assessment.DependantNo = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "AssessmentType":
                        xmlReader.Read();
                        Assessment.AssessmentType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AssessmentName":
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
                        // Uses the same 64-bit conversion as DependantNo.
                        Assessment.OpenWellnessAssessmentNo = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "DisciplineCode":
                        xmlReader.Read();
                        Assessment.DisciplineCode = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        // The loop ends on the AvailableWellnessAssessment end tag passed as
                        // closingTag, with the reader left on it.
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
