/*
 * Reads wellness assessment results from XML into WellnessResult objects with a forward-only
 * XmlReader. LoadWellnessResults scans a list section, and at each opening
 * WellnessAssessmentResult tag it hands the shared reader to LoadWellnessResult. That method fills
 * one object field by field and returns with the reader on the result's end tag, and the outer
 * loop resumes from there. The reader's position is the only state the two methods share. Each
 * method stops when it meets its closing tag name, or when the input ends.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;
using Newtonsoft.Json;
using static Web.Service.Mobile.WebSync.HipService;

namespace Web.Service.Mobile.WebSync {
    public class SyncWellnessResults {

        public SyncWellnessResults() {
        }

        /// <summary>
        /// Appends one WellnessResult per opening WellnessAssessmentResult tag to wellnessResults,
        /// in document order, and keeps any entries already in the list. Reading stops at the first
        /// other node named closingTag, or at the end of input if none appears.
        /// </summary>
        public static void LoadWellnessResults(System.Xml.XmlReader xmlReader, string closingTag, IList<WellnessResult> wellnessResults) {

            bool found = true;
            WellnessResult wellnessResult = null;

            while (found && xmlReader.Read()) {

                if (xmlReader.Name == "WellnessAssessmentResult") {

                    // IsStartElement lets only an opening tag create a new result, so a stray end
                    // tag with this name adds no empty object.
                    if (xmlReader.IsStartElement()) {

                        wellnessResult = new WellnessResult();
                        // LoadWellnessResult returns positioned on </WellnessAssessmentResult>, so
                        // the next Read here moves to the following sibling. If it throws, the Add
                        // below is skipped and the list never gets the half-filled object.
                        LoadWellnessResult(xmlReader, "WellnessAssessmentResult", wellnessResult);
                        wellnessResults.Add(wellnessResult);
                    }
                } else {
                    // Only nodes not named WellnessAssessmentResult are tested, so closingTag must
                    // differ from that name or this check can never end the loop.
                    if (xmlReader.Name == closingTag) {

                        found = false;
                    }
                }
            }
        }

        /// <summary>
        /// Fills wellnessResult from the child elements up to the end tag named closingTag, and
        /// leaves the reader on that end tag. Elements without a case are passed over node by node,
        /// so their own children are still matched against these names.
        /// </summary>
        public static void LoadWellnessResult(System.Xml.XmlReader xmlReader, string closingTag, WellnessResult wellnessResult) {

            bool found = true;

            // Each leaf case consumes three nodes. The start tag matches here, the first Read
            // lands on the text whose Value is taken, and the second Read lands on the end tag,
            // which the loop's next Read then steps past.
            while (found && xmlReader.Read()) {

                switch (xmlReader.Name) {

                    case "WellnessAssessmentNo":
                        xmlReader.Read();
                        // Convert.ToInt64 throws FormatException on text that isn't a whole
                        // number, such as "12.5", and the exception leaves the method with the
                        // result only partly filled.
                        wellnessResult.WellnessAssessmentNo = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "RiskAssessmentNo":
                        xmlReader.Read();
                        wellnessResult.RiskAssessmentNo = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "MemberNumber":
                        xmlReader.Read();
                        wellnessResult.MemberNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "DependantNo":
                        xmlReader.Read();
                        wellnessResult.DependantNo = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "ResultName":
                        xmlReader.Read();
                        wellnessResult.ResultName = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "ResultType":
                        xmlReader.Read();
                        wellnessResult.ResultType = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "ResultValue":
                        xmlReader.Read();
                        wellnessResult.ResultValue = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "ResultDate":
                        xmlReader.Read();
                        // ResultDate is kept as the raw 64-bit number the text gives, with no date
                        // parsing here.
                        wellnessResult.ResultDate = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;

                    case "Units":
                        // An empty element such as <Units/> has no text and no end tag, so reading
                        // on would pick up the next sibling's start tag. Breaking out leaves the
                        // field as it was. Every case from Units onward is guarded this way, while
                        // the cases above it expect text.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        wellnessResult.Units = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "UnitsDescription":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        wellnessResult.UnitsDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "RiskRating":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        wellnessResult.RiskRating = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "Message":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        wellnessResult.Message = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "SubResultName1":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        wellnessResult.SubResultName1 = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "SubResultValue1":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        wellnessResult.SubResultValue1 = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "SubResultUnit1":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        wellnessResult.SubResultUnit1 = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "SubResultName2":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        wellnessResult.SubResultName2 = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "SubResultValue2":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        wellnessResult.SubResultValue2 = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "SubResultUnit2":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        wellnessResult.SubResultUnit2 = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "History":
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        wellnessResult.History = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    default:

                        // The closing check lives in default, so closingTag must not equal any
                        // name handled above; otherwise it would be read as a field instead of
                        // ending the loop.
                        if (xmlReader.Name == closingTag) {

                            found = false;
                        }
                        break;
                }
            }
        }
    }
}
