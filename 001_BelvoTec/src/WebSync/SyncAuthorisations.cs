/*
 * Fetches a member's authorisations from the SOAP service and replaces the locally stored copy
 * with them. AuthorisationsRequest and LoadAuthorisations build a request envelope and hand it to
 * HipService.CallService on a new thread, with ParseMemberAuthorisationsResponse as the callback.
 * The parser walks the response with one shared XmlReader, passing it down through
 * LoadAuthorisations, LoadAuthorisation and the diagnosis and procedure loaders, and each loader
 * stops on its own end tag. Diagnoses and procedures go into flat lists keyed by the parent
 * AuthNumber. All three lists are written to MedaidRepository after the delete calls.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Java.IO;

namespace WebSync
{
		public class SyncAuthorisations
		{
				static long MemberNumber;

				public SyncAuthorisations ()
				{
				}

				public static void AuthorisationsRequest (long memberNumber, HipService.ShowProgress progress, string username, string password)
				{
						// The member number is appended as its decimal text, so 12345 gives
						// <MemberNumber>12345</MemberNumber>. The Version attribute and the header
						// come from WebProperties and WebUtilities.
						string soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body><AuthorisationsRequest xmlns=""http://healthplan.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" + WebUtilities.GetRequestHeader () + "<MemberNumber>" + memberNumber + "</MemberNumber></AuthorisationsRequest></soapenv:Body></soapenv:Envelope>";

						// The caller returns at once; the service call runs on this worker thread,
						// not on the caller's.
						new System.Threading.Thread (delegate() {
								HipService.CallService (soapString, progress, ParseMemberAuthorisationsResponse, username, password);
						}).Start ();				
				}

				public static void LoadAuthorisations (long memberNumber, int dependantNumber, HipService.ShowProgress progress, string username, string password)
				{
						MemberNumber = memberNumber;

						string soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/><soapenv:Body>";
						// Same envelope as AuthorisationsRequest, plus a DependantNo element after
						// the member number.
						soapString += @"<AuthorisationsRequest xmlns=""http://healthplan.example/hip/app"" Version=""" + WebProperties.WsdlVersion + @""">" + WebUtilities.GetRequestHeader () + "<MemberNumber>" + memberNumber + "</MemberNumber><DependantNo>" + dependantNumber + "</DependantNo></AuthorisationsRequest></soapenv:Body></soapenv:Envelope>";

						new System.Threading.Thread (delegate() {
								HipService.CallService (soapString, progress, ParseMemberAuthorisationsResponse, username, password);
						}).Start ();
				}																																												

				/// <summary>
				/// Always returns null. MemberNumber must come before Authorisations in the
				/// response, because each authorisation is stamped with the value read so far; if
				/// it came later, they would all carry 0.
				/// </summary>
				public static string ParseMemberAuthorisationsResponse (XmlReader xmlReader)
				{
						long member = 0;
						IList<DataAccess.Authorisation> authorisations = new List<DataAccess.Authorisation> ();
						IList<DataAccess.AuthorisationDiagnosis> authorisationDiagnoses = new List<DataAccess.AuthorisationDiagnosis> ();
						IList<DataAccess.AuthorisationProcedure> authorisationProcedures = new List<DataAccess.AuthorisationProcedure> ();

						while (xmlReader.Read()) {
								switch (xmlReader.Name) {
								case "MemberNumber":
										// Skips self-closing elements and stray end tags, so
										// member stays 0 rather than Convert failing on empty
										// text.
										if (xmlReader.IsStartElement () && !xmlReader.IsEmptyElement) {
												xmlReader.Read ();
												member = Convert.ToInt64 (xmlReader.Value);			
												xmlReader.Read ();
										}
										break;

								case "Authorisations":
										// An empty Authorisations element leaves the stored data
										// untouched; only a non-empty one triggers the
										// delete-then-save below.
										if (xmlReader.IsStartElement () && !xmlReader.IsEmptyElement) {
												LoadAuthorisations (xmlReader, "Authorisations", member, authorisations, authorisationDiagnoses, authorisationProcedures);

                                                // The whole block is parsed before anything is
                                                // deleted, so an exception from a Convert call
                                                // inside it leaves the stored rows in place.
                                                DataAccess.MedaidRepository.DeleteAuthorisations();
                                                DataAccess.MedaidRepository.DeleteAuthorisationDiagnosesForMember();
                                                DataAccess.MedaidRepository.DeleteAuthorisationProceduresForMember();

                                                DataAccess.MedaidRepository.SaveAuthorisations(authorisations);
                                                DataAccess.MedaidRepository.SaveAuthorisationDiagnoses(authorisationDiagnoses);
                                                DataAccess.MedaidRepository.SaveAuthorisationProcedures(authorisationProcedures);
										}
										break;
								}
						}

						return null;
				}

				/// <summary>
				/// Collects every Authorisation in the block and stamps each with member before
				/// LoadAuthorisation fills it. Diagnoses and procedures found inside go into the
				/// shared lists rather than onto the authorisation object.
				/// </summary>
				public static void LoadAuthorisations (XmlReader xmlReader, string closingTag, long member, IList<DataAccess.Authorisation> authorisations, IList<DataAccess.AuthorisationDiagnosis> authorisationDiagnoses, IList<DataAccess.AuthorisationProcedure> authorisationProcedures)
				{
						bool done = false;

						DataAccess.Authorisation authorisation = null;
						while (!done && xmlReader.Read ()) {
								switch (xmlReader.Name) {
								case "Authorisation":
										if (xmlReader.IsStartElement ()) {
												authorisation = new DataAccess.Authorisation ();
												authorisation.MemberNumber = member;
												LoadAuthorisation (xmlReader, "Authorisation", authorisation, authorisationDiagnoses, authorisationProcedures);
												authorisations.Add (authorisation);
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
				/// Reads one authorisation's fields until the closingTag end element. DependantNo,
				/// FromDate and ToDate use Convert.ToInt32, which throws OverflowException above
				/// 2,147,483,647; AuthNumber uses Int64.
				/// </summary>
				public static void LoadAuthorisation (XmlReader xmlReader, string closingTag, DataAccess.Authorisation authorisation, IList<DataAccess.AuthorisationDiagnosis> authorisationDiagnoses, IList<DataAccess.AuthorisationProcedure> authorisationProcedures)
				{
						bool done = false;

						while (!done && xmlReader.Read ()) {
								switch (xmlReader.Name) {
								case "DependantNo":
										xmlReader.Read ();
										authorisation.DependantNo = Convert.ToInt32 (xmlReader.Value);
										xmlReader.Read ();
										break;

								case "AuthNumber":
										xmlReader.Read ();
										authorisation.AuthNumber = Convert.ToInt64 (xmlReader.Value);
										xmlReader.Read ();
										break;

								case "AuthType":
										xmlReader.Read ();
										authorisation.AuthType = xmlReader.Value;
										xmlReader.Read ();
										break;

								case "AuthTypeDescription":
										xmlReader.Read ();
										authorisation.AuthTypeDescrition = xmlReader.Value;
										xmlReader.Read ();
										break;

								case "FromDate":
										xmlReader.Read ();
										authorisation.FromDate = Convert.ToInt32 (xmlReader.Value);
										xmlReader.Read ();
										break;

								case "ToDate":
										xmlReader.Read ();
										authorisation.ToDate = Convert.ToInt32 (xmlReader.Value);
										xmlReader.Read ();
										break;

								case "Status":
										// For <Status></Status> the single Read lands straight on
										// the end tag, and Status becomes empty. Reading again
										// would step past that end tag onto the next sibling's
										// start, which the loop's Read would then skip, so the
										// extra Read is left out.
										if (!xmlReader.IsEmptyElement) {
												xmlReader.Read ();
												authorisation.Status = xmlReader.Value;
												if (xmlReader.NodeType != XmlNodeType.EndElement)
														xmlReader.Read ();
										}
										break;

								case "Diagnoses":
										if (xmlReader.IsStartElement ()) {
                                                // AuthNumber is taken as it stands at this point, so
                                                // it must come before Diagnoses in the XML;
                                                // otherwise every diagnosis is keyed 0. The same
                                                // holds for Procedures below.
                                                LoadAuthorsiationDiagnoses(xmlReader, "Diagnoses", authorisation.AuthNumber, authorisationDiagnoses);
										}
										break;

								case "Procedures":
										if (xmlReader.IsStartElement ()) {
                                                LoadAuthorsiationProcedures(xmlReader, "Procedures", authorisation.AuthNumber, authorisationProcedures);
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
				/// The Diagnosis case has no start-element check. LoadAuthorisationDiagnosis leaves
				/// the reader on the Diagnosis end tag, and this loop's next Read skips it, so
				/// normally only start tags reach the case.
				/// </summary>
				private static void LoadAuthorsiationDiagnoses(XmlReader xmlReader, string closingTag, long authNumber, IList<DataAccess.AuthorisationDiagnosis> authorisationDiagnoses)
				{
						bool done = false;

						while (!done && xmlReader.Read())
						{
								switch (xmlReader.Name)
								{
								case "Diagnosis":
										DataAccess.AuthorisationDiagnosis authorisationDiagnosis = new DataAccess.AuthorisationDiagnosis();
										authorisationDiagnosis.AuthNumber = authNumber;
										LoadAuthorisationDiagnosis(xmlReader, "Diagnosis", authorisationDiagnosis);
										authorisationDiagnoses.Add(authorisationDiagnosis);
										break;

								default:
										if (xmlReader.Name == closingTag)
												done = true;
										break;                                    
								}
						}
				}

				private static void LoadAuthorsiationProcedures(XmlReader xmlReader, string closingTag, long authNumber, IList<DataAccess.AuthorisationProcedure> authorisationProcedures)
				{
						bool done = false;

						while (!done && xmlReader.Read())
						{
								switch (xmlReader.Name)
								{
								case "Procedure":
										DataAccess.AuthorisationProcedure authorisationProcedure = new DataAccess.AuthorisationProcedure();
										authorisationProcedure.AuthNumber = authNumber;
										LoadAuthorisationProcedure(xmlReader, "Procedure", authorisationProcedure);
										authorisationProcedures.Add(authorisationProcedure);
										break;

								default:
										if (xmlReader.Name == closingTag)
												done = true;
										break;
								}
						}
				}

				private static void LoadAuthorisationDiagnosis(XmlReader xmlReader, string closingTag, DataAccess.AuthorisationDiagnosis authorisationDiagnosis)
				{
						bool done = false;

						while (!done && xmlReader.Read ()) {
								switch (xmlReader.Name) {
								case "DiagnosisLine":
										xmlReader.Read ();
										authorisationDiagnosis.DiagnosisLine = Convert.ToInt64 (xmlReader.Value);			
										xmlReader.Read ();
										break;

								case "DiagnosisCode":
										xmlReader.Read ();
										authorisationDiagnosis.Diagnosis = xmlReader.Value;			
										xmlReader.Read ();
										break;

								// Procedures use the same Description tag. Each loader sees only
								// its own record's children, so the two never mix.
								case "Description":
										xmlReader.Read ();
										authorisationDiagnosis.DiagnosisDescription = xmlReader.Value;
										xmlReader.Read ();
										break;

								default:
										if (xmlReader.Name == closingTag)
												done = true;
										break;
								}
						}		
				}

				/// <summary>
				/// Mirrors LoadAuthorisationDiagnosis for procedure lines. ProcedureLine is read as
				/// Int64 and the code and description as text, and the loop stops on the closingTag
				/// end element.
				/// </summary>
				private static void LoadAuthorisationProcedure(XmlReader xmlReader, string closingTag, DataAccess.AuthorisationProcedure authorisationProcedure)
				{
						bool done = false;

						while (!done && xmlReader.Read ()) {
								switch (xmlReader.Name) {
								case "ProcedureLine":
										xmlReader.Read ();
										authorisationProcedure.ProcedureLine = Convert.ToInt64 (xmlReader.Value);			
										xmlReader.Read ();
										break;

								case "ProcedureCode":
										xmlReader.Read ();
										authorisationProcedure.Procedure = xmlReader.Value;			
										xmlReader.Read ();
										break;

								case "Description":
										xmlReader.Read ();
										authorisationProcedure.ProcedureDescription = xmlReader.Value;
										xmlReader.Read ();
										break;

								default:
										if (xmlReader.Name == closingTag)
												done = true;
										break;
								}
						}		
				}
		}
}
