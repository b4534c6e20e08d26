/*
 * Requests a member's wellness assessment history over SOAP and replaces the locally stored
 * assessments with the reply. Each LoadAssessmentHistory overload builds a request envelope, then
 * starts a new thread that passes the envelope, progress callback, credentials and
 * ParseAssessmentHistoryResponse to CallService. The parser walks the reply with a forward-only
 * XmlReader. LoadWellnessAssessments collects records until its closing tag and hands each record
 * to LoadWellnessAssessment, which fills fields until the record's own closing tag. Stored
 * assessments are deleted and the new list saved only after parsing finishes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;
using Newtonsoft.Json;
using static Web.Service.Mobile.WebSync.HipService;

namespace Web.Service.Mobile.WebSync {
    public class SyncWellnesAssessments {

        public SyncWellnesAssessments() {
        }

        /// <summary>
        /// Returns as soon as the thread starts, so the caller learns nothing of the outcome here;
        /// any result reaches it only through whatever CallService does with progress.
        /// </summary>
        public static void LoadAssessmentHistory(string EntityNumber,long DependantNo, ShowProgress progress, string username, string password) {

            // The values are concatenated without escaping, so EntityNumber must already be valid
            // XML text. DependantNo is written with the long's default ToString, for example 2
            // becomes <DependantNo>2</DependantNo>.
            string soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                                "<soapenv:Header/><soapenv:Body>" +
                                "<WellnessAssessmentRequest xmlns=\"http://branedex.co.za/hip/app\"" +
                                " Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader() +
                                "<MemberNumber>" + EntityNumber + "</MemberNumber>" +
                                "<DependantNo>" + DependantNo + "</DependantNo>" +
                                "</WellnessAssessmentRequest>" +
                                "</soapenv:Body></soapenv:Envelope>";

            new System.Threading.Thread(new System.Threading.ThreadStart(delegate ()
            {
                CallService(soapString, "WellnessAssessmentRequest", progress, ParseAssessmentHistoryResponse, username, password);
            })).Start();
        }


        /// <summary>
        /// Same request without a DependantNo element, so the request carries only the member
        /// number.
        /// </summary>
        public static void LoadAssessmentHistory(string EntityNumber, ShowProgress progress, string username, string password) {

            string soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                                "<soapenv:Header/><soapenv:Body>" +
                                "<WellnessAssessmentRequest xmlns=\"http://branedex.co.za/hip/app\"" +
                                " Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader() +
                                "<MemberNumber>" + EntityNumber + "</MemberNumber>" +
                                "</WellnessAssessmentRequest>" +
                                "</soapenv:Body></soapenv:Envelope>";

            new System.Threading.Thread(new System.Threading.ThreadStart(delegate ()
            {
                CallService(soapString, "WellnessAssessmentRequest", progress, ParseAssessmentHistoryResponse, username, password);
            })).Start();
        }

        /// <summary>
        /// The first Read moves the reader off its starting position before collecting starts.
        /// Returns null in every case.
        /// </summary>
        public static string ParseAssessmentHistoryResponse(System.Xml.XmlReader xmlReader) {
            List<WellnessAssessment> wellnessAssessments = new List<WellnessAssessment>();
            xmlReader.Read();
            LoadWellnessAssessments(xmlReader, "WellnessAssessments", wellnessAssessments);
            // Delete comes after a full parse, so a parse that throws leaves the earlier stored
            // assessments in place. A reply with no records still clears them and saves an empty
            // list.
            MedaidRepository.DeleteWellnessAssessments();
            MedaidRepository.SaveWellnessAssessments(wellnessAssessments);

            return null;
        }

        /// <summary>
        /// Stops at the first node, start or end, whose name equals closingTag, or when the reader
        /// runs out. Nodes with any other name are skipped.
        /// </summary>
        public static void LoadWellnessAssessments(System.Xml.XmlReader xmlReader, string closingTag, IList<WellnessAssessment> WellnessAssessments)
        {
            bool found = true;
            WellnessAssessment wellnessAssessment = null;

            while (found && xmlReader.Read())
            {
                if (xmlReader.Name == "WellnessAssessment")
                {
                    // Only a start tag begins a record. The matching end tag is normally consumed
                    // inside LoadWellnessAssessment, which stops on it.
                    if (xmlReader.IsStartElement())
                    {
                        // A fresh object per record keeps each entry in the list independent.
                        wellnessAssessment = new WellnessAssessment();
                        LoadWellnessAssessment(xmlReader, "WellnessAssessment", wellnessAssessment);
                        WellnessAssessments.Add(wellnessAssessment);
                    }
                }
                else
                {
                    if (xmlReader.Name == closingTag)
                    {
                        found = false;
                    }
                }
            }
        }

        /// <summary>
        /// Each field case assumes the reader sits on the field's start tag. The first Read moves
        /// to the text node whose Value is taken, and the second moves onto the end tag. The loop's
        /// next Read then reaches the following field. For
        /// &lt;DocumentNumber&gt;42&lt;/DocumentNumber&gt; this stores 42.
        /// </summary>
        public static void LoadWellnessAssessment(System.Xml.XmlReader xmlReader, string closingTag, WellnessAssessment WellnessAssessment) {

            bool found = true;

            while (found && xmlReader.Read()) {

                switch (xmlReader.Name) {

                    case "MemberNumber":
                        xmlReader.Read();
                        WellnessAssessment.MemberNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;

                    case "DependantNo":
                        xmlReader.Read();
                        // Convert.ToInt64 throws on text that is not a whole number, for example
                        // an empty or self-closing element. The exception aborts the whole parse
                        // before anything is deleted or saved.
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

                    // Unrecognised elements and whitespace land here and are ignored. The loop
                    // ends only on a node named closingTag or at the end of input.
                    default:

                        if (xmlReader.Name == closingTag) {

                            found = false;
                        }
                        break;
                }
            }
        }        
    }
}
