/*
 * Fetches a member's authorisations from the HIP service and stores them locally, together with
 * their diagnoses and procedures. The two request methods build a SOAP envelope as a string and
 * call HipService.CallService on a new thread, passing ParseMemberAuthorisationsResponse as the
 * handler. The parser reads the member number, then descends through Authorisations,
 * Authorisation, Diagnoses or Procedures, and their items. Each loader advances the shared
 * XmlReader until its own closing tag and then returns control to its caller. Diagnoses and
 * procedures are kept in flat lists linked to their authorisation by AuthNumber.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Database.SQLite.Mobile.DataAccess;

namespace Web.Service.Mobile.WebSync
{
    public class SyncAuthorisations
    {
        #region Constructors
        public SyncAuthorisations()
        {
        }
        #endregion
        /// <summary>
        /// Set by the four-argument LoadAuthorisations to the requested member; the parser works
        /// from the MemberNumber in the response instead.
        /// </summary>
        private static string MemberNumber = "";

        /// <summary>
        /// Builds a request carrying only the member number, with no DependantNo element. It
        /// returns as soon as the worker thread starts, so any result or failure is handled through
        /// CallService and never reaches this caller.
        /// </summary>
        public static void AuthorisationsRequest(string memberNumber, HipService.ShowProgress progress, string username, string password)
        {
            // The body is the AuthorisationsRequest element with its Version taken from
            // WebProperties.WsdlVersion. Inside it come the header from
            // WebUtilities.GetRequestHeader and then the member number. Values are concatenated
            // into the XML as given.
            String soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><AuthorisationsRequest xmlns=""http://healthfund.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" +
                        WebUtilities.GetRequestHeader() +
                        "<MemberNumber>" + memberNumber + "</MemberNumber>" +
                        "</AuthorisationsRequest></soapenv:Body></soapenv:Envelope>";

            // CallService runs on a separate thread so the caller is not blocked; the delegate
            // captures soapString, progress and the credentials.
            System.Threading.Thread worker = new System.Threading.Thread(delegate ()
            {
                HipService.CallService(soapString, "AuthorisationsRequest", progress, ParseMemberAuthorisationsResponse, username, password);
            });
            worker.Start();
        }

        /// <summary>
        /// Sends the same request as AuthorisationsRequest plus a DependantNo element, e.g.
        /// dependant 2 adds &lt;DependantNo&gt;2&lt;/DependantNo&gt;. It also records the member in
        /// MemberNumber before starting the thread.
        /// </summary>
        public static void LoadAuthorisations(string memberNumber, int dependantNumber, HipService.ShowProgress progress, string username, string password)
        {
            MemberNumber = memberNumber;
            String soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body>";
            soapString += @"<AuthorisationsRequest xmlns=""http://healthfund.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" +
                        WebUtilities.GetRequestHeader() +
                        "<MemberNumber>" + memberNumber + "</MemberNumber>" +
                        "<DependantNo>" + dependantNumber.ToString() + "</DependantNo>" +
                        "</AuthorisationsRequest></soapenv:Body></soapenv:Envelope>";

            System.Threading.Thread worker = new System.Threading.Thread(delegate ()
            {
                HipService.CallService(soapString, "AuthorisationsRequest", progress, ParseMemberAuthorisationsResponse, username, password);
            });
            worker.Start();
        }

        /// <summary>
        /// Walks the whole response. MemberNumber must appear before Authorisations, because the
        /// member number is captured when the Authorisations element is reached and is still empty
        /// otherwise. Always returns null.
        /// </summary>
        public static string ParseMemberAuthorisationsResponse(XmlReader xmlReader)
        {
            string memberNumber = "";
            IList<Authorisation> authorisations = new List<Authorisation>();
            IList<AuthorisationDiagnosis> authorisationDiagnoses = new List<AuthorisationDiagnosis>();
            IList<AuthorisationProcedure> authorisationProcedures = new List<AuthorisationProcedure>();
            while (xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "MemberNumber":
                        // IsStartElement and the empty check skip the MemberNumber end tag and
                        // <MemberNumber/>, neither of which has text to read.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            xmlReader.Read();
                            memberNumber = xmlReader.Value;
                            xmlReader.Read();
                        }
                        break;
                    case "Authorisations":
                        // Only a non-empty Authorisations element leads to the delete and save
                        // calls. With <Authorisations/>, or with no such element, none of those
                        // calls run.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            LoadAuthorisations(xmlReader, "Authorisations", memberNumber, authorisations, authorisationDiagnoses, authorisationProcedures);
                            // The three delete calls run before the three saves; swapping the
                            // order would let the deletes act on the rows just saved.
                            MedaidRepository.DeleteAuthorisations();
                            MedaidRepository.DeleteAuthorisationDiagnosesForMember();
                            MedaidRepository.DeleteAuthorisationProceduresForMember();
                            MedaidRepository.SaveAuthorisations(authorisations);
                            MedaidRepository.SaveAuthorisationDiagnoses(authorisationDiagnoses);
                            MedaidRepository.SaveAuthorisationProcedures(authorisationProcedures);
                        }
                        break;
                }
            }
            return null;
        }
        /// <summary>
        /// Creates one Authorisation per Authorisation start element, stamps it with the member
        /// number from the response and appends it. Its diagnoses and procedures go into the shared
        /// lists rather than onto the object.
        /// </summary>
        public static void LoadAuthorisations(XmlReader xmlReader, string closingTag, string member, IList<Authorisation> authorisations, IList<AuthorisationDiagnosis> authorisationDiagnoses, IList<AuthorisationProcedure> authorisationProcedures)
        {
            bool readNextNode = true;
            Authorisation authorisation = null;
            while (readNextNode && xmlReader.Read())
            {
                if (xmlReader.Name == "Authorisation")
                {
                    if (xmlReader.IsStartElement())
                    {
                        authorisation = new Authorisation();
                        authorisation.MemberNumber = member;
                        LoadAuthorisation(xmlReader, "Authorisation", authorisation, authorisationDiagnoses, authorisationProcedures);
                        authorisations.Add(authorisation);
                    }
                }
                else if (xmlReader.Name == closingTag)
                {
                    readNextNode = false;
                }
            }
        }
        /// <summary>
        /// Fills one Authorisation from its children. Diagnoses and Procedures are handed to their
        /// own loaders, which consume everything up to their end tags, so the inner Description
        /// elements never reach this switch.
        /// </summary>
        public static void LoadAuthorisation(XmlReader xmlReader, string closingTag, Authorisation authorisation, IList<AuthorisationDiagnosis> authorisationDiagnoses, IList<AuthorisationProcedure> authorisationProcedures)
        {
            bool readNextNode = true;
            while (readNextNode && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DependantNo":
                        xmlReader.Read();
                        // DependantNo, FromDate and ToDate are parsed as 32-bit integers and
                        // AuthNumber as 64-bit, e.g. <AuthNumber>1001</AuthNumber> gives 1001.
                        // Non-numeric text throws FormatException out through the parser.
                        authorisation.DependantNo = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "AuthNumber":
                        xmlReader.Read();
                        authorisation.AuthNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "AuthType":
                        xmlReader.Read();
                        authorisation.AuthType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "AuthTypeDescription":
                        xmlReader.Read();
                        authorisation.AuthTypeDescrition = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "FromDate":
                        xmlReader.Read();
                        authorisation.FromDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "ToDate":
                        xmlReader.Read();
                        authorisation.ToDate = Convert.ToInt32(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "Status":
                        // Status is the only field here that checks for an empty element; an empty
                        // <Status/> leaves the field unset instead of reading the next node.
                        if (xmlReader.IsEmptyElement)
                            break;
                        xmlReader.Read();
                        authorisation.Status = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Diagnoses":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            // Passes authorisation.AuthNumber as it stands at this point, so
                            // AuthNumber must come before Diagnoses inside the Authorisation.
                            // Otherwise the diagnoses are linked to whatever value the field held.
                            LoadAuthorsiationDiagnoses(xmlReader, "Diagnoses", authorisation.AuthNumber, authorisationDiagnoses);
                        }
                        break;
                    case "Procedures":
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            // The same ordering rule as Diagnoses applies: AuthNumber has to
                            // precede Procedures for the link to be right.
                            LoadAuthorsiationProcedures(xmlReader, "Procedures", authorisation.AuthNumber, authorisationProcedures);
                        }
                        break;
                    default:
                        // closingTag is Authorisation; reaching its end tag hands the reader back
                        // to LoadAuthorisations.
                        if (xmlReader.Name == closingTag)
                        {
                            readNextNode = false;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Adds one AuthorisationDiagnosis per Diagnosis element, pre-set with the parent's
        /// AuthNumber, and stops at the Diagnoses end tag.
        /// </summary>
        private static void LoadAuthorsiationDiagnoses(XmlReader xmlReader, string closingTag, long authNumber, IList<AuthorisationDiagnosis> authorisationDiagnoses)
        {
            bool readNextNode = true;
            while (readNextNode && xmlReader.Read())
            {
                // There is no IsStartElement check here; the inner loader consumes the matching
                // Diagnosis end tag, so only start tags normally arrive.
                if (xmlReader.Name == "Diagnosis")
                {
                    AuthorisationDiagnosis authorisationDiagnosis = new AuthorisationDiagnosis();
                    authorisationDiagnosis.AuthNumber = authNumber;
                    LoadAuthorisationDiagnosis(xmlReader, "Diagnosis", authorisationDiagnosis);
                    authorisationDiagnoses.Add(authorisationDiagnosis);
                }
                else if (xmlReader.Name == closingTag)
                {
                    readNextNode = false;
                }
            }
        }
        /// <summary>
        /// Mirrors LoadAuthorsiationDiagnoses for Procedure elements and ends at the Procedures end
        /// tag.
        /// </summary>
        private static void LoadAuthorsiationProcedures(XmlReader xmlReader, string closingTag, long authNumber, IList<AuthorisationProcedure> authorisationProcedures)
        {
            bool readNextNode = true;
            while (readNextNode && xmlReader.Read())
            {
                if (xmlReader.Name == "Procedure")
                {
                    AuthorisationProcedure authorisationProcedure = new AuthorisationProcedure();
                    authorisationProcedure.AuthNumber = authNumber;
                    LoadAuthorisationProcedure(xmlReader, "Procedure", authorisationProcedure);
                    authorisationProcedures.Add(authorisationProcedure);
                }
                else if (xmlReader.Name == closingTag)
                {
                    readNextNode = false;
                }
            }
        }
        /// <summary>
        /// Reads DiagnosisLine as a 64-bit integer and the code and description as text, stopping
        /// on the Diagnosis end tag.
        /// </summary>
        private static void LoadAuthorisationDiagnosis(XmlReader xmlReader, string closingTag, AuthorisationDiagnosis authorisationDiagnosis)
        {
            bool readNextNode = true;
            while (readNextNode && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "DiagnosisLine":
                        xmlReader.Read();
                        authorisationDiagnosis.DiagnosisLine = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "DiagnosisCode":
                        xmlReader.Read();
                        authorisationDiagnosis.Diagnosis = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Description":
                        xmlReader.Read();
                        authorisationDiagnosis.DiagnosisDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            readNextNode = false;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Follows the same pattern for a procedure: ProcedureLine is parsed as a 64-bit integer,
        /// the code and description are kept as text, and the loop ends on the Procedure end tag.
        /// </summary>
        private static void LoadAuthorisationProcedure(XmlReader xmlReader, string closingTag, AuthorisationProcedure authorisationProcedure)
        {
            bool readNextNode = true;
            while (readNextNode && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "ProcedureLine":
                        xmlReader.Read();
                        authorisationProcedure.ProcedureLine = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "ProcedureCode":
                        xmlReader.Read();
                        authorisationProcedure.Procedure = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "Description":
                        xmlReader.Read();
                        authorisationProcedure.ProcedureDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    default:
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
