/*
 * Builds SOAP requests for the app's self-service actions and sends them, mostly on a new
 * background thread so the caller returns at once. Request XML is put together in one of three
 * ways: by string concatenation with EscapeXml on caller values, by an XmlWriter over
 * Utf8StringWriter, or by converting a request model through JSON. Version, source and header data
 * come from WebProperties and WebUtilities. Asynchronous methods pass the finished envelope to
 * HipService.CallService with the caller's progress callback, and searches and URL lookups also
 * pass a parse method that reads the XmlReader response. Contact changes update local flags,
 * alerts and the stored entity only after the service answers SUCCESS, and provider parsing
 * depends on the static searchType that SetSearchType sets beforehand.
 */
using System;
using System.Collections;
using System.Xml;
using System.Net;
using System.IO;
using Android.Content;
using System.Collections.Generic;
using BelvoTec;
using Newtonsoft.Json;
using Web.Service.Mobile.RequestModels;
using Database.SQLite.Mobile.DataAccess;
using System.Text;

namespace Web.Service.Mobile.WebSync
{
    /// <summary>
    /// All members are static, and the only shared state is searchType, so creating an instance
    /// changes nothing about how requests are built or sent.
    /// </summary>
    public class SyncSelfService
    {
        public SyncSelfService ()
        {   
        }
        /// <summary>
        /// StringWriter reports UTF-16 as its Encoding by default, and XmlWriter.Create takes the
        /// encoding for the XML declaration from the writer it wraps. Overriding Encoding makes
        /// WriteStartDocument emit encoding="utf-8", although the text itself is still held in a
        /// .NET string.
        /// </summary>
        public class Utf8StringWriter : StringWriter
        {
            public override System.Text.Encoding Encoding
            {
                get { return System.Text.Encoding.UTF8; }
            }
        }

        /// <summary>
        /// Returns as soon as the worker thread starts, so the outcome reaches the caller only
        /// through progress. The envelope is finished on the calling thread, and the lambda
        /// captures that completed string, so the arguments are not read again after the return.
        /// </summary>
        public static void MemberCardRequest(string memberNumber, string reqEntityNumber, string reqEntityType, HipService.ShowProgress progress, string username, string password)
        {
            // Caller values pass through EscapeXml so that markup characters cannot break the
            // element structure: a member number 12&3 is sent as 12&amp;3. The WebProperties
            // values and the request header are inserted as they are.
            string soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<MemberCardRequest xmlns=\"http://services.example/hip/app\" " +
                "Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<Source>" + WebProperties.Name + "</Source>" +
                "<MemberNumber>" + EscapeXml(memberNumber) + "</MemberNumber>" +
                "<ReqEntityNumber>" + EscapeXml(reqEntityNumber) + "</ReqEntityNumber>" +
                "<ReqEntityType>" + EscapeXml(reqEntityType) + "</ReqEntityType>" +
                "</MemberCardRequest>" +
                "</soapenv:Body>" +
                "</soapenv:Envelope>";
            // A new Thread is started for each call and is never joined, so several requests can
            // be in flight at once and can finish in any order.
            new System.Threading.Thread(() =>
            {
               HipService.CallService(soapString, "MemberCardRequest", progress, username, password);
            }).Start();
        }

        /// <summary>
        /// Follows the same pattern as MemberCardRequest but adds Insurer from WebProperties. The
        /// entity is named twice: by its own number and type, and by the requesting entity's number
        /// and type.
        /// </summary>
        public static void GenerateLetterRequest(string entityNumber, string entityType, string reqEntityNumber, string reqEntityType, string letterType, HipService.ShowProgress progress, string username, string password)
        {
            string soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<GenerateLetterRequest xmlns=\"http://services.example/hip/app\" " +
                "Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<Source>" + WebProperties.Name + "</Source>" +
                "<Insurer>" + WebProperties.InsurerValue + "</Insurer>" +
                "<EntityNumber>" + EscapeXml(entityNumber) + "</EntityNumber>" +
                "<EntityType>" + EscapeXml(entityType) + "</EntityType>" +
                "<ReqEntityNumber>" + EscapeXml(reqEntityNumber) + "</ReqEntityNumber>" +
                "<ReqEntityType>" + EscapeXml(reqEntityType) + "</ReqEntityType>" +
                "<LetterType>" + EscapeXml(letterType) + "</LetterType>" +
                "</GenerateLetterRequest>" +
                "</soapenv:Body>" +
                "</soapenv:Envelope>";
            new System.Threading.Thread(() =>
            {
                HipService.CallService(soapString, "GenerateLetterRequest", progress, username, password);
            }).Start();
        }

        /// <summary>
        /// Sends the same fields as GenerateLetterRequest except Insurer, and is dispatched under
        /// the SendLetterRequest action name.
        /// </summary>
        public static void SendLetterRequest(string entityNumber, string entityType, string reqEntityNumber, string reqEntityType, string letterType, HipService.ShowProgress progress, string username, string password)
        {
            string soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<SendLetterRequest xmlns=\"http://services.example/hip/app\" " +
                "Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<Source>" + WebProperties.Name + "</Source>" +
                "<EntityNumber>" + EscapeXml(entityNumber) + "</EntityNumber>" +
                "<EntityType>" + EscapeXml(entityType) + "</EntityType>" +
                "<ReqEntityNumber>" + EscapeXml(reqEntityNumber) + "</ReqEntityNumber>" +
                "<ReqEntityType>" + EscapeXml(reqEntityType) + "</ReqEntityType>" +
                "<LetterType>" + EscapeXml(letterType) + "</LetterType>" +
                "</SendLetterRequest>" +
                "</soapenv:Body>" +
                "</soapenv:Envelope>";
            new System.Threading.Thread(() =>
            {
                HipService.CallService(soapString, "SendLetterRequest", progress, username, password);
            }).Start();
        }

        /// <summary>
        /// entityNumber is written as MemberNumber. dependantNo is an int, so it is written with
        /// default integer formatting and needs no escaping.
        /// </summary>
        public static void HelloDoctorCallBackRequest(string entityNumber, int dependantNo, string entityType, string reqEntityNumber, string reqEntityType, HipService.ShowProgress progress, string username, string password)
        {
            string soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<HelloDoctorCallBackRequest xmlns=\"http://services.example/hip/app\" " +
                "Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + EscapeXml(entityNumber) + "</MemberNumber>" +
                "<DependantNo>" + dependantNo + "</DependantNo>" +
                "</HelloDoctorCallBackRequest>" +
                "</soapenv:Body>" +
                "</soapenv:Envelope>";
            new System.Threading.Thread(() =>
            {
                HipService.CallService(soapString, "HelloDoctorCallBackRequest", progress, username, password);
            }).Start();
        }

        /// <summary>
        /// Has the same envelope shape as HelloDoctorCallBackRequest, but the call also passes
        /// ParseBrandMedUrl as the method that reads the response.
        /// </summary>
        public static void BrandMedUrlRequest(string entityNumber, int dependantNo, string entityType, string reqEntityNumber, string reqEntityType, HipService.ShowProgress progress, string username, string password)
        {
            string soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<BrandMedUrlRequest xmlns=\"http://services.example/hip/app\" " +
                "Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<MemberNumber>" + EscapeXml(entityNumber) + "</MemberNumber>" +
                "<DependantNo>" + dependantNo + "</DependantNo>" +
                "</BrandMedUrlRequest>" +
                "</soapenv:Body>" +
                "</soapenv:Envelope>";
            new System.Threading.Thread(() =>
            {
                HipService.CallService(soapString, "BrandMedUrlRequest", progress, ParseBrandMedUrl, username, password);
                
            }).Start();
        }
        /// <summary>
        /// Returns the text of the first URL element that has content anywhere in the response, or
        /// null when there is none. After a match, the loop's next Read still runs before the null
        /// check ends the loop. For example, with
        /// &lt;Result&gt;&lt;URL&gt;abc&lt;/URL&gt;&lt;/Result&gt; the reader stops on the URL
        /// start tag, one Read moves to its text node, and abc is taken.
        /// </summary>
        public static String ParseBrandMedUrl(XmlReader xmlReader)
        {
            System.String brandMedUrl = null;

            while (xmlReader.Read() && brandMedUrl == null)
            {
                // The Name test alone would also match the closing tag. IsStartElement and
                // IsEmptyElement limit the match to an opening tag with content, so <URL/> is
                // skipped.
                if ((xmlReader.Name == "URL") && xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                {
                    // Moves onto the first child. If that child is an element rather than text,
                    // its Value is empty, and the loop still stops because "" is not null.
                    xmlReader.Read();
                    brandMedUrl = xmlReader.Value;
                    // Steps onto the closing URL tag so the next loop read starts after it.
                    xmlReader.Read();
                }
            }

            return brandMedUrl;
        }
        /// <summary>
        /// Builds the request body from the MediPostRequest model instead of by hand. The model is
        /// serialised to JSON and converted to an XmlDocument whose root is MediPostUrlRequest. The
        /// root is then given the service namespace and Version and placed into the {0} slot of the
        /// envelope.
        /// </summary>
        public static void GetMediPostURL(string memberNumber, int dependantNo, HipService.ShowProgress progress, string username, string password)
        {
            // {0} is the only brace pair in this template. Only the format string is parsed by
            // string.Format, so braces inside the inserted body XML need no escaping.
            string soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" + "<soapenv:Header/>" + "<soapenv:Body>" + "{0}" + "</soapenv:Body>" + "</soapenv:Envelope>";
            // DeviceId is always turned into a string here, so it is sent even when it is zero or
            // negative. UploadDocument, by contrast, leaves it out in that case.
            MediPostRequest request = new MediPostRequest()
            {
                Header = new Web.Service.Mobile.RequestModels.Header()
                {
                    InsurerNumber = WebProperties.InsurerValue,
                    DeviceId = WebProperties.DeviceId.ToString()
                },
                MemberNumber = memberNumber,
                DependantNo = dependantNo,
            };
            // DeserializeXmlNode makes one element per JSON property under the named root. The
            // nested Header object therefore becomes a Header element with InsurerNumber and
            // DeviceId children, and MemberNumber and DependantNo become its siblings. Indented
            // formatting affects only the intermediate JSON.
            var document = JsonConvert.DeserializeXmlNode(JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented), "MediPostUrlRequest");
            var el = document.DocumentElement;
            // These are set as plain attributes on the root after conversion, and InnerXml then
            // writes them out as xmlns and Version on MediPostUrlRequest.
            el.SetAttribute("xmlns", "http://services.example/hip/app");
            el.SetAttribute("Version", WebProperties.WsdlVersion);
            soapString = string.Format(soapString, document.InnerXml);

            new System.Threading.Thread(() =>
            {
                // The action name matches the root element, MediPostUrlRequest, rather than the
                // method name.
                HipService.CallService(soapString, "MediPostUrlRequest", progress, ParseMediPostUrlResponse, username, password);
            }).Start();
        }

        /// <summary>
        /// Unlike ParseBrandMedUrl, this reads to the end of the response and keeps the last URL
        /// element that has content. It returns an empty string rather than null when none is
        /// found. For example, two URL elements holding a and b yield b.
        /// </summary>
        public static String ParseMediPostUrlResponse(XmlReader xmlReader)
        {
            System.String result = "";
            while (xmlReader.Read())
            {
                if (xmlReader.Name == "URL" && xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                {
                    xmlReader.Read();
                    result = xmlReader.Value;
                    xmlReader.Read();
                }
            }
            return result;
        }

        /// <summary>
        /// Calls LogEnquiry2 with null for the second key type and value. KeyType2 and KeyValue2
        /// are still written, as empty elements, because WriteElementString writes the element even
        /// when its value is null.
        /// </summary>
        public static void LogEnquiry(string entityNumber, string entityType, string reqEntityNumber, string reqEntityType, string message, string keyType, string keyValue, HipService.ShowProgress progress, string username, string password)
        {
            LogEnquiry2(entityNumber, entityType, reqEntityNumber, reqEntityType, message, keyType, keyValue, null, null, progress, username, password);
        }
        /// <summary>
        /// The XmlWriter escapes element text itself, so no EscapeXml calls are needed. The
        /// finished string is captured before the thread starts.
        /// </summary>
        public static void LogEnquiry2(string entityNumber, string entityType, string reqEntityNumber, string reqEntityType, string message, string keyType, string keyValue, string keyType2, string keyValue2, HipService.ShowProgress progress, string username, string password)
        {
            String soapString;

            // Using Utf8StringWriter makes the declaration from WriteStartDocument read utf-8
            // instead of utf-16.
            using (var stringWriter = new Utf8StringWriter())
            {
                // The XmlWriter must be disposed before stringWriter.ToString() is read. Disposing
                // flushes buffered output and closes open elements, so reading the string inside
                // this block could return a truncated document.
                using (var xmlTextWriter = XmlWriter.Create(stringWriter))
                {
                    xmlTextWriter.WriteStartDocument();
                    // Declares the soapenv prefix on Envelope. The later Header and Body calls
                    // pass a null namespace and resolve the prefix against this declaration.
                    xmlTextWriter.WriteStartElement("soapenv", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    // A null value produces an empty soapenv:Header element.
                    xmlTextWriter.WriteElementString("soapenv", "Header", null, null);
                    xmlTextWriter.WriteStartElement("soapenv", "Body", null);
                    // Makes the service namespace the default for LogEnquiryRequest. Unprefixed
                    // child elements written afterwards without a namespace argument, including
                    // those from AddRequestHeader, take this default namespace.
                    xmlTextWriter.WriteStartElement("LogEnquiryRequest", "http://services.example/hip/app");
                    xmlTextWriter.WriteAttributeString("Version", WebProperties.WsdlVersion);
                    WebUtilities.AddRequestHeader(xmlTextWriter);
                    xmlTextWriter.WriteElementString("Source", WebProperties.Name);
                    xmlTextWriter.WriteElementString("Insurer", WebProperties.InsurerValue);
                    // ToString on a string returns the same text. A null entityNumber or
                    // reqEntityNumber throws here, on the calling thread, before any thread is
                    // started.
                    xmlTextWriter.WriteElementString("EntityNumber", entityNumber.ToString());
                    xmlTextWriter.WriteElementString("EntityType", entityType);
                    xmlTextWriter.WriteElementString("ReqEntityNumber", reqEntityNumber.ToString());
                    xmlTextWriter.WriteElementString("ReqEntityType", reqEntityType);
                    xmlTextWriter.WriteElementString("Message", message);
                    xmlTextWriter.WriteElementString("KeyType", keyType);
                    xmlTextWriter.WriteElementString("KeyValue", keyValue);
                    xmlTextWriter.WriteElementString("KeyType2", keyType2);
                    xmlTextWriter.WriteElementString("KeyValue2", keyValue2);
                    // These three calls close LogEnquiryRequest, Body and Envelope, in that order.
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndDocument();
                }
                // Read after the XmlWriter has been disposed, so the string holds the complete
                // document, including its declaration.
                soapString = stringWriter.ToString();
            }

            new System.Threading.Thread(() =>
            {
                HipService.CallService(soapString, "LogEnquiryRequest", progress, username, password);
            }).Start();

        }

        /// <summary>
        /// Sends the member's new contact details. On SUCCESS it compares them with oldMember to
        /// clear local invalid flags and alerts, then saves the member. oldMember must hold the
        /// values from before editing. member is changed and saved on the worker thread after this
        /// method has returned.
        /// </summary>
        public static void ChangeMemberContactDetails(Member member, Member oldMember, String reqEntityNumber, String reqEntityType, HipService.ShowProgress progress, string username, string password)
        {
            String soapString;

            using (var stringWriter = new Utf8StringWriter())
            {
                using (var xmlTextWriter = XmlWriter.Create(stringWriter))
                {
                    xmlTextWriter.WriteStartDocument();
                    xmlTextWriter.WriteStartElement("soapenv", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    xmlTextWriter.WriteElementString("soapenv", "Header", null, null);
                    xmlTextWriter.WriteStartElement("soapenv", "Body", null);
                    xmlTextWriter.WriteStartElement("ChangeContactDetailsRequest", "http://services.example/hip/app");
                    xmlTextWriter.WriteAttributeString("Version", WebProperties.WsdlVersion);
                    WebUtilities.AddRequestHeader(xmlTextWriter);
                    xmlTextWriter.WriteElementString("Source", WebProperties.Name);
                    // EntityType is fixed to D, and DependantNo is sent together with the member
                    // number.
                    xmlTextWriter.WriteElementString("EntityNumber", member.MemberNumber.ToString());
                    xmlTextWriter.WriteElementString("EntityType", "D");
                    xmlTextWriter.WriteElementString("DependantNo", member.DependantNo.ToString());
                    xmlTextWriter.WriteElementString("ReqEntityNumber", reqEntityNumber.ToString());
                    xmlTextWriter.WriteElementString("ReqEntityType", reqEntityType);
                    xmlTextWriter.WriteElementString("ContactTelephone", member.ContactTelephone);
                    xmlTextWriter.WriteElementString("CellPhoneNo", member.CellPhone);  
                    xmlTextWriter.WriteElementString("Email", member.Email);
                    // The postal address and then the physical address are each written as four
                    // lines and a postcode. The EndElement call after each group closes it before
                    // the next group starts.
                    xmlTextWriter.WriteStartElement("PostalAddress");
                    xmlTextWriter.WriteElementString("Line1", member.PostalAddressLine1);
                    xmlTextWriter.WriteElementString("Line2", member.PostalAddressLine2);
                    xmlTextWriter.WriteElementString("Line3", member.PostalAddressLine3);
                    xmlTextWriter.WriteElementString("Line4", member.PostalAddressLine4);
                    xmlTextWriter.WriteElementString("Postcode", member.PostalAddressCode);
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteStartElement("PhysicalAddress");
                    xmlTextWriter.WriteElementString("Line1", member.PhysicalAddressLine1);
                    xmlTextWriter.WriteElementString("Line2", member.PhysicalAddressLine2);
                    xmlTextWriter.WriteElementString("Line3", member.PhysicalAddressLine3);
                    xmlTextWriter.WriteElementString("Line4", member.PhysicalAddressLine4);
                    xmlTextWriter.WriteElementString("Postcode", member.PhysicalAddressCode);
                    xmlTextWriter.WriteEndElement();
                    // These three calls close ChangeContactDetailsRequest, Body and Envelope.
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndDocument();
                }
                soapString = stringWriter.ToString();
            }

            new System.Threading.Thread(() =>
            {
                // Local changes happen only when CallService returns exactly SUCCESS. For any
                // other result, the member object and the database are left as they were.
                if (HipService.CallService(soapString, "ChangeContactDetailsRequest", progress, username, password) == "SUCCESS")
                {
                    // A flag is cleared only if it was Y before the edit and the value really
                    // changed. Example: if EmailInvalid was Y and the email changed from A to B,
                    // the new member gets EmailInvalid N and the INV_EMAIL alert is deleted.
                    // AreEqual treats null and empty as equal, so replacing a null email with ""
                    // clears nothing.
                    if (oldMember.EmailInvalid == "Y" && !AreEqual(oldMember.Email, member.Email))
                    {
                        member.EmailInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(member.MemberNumber, "D", "INV_EMAIL");
                    }

                    if (oldMember.ContactTelephoneInvalid == "Y" && !AreEqual(oldMember.ContactTelephone, member.ContactTelephone))
                    {
                        member.ContactTelephoneInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(member.MemberNumber, "D", "INV_CON_TEL");
                    }

                    if (oldMember.CellPhoneInvalid == "Y" && !AreEqual(oldMember.CellPhone, member.CellPhone))
                    {
                        member.CellPhoneInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(member.MemberNumber, "D", "INV_CELL");
                    }

                    // For an address, any single differing line or postcode counts as a change. If
                    // only Line3 differs, the whole physical address is taken as corrected.
                    if (oldMember.PhysicalAddressInvalid == "Y")
                    {
                        if (!AreEqual(oldMember.PhysicalAddressLine1, member.PhysicalAddressLine1) ||
                        !AreEqual(oldMember.PhysicalAddressLine2, member.PhysicalAddressLine2) ||
                        !AreEqual(oldMember.PhysicalAddressLine3, member.PhysicalAddressLine3) ||
                        !AreEqual(oldMember.PhysicalAddressLine4, member.PhysicalAddressLine4) ||
                        !AreEqual(oldMember.PhysicalAddressCode, member.PhysicalAddressCode))
                        {
                            member.PhysicalAddressInvalid = "N";
                            MedaidRepository.DeleteEntityAlerts(member.MemberNumber, "D", "INV_PHYS_ADDR");
                        }
                    }
                    
                    if (oldMember.PostalAddressInvalid == "Y")
                    {
                        if (!AreEqual(oldMember.PostalAddressLine1, member.PostalAddressLine1) ||
                        !AreEqual(oldMember.PostalAddressLine2, member.PostalAddressLine2) ||
                        !AreEqual(oldMember.PostalAddressLine3, member.PostalAddressLine3) ||
                        !AreEqual(oldMember.PostalAddressLine4, member.PostalAddressLine4) ||
                        !AreEqual(oldMember.PostalAddressCode, member.PostalAddressCode))
                        {
                            member.PostalAddressInvalid = "N";
                            MedaidRepository.DeleteEntityAlerts(member.MemberNumber, "D", "INV_POST_ADDR");
                        }
                    }

                    // The member is saved after every successful call, even when no flag changed,
                    // so the new contact details always reach the local database.
                    MedaidRepository.SaveMember(member);
                }
            }).Start();

        }

        /// <summary>
        /// Sends the same request and clears flags in the same way as ChangeMemberContactDetails,
        /// but with a Dependant. The caller's progress is wrapped here rather than passed straight
        /// to CallService.
        /// </summary>
        public static void ChangeDependantContactDetails(Dependant dependant, Dependant oldDependant, string reqEntityNumber, string reqEntityType, HipService.ShowProgress progress, string username, string password)
        {
            String soapString;
            
            using (var stringWriter = new Utf8StringWriter())
            {
                using (var xmlTextWriter = XmlWriter.Create(stringWriter))
                {
                    xmlTextWriter.WriteStartDocument();
                    xmlTextWriter.WriteStartElement("soapenv", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    xmlTextWriter.WriteElementString("soapenv", "Header", null, null);
                    xmlTextWriter.WriteStartElement("soapenv", "Body", null);
                    xmlTextWriter.WriteStartElement("ChangeContactDetailsRequest", "http://services.example/hip/app");
                    xmlTextWriter.WriteAttributeString("Version", WebProperties.WsdlVersion);
                    WebUtilities.AddRequestHeader(xmlTextWriter);
                    xmlTextWriter.WriteElementString("Source", WebProperties.Name);
                    // The dependant's MemberNumber is sent as EntityNumber and DependantNo selects
                    // the dependant, with the same fixed EntityType D as the member form.
                    xmlTextWriter.WriteElementString("EntityNumber", dependant.MemberNumber.ToString());
                    xmlTextWriter.WriteElementString("EntityType", "D");
                    xmlTextWriter.WriteElementString("DependantNo", dependant.DependantNo.ToString());
                    xmlTextWriter.WriteElementString("ReqEntityNumber", reqEntityNumber.ToString());
                    xmlTextWriter.WriteElementString("ReqEntityType", reqEntityType);
                    xmlTextWriter.WriteElementString("ContactTelephone", dependant.ContactTelephone);
                    xmlTextWriter.WriteElementString("CellPhoneNo", dependant.CellPhone);
                    xmlTextWriter.WriteElementString("Email", dependant.Email);
                    xmlTextWriter.WriteStartElement("PostalAddress");
                    xmlTextWriter.WriteElementString("Line1", dependant.PostalAddressLine1);
                    xmlTextWriter.WriteElementString("Line2", dependant.PostalAddressLine2);
                    xmlTextWriter.WriteElementString("Line3", dependant.PostalAddressLine3);
                    xmlTextWriter.WriteElementString("Line4", dependant.PostalAddressLine4);
                    xmlTextWriter.WriteElementString("Postcode", dependant.PostalAddressCode);
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteStartElement("PhysicalAddress");
                    xmlTextWriter.WriteElementString("Line1", dependant.PhysicalAddressLine1);
                    xmlTextWriter.WriteElementString("Line2", dependant.PhysicalAddressLine2);
                    xmlTextWriter.WriteElementString("Line3", dependant.PhysicalAddressLine3);
                    xmlTextWriter.WriteElementString("Line4", dependant.PhysicalAddressLine4);
                    xmlTextWriter.WriteElementString("Postcode", dependant.PhysicalAddressCode);
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndDocument();
                }
                soapString = stringWriter.ToString();
            }

            new System.Threading.Thread(() =>
            {
                // SUCCESS is told once the change is saved here: the screens it closes show the dependant again from the database
                string successMessage = null;
                // The wrapper stores a SUCCESS message in successMessage instead of forwarding it,
                // and passes every other status on unchanged. The captured variable is read later
                // on this same worker thread.
                if (HipService.CallService(soapString, "ChangeContactDetailsRequest", (status, message, returnedObject) => { if (status == "SUCCESS") successMessage = message; else progress(status, message, returnedObject); }, username, password) == "SUCCESS")
                {
                    if (oldDependant.EmailInvalid == "Y" && !AreEqual(oldDependant.Email, dependant.Email))
                    {
                        dependant.EmailInvalid = "N";
                        // Alerts are deleted by the dependant's MemberNumber with type D, the same
                        // key that the member form uses.
                        MedaidRepository.DeleteEntityAlerts(dependant.MemberNumber, "D", "INV_EMAIL");
                    }

                    if (oldDependant.ContactTelephoneInvalid == "Y" && !AreEqual(oldDependant.ContactTelephone, dependant.ContactTelephone))
                    {
                        dependant.ContactTelephoneInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(dependant.MemberNumber, "D", "INV_CON_TEL");
                    }

                    if (oldDependant.CellPhoneInvalid == "Y" && !AreEqual(oldDependant.CellPhone, dependant.CellPhone))
                    {
                        dependant.CellPhoneInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(dependant.MemberNumber, "D", "INV_CELL");
                    }

                    if (oldDependant.PhysicalAddressInvalid == "Y")
                    {
                        if (!AreEqual(oldDependant.PhysicalAddressLine1, dependant.PhysicalAddressLine1) ||
                        !AreEqual(oldDependant.PhysicalAddressLine2, dependant.PhysicalAddressLine2) ||
                        !AreEqual(oldDependant.PhysicalAddressLine3, dependant.PhysicalAddressLine3) ||
                        !AreEqual(oldDependant.PhysicalAddressLine4, dependant.PhysicalAddressLine4) ||
                        !AreEqual(oldDependant.PhysicalAddressCode, dependant.PhysicalAddressCode))
                        {
                            dependant.PhysicalAddressInvalid = "N";
                            MedaidRepository.DeleteEntityAlerts(dependant.MemberNumber, "D", "INV_PHYS_ADDR");
                        }
                    }
                    
                    if (oldDependant.PostalAddressInvalid == "Y")
                    {
                        if (!AreEqual(oldDependant.PostalAddressLine1, dependant.PostalAddressLine1) ||
                        !AreEqual(oldDependant.PostalAddressLine2, dependant.PostalAddressLine2) ||
                        !AreEqual(oldDependant.PostalAddressLine3, dependant.PostalAddressLine3) ||
                        !AreEqual(oldDependant.PostalAddressLine4, dependant.PostalAddressLine4) ||
                        !AreEqual(oldDependant.PostalAddressCode, dependant.PostalAddressCode))
                        {
                            dependant.PostalAddressInvalid = "N";
                            MedaidRepository.DeleteEntityAlerts(dependant.MemberNumber, "D", "INV_POST_ADDR");
                        }
                    }

                    MedaidRepository.SaveDependant(dependant);
                    // Runs on the worker thread, so a progress handler that updates the UI must
                    // switch to the UI thread itself. If CallService returned SUCCESS without
                    // reporting it through the wrapper, successMessage is still null here.
                    progress("SUCCESS", successMessage, null);
                }
            }).Start();

        }

        public static void ChangeBrokerContactDetails(Broker broker, Broker oldBroker, long reqEntityNumber, string reqEntityType, HipService.ShowProgress progress, string username, string password)
        {
            String soapString;
            
            using (var stringWriter = new Utf8StringWriter())
            {
                using (var xmlTextWriter = XmlWriter.Create(stringWriter))
                {
                    xmlTextWriter.WriteStartDocument();
                    xmlTextWriter.WriteStartElement("soapenv", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    xmlTextWriter.WriteElementString("soapenv", "Header", null, null);
                    xmlTextWriter.WriteStartElement("soapenv", "Body", null);
                    xmlTextWriter.WriteStartElement("ChangeContactDetailsRequest", "http://services.example/hip/app");
                    xmlTextWriter.WriteAttributeString("Version", WebProperties.WsdlVersion);
                    WebUtilities.AddRequestHeader(xmlTextWriter);
                    xmlTextWriter.WriteElementString("Source", WebProperties.Name);
                    xmlTextWriter.WriteElementString("EntityNumber", broker.IntermediaryNumber.ToString());
                    xmlTextWriter.WriteElementString("EntityType", "I");
                    xmlTextWriter.WriteElementString("ReqEntityNumber", reqEntityNumber.ToString());
                    xmlTextWriter.WriteElementString("ReqEntityType", reqEntityType);
                    // The broker's Telephone goes into the ContactTelephone element, and
                    // TelephoneInvalid plays the role that ContactTelephoneInvalid has for
                    // members.
                    xmlTextWriter.WriteElementString("ContactTelephone", broker.Telephone);
                    xmlTextWriter.WriteElementString("CellPhoneNo", broker.CellPhone);  
                    xmlTextWriter.WriteElementString("Email", broker.Email);
                    xmlTextWriter.WriteStartElement("PostalAddress");
                    xmlTextWriter.WriteElementString("Line1", broker.PostalAddressLine1);
                    xmlTextWriter.WriteElementString("Line2", broker.PostalAddressLine2);
                    xmlTextWriter.WriteElementString("Line3", broker.PostalAddressLine3);
                    xmlTextWriter.WriteElementString("Postcode", broker.PostalAddressCode);
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteStartElement("PhysicalAddress");
                    xmlTextWriter.WriteElementString("Line1", broker.PhysicalAddressLine1);
                    xmlTextWriter.WriteElementString("Line2", broker.PhysicalAddressLine2);
                    xmlTextWriter.WriteElementString("Line3", broker.PhysicalAddressLine3);
                    xmlTextWriter.WriteElementString("Postcode", broker.PhysicalAddressCode);
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndElement();
                    xmlTextWriter.WriteEndDocument();
                }
                soapString = stringWriter.ToString();
            }
                
            new System.Threading.Thread(() =>
            {
                if (HipService.CallService(soapString, "ChangeContactDetailsRequest", progress, username, password) == "SUCCESS")
                {
                    if (oldBroker.EmailInvalid == "Y" && !AreEqual(oldBroker.Email, broker.Email))
                    {
                        broker.EmailInvalid = "N";
                        // Alerts are keyed by IntermediaryNumber with type I, matching the entity
                        // named in the request.
                        MedaidRepository.DeleteEntityAlerts(broker.IntermediaryNumber, "I", "INV_EMAIL");
                    }

                    if (oldBroker.TelephoneInvalid == "Y" && !AreEqual(oldBroker.Telephone, broker.Telephone))
                    {
                        broker.TelephoneInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(broker.IntermediaryNumber, "I", "INV_CON_TEL");
                    }

                    if (oldBroker.CellPhoneInvalid == "Y" && !AreEqual(oldBroker.CellPhone, broker.CellPhone))
                    {
                        broker.CellPhoneInvalid = "N";
                        MedaidRepository.DeleteEntityAlerts(broker.IntermediaryNumber, "I", "INV_CELL");
                    }

                    if (oldBroker.PhysicalAddressInvalid == "Y")
                    {
                        // Only the three lines and the postcode that the broker has are compared,
                        // which matches what the request sends.
                        if (!AreEqual(oldBroker.PhysicalAddressLine1, broker.PhysicalAddressLine1) ||
                        !AreEqual(oldBroker.PhysicalAddressLine2, broker.PhysicalAddressLine2) ||
                        !AreEqual(oldBroker.PhysicalAddressLine3, broker.PhysicalAddressLine3) ||
                        !AreEqual(oldBroker.PhysicalAddressCode, broker.PhysicalAddressCode))
                        {
                            broker.PhysicalAddressInvalid = "N";
                            MedaidRepository.DeleteEntityAlerts(broker.IntermediaryNumber, "I", "INV_PHYS_ADDR");
                        }
                    }
                    
                    if (oldBroker.PostalAddressInvalid == "Y")
                    {
                        if (!AreEqual(oldBroker.PostalAddressLine1, broker.PostalAddressLine1) ||
                        !AreEqual(oldBroker.PostalAddressLine2, broker.PostalAddressLine2) ||
                        !AreEqual(oldBroker.PostalAddressLine3, broker.PostalAddressLine3) ||
                        !AreEqual(oldBroker.PostalAddressCode, broker.PostalAddressCode))
                        {
                            broker.PostalAddressInvalid = "N";
                            MedaidRepository.DeleteEntityAlerts(broker.IntermediaryNumber, "I", "INV_POST_ADDR");
                        }
                    }

                    // As with members, the broker is saved after every SUCCESS, whether or not any
                    // flag was cleared.
                    MedaidRepository.SaveBroker(broker);
                }
            }).Start();

        }
        

        /// <summary>
        /// Blocking provider search. It builds the request, posts it on the calling thread with
        /// HttpWebRequest, stores any providers through LoadProviderSearch, and returns only a
        /// status string: DATA_LOADED, NO_DATA_LOADED or FAILURE. The calling thread waits until
        /// the response has been read.
        /// </summary>
        public static String LoadProviderSearchAndReturn(String fetchType, int fetchCount, String lastDistance, String lastProvider, String searchType, double latitude, double longitude, string area, String suburb, String memberNumber, String disciplineCode, string username, string password)
        {
            // Holds the status, the provider list and, on failure, a message, in that order. Only
            // element 0 is returned.
            IList<object> response = new List<Object>();
            String soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<ProviderSearchRequest xmlns=\"http://services.example/hip/app\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + EscapeXml(searchType) + "</SearchType>" +
                "<FetchType>" + EscapeXml(fetchType) + "</FetchType>" +
                "<FetchCount>" + fetchCount + "</FetchCount>";
            
            // lastDistance and lastProvider are sent only when fetchType is MORE. For any other
            // value, including null, both are left out.
            if (fetchType != null && fetchType == "MORE")
            {
                soapString +=   "<FetchLastDistance>" + EscapeXml(lastDistance) + "</FetchLastDistance>" +
                                "<FetchLastProvider>" + EscapeXml(lastProvider) + "</FetchLastProvider>";
            }
	                        
            // Coordinates are sent only when neither one equals 999. ToString uses the current
            // culture, so Replace turns a comma decimal separator into a point: -33,9249 becomes
            // -33.9249.
            if (latitude != 999 && longitude != 999)
            {
                soapString +=   "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude>" +
                                "<Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
	                        
            // Suburb is sent only together with a non-empty area. A suburb with a null or empty
            // area is dropped.
            if (area != null && area.Length > 0)
            {
                soapString += "<Area>" + EscapeXml(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + EscapeXml(suburb) + "</Suburb>";
                }
            }

            soapString += "<MemberNumber>" + EscapeXml(memberNumber) + "</MemberNumber>" +
                          "<DisciplineCode>" + EscapeXml(disciplineCode) + "</DisciplineCode>" +
                          "</ProviderSearchRequest>" +
                          "</soapenv:Body>" +
                          "</soapenv:Envelope>";
            
            // LoadXml parses the string before the try block, so a malformed envelope throws
            // XmlException to the caller instead of producing FAILURE.
            XmlDocument soapReq = new XmlDocument();
            soapReq.LoadXml(soapString);
            
            try
            {
                HttpWebRequest _httpWebRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                // PreAuthenticate with the NetworkCredential lets later requests to the same URI
                // send credentials without waiting for a challenge. The first request still has to
                // be challenged.
                _httpWebRequest.PreAuthenticate = true;
                
                Uri _uri = new Uri(WebProperties.HipServiceURL);
                NetworkCredential _networkCredential = new NetworkCredential();
                _networkCredential.UserName = username;
                _networkCredential.Password = password;
                _httpWebRequest.Credentials = _networkCredential;
                
                // The content type of the request.
                _httpWebRequest.ContentType = "text/xml" + ";charset=\"" + "utf-8" + "\"";
                _httpWebRequest.Accept = "text/xml";
                _httpWebRequest.Method = "POST";
                // The response is decompressed automatically, so the XmlReader below sees plain
                // XML whether the server sends gzip, deflate or neither.
                _httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                using (Stream _stream = _httpWebRequest.GetRequestStream())
                {
                    // When the document has no declaration, XmlDocument.Save to a stream writes
                    // UTF-8, which matches the charset in ContentType.
                    soapReq.Save(_stream);
                }
                using (HttpWebResponse _webResponse = (HttpWebResponse)_httpWebRequest.GetResponse())
                {
                    // HttpWebRequest throws WebException for error statuses, so those go to the
                    // catch block. This else handles any other non-OK response that did not throw.
                    if (_webResponse.StatusCode == HttpStatusCode.OK)
                    {
                        // Get the response stream.
                        using (XmlReader reader = XmlReader.Create(_webResponse.GetResponseStream()))
                        {
                            // LoadProviderSearch returns a new two-element list of status and
                            // providers, replacing the empty list. By this point the providers are
                            // already saved in the repository.
                            response = LoadProviderSearch (reader);
                            reader.Close();
                        }
                    }
                    else
                    {
                        // The failure shape holds FAILURE, an empty list and the server failure
                        // message, in that order.
                        response.Add("FAILURE");
                        response.Add(new List<FeedItem>());
                        response.Add(WebProperties.ServerFailureMessage);
                    }
                    _webResponse.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in SyncFeed - " + e.Message);
                Console.WriteLine("Error in SyncFeed - " + e.StackTrace);
                response.Add("FAILURE");
                response.Add(new List<FeedItem>());
                response.Add(WebProperties.ServerFailureMessage);
                // Errors are sent to App Center only when tracking is switched on in
                // WebProperties. The console lines are written either way.
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorLoadProviderSearchAndReturn, "");
                }
            }

            // Only the status string leaves the method. The provider list is reached through the
            // repository, not through this return value.
            return response[0].ToString();
        }
        
        /// <summary>
        /// Works like the first overload but adds ProviderName and ProviderPractice after
        /// DisciplineCode, each only when non-empty. Errors are tracked under
        /// ErrorLoadProviderSearchAndReturn2, so the overloads can be told apart.
        /// </summary>
        public static String LoadProviderSearchAndReturn(String fetchType, int fetchCount, String lastDistance, String lastProvider, String surnameInstitution, String practiceNumber, String searchType, double latitude, double longitude, string area, String suburb, String memberNumber, String disciplineCode, string username, string password)
        {
            IList<object> response = new List<Object>();
            
            String soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<ProviderSearchRequest xmlns=\"http://services.example/hip/app\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + EscapeXml(searchType) + "</SearchType>" +
                "<FetchType>" + EscapeXml(fetchType) + "</FetchType>" +
                "<FetchCount>" + fetchCount + "</FetchCount>";
            
            if (fetchType != null && fetchType == "MORE")
            {
                soapString +=   "<FetchLastDistance>" + EscapeXml(lastDistance) + "</FetchLastDistance>" +
                                "<FetchLastProvider>" + EscapeXml(lastProvider) + "</FetchLastProvider>";
            }
	                        
            if (latitude != 999 && longitude != 999)
            {
                soapString +=   "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude>" +
                                "<Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
	                        
            if (area != null && area.Length > 0)
            {
                soapString += "<Area>" + EscapeXml(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + EscapeXml(suburb) + "</Suburb>";
                }
            }

            soapString += "<MemberNumber>" + EscapeXml(memberNumber) + "</MemberNumber>" +
                "<DisciplineCode>" + EscapeXml(disciplineCode) + "</DisciplineCode>";
            
            if (surnameInstitution != null && surnameInstitution.Length > 0)
            {
                soapString = soapString + "<ProviderName>" + EscapeXml(surnameInstitution) + "</ProviderName>";
            }
            
            if (practiceNumber != null && practiceNumber.Length > 0)
            {
                soapString = soapString + "<ProviderPractice>" + EscapeXml(practiceNumber) + "</ProviderPractice>";
            }
            
            soapString = soapString + 
                "</ProviderSearchRequest>" +
                "</soapenv:Body>" +
                "</soapenv:Envelope>";
            
            XmlDocument soapReq = new XmlDocument();
            soapReq.LoadXml(soapString);
            
            try
            {
                HttpWebRequest _httpWebRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                _httpWebRequest.PreAuthenticate = true;
                
                Uri _uri = new Uri(WebProperties.HipServiceURL);
                NetworkCredential _networkCredential = new NetworkCredential();
                _networkCredential.UserName = username;
                _networkCredential.Password = password;
                _httpWebRequest.Credentials = _networkCredential;
                
                // The content type of the request.
                _httpWebRequest.ContentType = "text/xml" + ";charset=\"" + "utf-8" + "\"";
                _httpWebRequest.Accept = "text/xml";
                _httpWebRequest.Method = "POST";
                _httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                using (Stream _stream = _httpWebRequest.GetRequestStream())
                {
                    soapReq.Save(_stream);
                }
                using (HttpWebResponse _webResponse = (HttpWebResponse)_httpWebRequest.GetResponse())
                {
                    if (_webResponse.StatusCode == HttpStatusCode.OK)
                    {
                        // Get the response stream.
                        using (XmlReader reader = XmlReader.Create(_webResponse.GetResponseStream()))
                        {
                            response = LoadProviderSearch (reader);
                            reader.Close();
                        }
                    }
                    else
                    {
                        response.Add("FAILURE");
                        response.Add(new List<FeedItem>());
                        response.Add(WebProperties.ServerFailureMessage);
                    }
                    _webResponse.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in SyncFeed - " + e.Message);
                Console.WriteLine("Error in SyncFeed - " + e.StackTrace);
                response.Add("FAILURE");
                response.Add(new List<FeedItem>());
                response.Add(WebProperties.ServerFailureMessage);
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorLoadProviderSearchAndReturn2, "");
                }
            }

            return response[0].ToString();
        }
       
        /// <summary>
        /// Adds Radius and then AssociatedPractice after the provider name and practice, each only
        /// when non-empty. The radius arrives as a string and is escaped, not formatted as a
        /// number.
        /// </summary>
        public static String LoadProviderSearchAndReturn(String fetchType, int fetchCount, String lastDistance, String lastProvider, 
            String radius, String associatedPractice, String surnameInstitution, String practiceNumber, String searchType, 
            double latitude, double longitude, string area, String suburb, String memberNumber, String disciplineCode,
            string username, string password)
        {
            IList<object> response = new List<Object>();
            
            String soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<ProviderSearchRequest xmlns=\"http://services.example/hip/app\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + EscapeXml(searchType) + "</SearchType>" +
                "<FetchType>" + EscapeXml(fetchType) + "</FetchType>" +
                "<FetchCount>" + fetchCount + "</FetchCount>";
            
            if (fetchType != null && fetchType == "MORE")
            {
                soapString +=   "<FetchLastDistance>" + EscapeXml(lastDistance) + "</FetchLastDistance>" +
                                "<FetchLastProvider>" + EscapeXml(lastProvider) + "</FetchLastProvider>";
            }
	                        
            if (latitude != 999 && longitude != 999)
            {
                soapString +=   "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude>" +
                                "<Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
	                        
            if (area != null && area.Length > 0)
            {
                soapString += "<Area>" + EscapeXml(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + EscapeXml(suburb) + "</Suburb>";
                }
            }

            soapString += "<MemberNumber>" + EscapeXml(memberNumber) + "</MemberNumber>" +
                "<DisciplineCode>" + EscapeXml(disciplineCode) + "</DisciplineCode>";
            
            if (surnameInstitution != null && surnameInstitution.Length > 0)
            {
                soapString = soapString + "<ProviderName>" + EscapeXml(surnameInstitution) + "</ProviderName>";
            }
            
            if (practiceNumber != null && practiceNumber.Length > 0)
            {
                soapString = soapString + "<ProviderPractice>" + EscapeXml(practiceNumber) + "</ProviderPractice>";
            }

            if (radius != null && radius.Length > 0)
            {
                soapString = soapString + "<Radius>" + EscapeXml(radius) + "</Radius>";
            }

            if (associatedPractice != null && associatedPractice.Length > 0)
            {
                soapString = soapString + "<AssociatedPractice>" + EscapeXml(associatedPractice) + "</AssociatedPractice>";
            }
            
            soapString = soapString + 
                "</ProviderSearchRequest>" +
                "</soapenv:Body>" +
                "</soapenv:Envelope>";
            
            XmlDocument soapReq = new XmlDocument();
            soapReq.LoadXml(soapString);
            
            try
            {
                HttpWebRequest _httpWebRequest = (HttpWebRequest)WebRequest.Create(WebProperties.HipServiceURL);
                _httpWebRequest.PreAuthenticate = true;
                
                Uri _uri = new Uri(WebProperties.HipServiceURL);
                NetworkCredential _networkCredential = new NetworkCredential();
                _networkCredential.UserName = username;
                _networkCredential.Password = password;
                _httpWebRequest.Credentials = _networkCredential;
                
                // The content type of the request.
                _httpWebRequest.ContentType = "text/xml" + ";charset=\"" + "utf-8" + "\"";
                _httpWebRequest.Accept = "text/xml";
                _httpWebRequest.Method = "POST";
                _httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                using (Stream _stream = _httpWebRequest.GetRequestStream())
                {
                    soapReq.Save(_stream);
                }
                using (HttpWebResponse _webResponse = (HttpWebResponse)_httpWebRequest.GetResponse())
                {
                    if (_webResponse.StatusCode == HttpStatusCode.OK)
                    {
                        // Get the response stream.
                        using (XmlReader reader = XmlReader.Create(_webResponse.GetResponseStream()))
                        {
                            response = LoadProviderSearch(reader);
                            reader.Close();
                        }
                    }
                    else
                    {
                        response.Add("FAILURE");
                        response.Add(new List<FeedItem>());
                        response.Add(WebProperties.ServerFailureMessage);
                    }
                    _webResponse.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error in SyncFeed - " + e.Message);
                Console.WriteLine("Error in SyncFeed - " + e.StackTrace);
                response.Add("FAILURE");
                response.Add(new List<FeedItem>());
                response.Add(WebProperties.ServerFailureMessage);
                if (WebProperties.AppCenterErrorTracking)
                {
                    AppCenterManager.TrackError(e, Errors.ErrorLoadProviderSearchAndReturn3, "");
                }
            }

            return response[0].ToString();
        }
        
        /// <summary>
        /// Scans the response for ProviderGeoLocations blocks. For each block with content,
        /// SyncProviderSearch.LoadProviderSearch fills the provider and special-skill lists using
        /// the static searchType, and both lists are saved. Returns a list holding DATA_LOADED or
        /// NO_DATA_LOADED, followed by the providers.
        /// </summary>
        public static IList<object> LoadProviderSearch (XmlReader xmlReader)
        {
            String result = "NO_DATA_LOADED";
            
            IList<object> response = new List<Object>();
            
            IList<ProviderGeoLocation> newProviderGeoLocations = new List<ProviderGeoLocation>();
            IList<SpecialSkills> newSpecialSkills = new List<SpecialSkills>();
            
            Boolean continueProcessing = true;
            // Read runs before continueProcessing is checked, so after the flag turns false one
            // more node is read and then the loop ends.
            while (xmlReader.Read() && continueProcessing)
            {
                // Name also matches the closing tag. Any ProviderGeoLocations node here that is
                // not a start tag with content, such as a self-closing element or an end tag, goes
                // to the else branch and stops the scan.
                if (xmlReader.Name == "ProviderGeoLocations")
                {
                    if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                    {
                        // searchType is the static field set by SetSearchType, so it must be set
                        // before the response is parsed. Otherwise its null default is passed.
                        SyncProviderSearch.LoadProviderSearch (xmlReader, "ProviderGeoLocations", newProviderGeoLocations, searchType, newSpecialSkills);
                        MedaidRepository.SaveProviderGeoLocations (newProviderGeoLocations);
                        MedaidRepository.SaveProviderSpecialSkills(newSpecialSkills);
                        if (newProviderGeoLocations.Count > 0)
                        {
                            Console.WriteLine ("providerGeoLocations.Count =" + newProviderGeoLocations [newProviderGeoLocations.Count - 1].ProviderNumber);
                         }
                        // Set even when the block yields no providers, so DATA_LOADED means a
                        // block with content was read, not that any providers were found.
                        result = "DATA_LOADED";
                    }
                    else
                    {
                        //fault
                        continueProcessing = false;
                    }
                }
            }
            response.Add (result);
            response.Add (newProviderGeoLocations);

            
            return response;
        }
        
        /// <summary>
        /// Asynchronous counterpart of the second LoadProviderSearchAndReturn, appending the same
        /// optional elements. The envelope is passed to HipService.CallService on a new thread with
        /// ParseProviderSearch as the parser, so results come back through progress and the
        /// repository. lastDistance is a double here and is formatted like the coordinates.
        /// </summary>
        public static void LoadProviderSearch(String fetchType, int fetchCount, double lastDistance, String lastProvider, String surnameInstitution, String practiceNumber, String searchType, double latitude, double longitude, string area, String suburb, String memberNumber, String disciplineCode, HipService.ShowProgress progress, string username, string password)
        {
            IList<object> response = new List<Object>();
            String soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<ProviderSearchRequest xmlns=\"http://services.example/hip/app\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + EscapeXml(searchType) + "</SearchType>" +
                "<FetchType>" + EscapeXml(fetchType) + "</FetchType>" +
                "<FetchCount>" + fetchCount + "</FetchCount>";
            
            if (fetchType != null && fetchType == "MORE")
            {
                soapString +=   "<FetchLastDistance>" + lastDistance.ToString().Replace(',', '.') + "</FetchLastDistance>" +
                                "<FetchLastProvider>" + EscapeXml(lastProvider) + "</FetchLastProvider>";
            }
	                        
            if (latitude != 999 && longitude != 999)
            {
                soapString +=   "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude>" +
                                "<Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
	                        
            if (area != null && area.Length > 0)
            {
                soapString += "<Area>" + EscapeXml(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + EscapeXml(suburb) + "</Suburb>";
                }
            }

            soapString +=   "<MemberNumber>" + EscapeXml(memberNumber) + "</MemberNumber>" +
                            "<DisciplineCode>" + EscapeXml(disciplineCode) + "</DisciplineCode>";
            
            if (surnameInstitution != null && surnameInstitution.Length > 0)
            {
                soapString = soapString + "<ProviderName>" + EscapeXml(surnameInstitution) + "</ProviderName>";
            }
            
            if (practiceNumber != null && practiceNumber.Length > 0)
            {
                // XML allows a space before the closing > of a start tag, so this element still
                // matches its end tag.
                soapString = soapString + "<ProviderPractice >" + EscapeXml(practiceNumber) + "</ProviderPractice>";
            }

            soapString = soapString + "</ProviderSearchRequest>" +
                                      "</soapenv:Body>" +
                                      "</soapenv:Envelope>";
            new System.Threading.Thread(() =>
            {
                HipService.CallService(soapString, "ProviderSearchRequest", progress, ParseProviderSearch, username, password);
            }).Start();
        }

        /// <summary>
        /// Adds AssociatedPractice after ProviderPractice when it is non-empty. This overload sends
        /// no Radius element.
        /// </summary>
        public static void LoadProviderSearch(String fetchType, int fetchCount, double lastDistance, String lastProvider, String associatedPractice, String surnameInstitution, String practiceNumber, String searchType, double latitude, double longitude, string area, String suburb, String memberNumber, String disciplineCode, HipService.ShowProgress progress, string username, string password)
        {
            IList<object> response = new List<Object>();
            String soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<ProviderSearchRequest xmlns=\"http://services.example/hip/app\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + EscapeXml(searchType) + "</SearchType>" +
                "<FetchType>" + EscapeXml(fetchType) + "</FetchType>" +
                "<FetchCount>" + fetchCount + "</FetchCount>";
            
            if (fetchType != null && fetchType == "MORE")
            {
                soapString +=   "<FetchLastDistance>" + lastDistance.ToString().Replace(',', '.') + "</FetchLastDistance>" +
                                "<FetchLastProvider>" + EscapeXml(lastProvider) + "</FetchLastProvider>";
            }
	                        
            if (latitude != 999 && longitude != 999)
            {
                soapString +=   "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude>" +
                                "<Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
	                        
            if (area != null && area.Length > 0)
            {
                soapString += "<Area>" + EscapeXml(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + EscapeXml(suburb) + "</Suburb>";
                }
            }

            soapString +=   "<MemberNumber>" + EscapeXml(memberNumber) + "</MemberNumber>" +
                            "<DisciplineCode>" + EscapeXml(disciplineCode) + "</DisciplineCode>";
            
            if (surnameInstitution != null && surnameInstitution.Length > 0)
            {
                soapString = soapString + "<ProviderName>" + EscapeXml(surnameInstitution) + "</ProviderName>";
            }
            
            if (practiceNumber != null && practiceNumber.Length > 0)
            {
                soapString = soapString + "<ProviderPractice >" + EscapeXml(practiceNumber) + "</ProviderPractice>";
            }

            if (associatedPractice != null && associatedPractice.Length > 0)
            {
                soapString = soapString + "<AssociatedPractice>" + EscapeXml(associatedPractice) + "</AssociatedPractice>";
            }

            soapString = soapString + "</ProviderSearchRequest>" +
                                      "</soapenv:Body>" +
                                      "</soapenv:Envelope>";
            new System.Threading.Thread(() =>
            {
                HipService.CallService(soapString, "ProviderSearchRequest", progress, ParseProviderSearch, username, password);
            }).Start();
        }

        /// <summary>
        /// Sends every optional element: the provider name and practice, then Radius, then
        /// AssociatedPractice.
        /// </summary>
        public static void LoadProviderSearch(String fetchType, int fetchCount, double lastDistance, String lastProvider, 
            String radius, String associatedPractice, String surnameInstitution, String practiceNumber, String searchType, 
            double latitude, double longitude, string area, String suburb, String memberNumber, String disciplineCode, 
            HipService.ShowProgress progress, string username, string password)
        {
            IList<object> response = new List<Object>();
            String soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<ProviderSearchRequest xmlns=\"http://services.example/hip/app\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + EscapeXml(searchType) + "</SearchType>" +
                "<FetchType>" + EscapeXml(fetchType) + "</FetchType>" +
                "<FetchCount>" + fetchCount + "</FetchCount>";
            
            if (fetchType != null && fetchType == "MORE")
            {
                soapString +=   "<FetchLastDistance>" + lastDistance.ToString().Replace(',', '.') + "</FetchLastDistance>" +
                                "<FetchLastProvider>" + EscapeXml(lastProvider) + "</FetchLastProvider>";
            }
	                        
            if (latitude != 999 && longitude != 999)
            {
                soapString +=   "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude>" +
                                "<Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
	                        
            if (area != null && area.Length > 0)
            {
                soapString += "<Area>" + EscapeXml(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + EscapeXml(suburb) + "</Suburb>";
                }
            }

            soapString +=   "<MemberNumber>" + EscapeXml(memberNumber) + "</MemberNumber>" +
                            "<DisciplineCode>" + EscapeXml(disciplineCode) + "</DisciplineCode>";
            
            if (surnameInstitution != null && surnameInstitution.Length > 0)
            {
                soapString = soapString + "<ProviderName>" + EscapeXml(surnameInstitution) + "</ProviderName>";
            }
            
            if (practiceNumber != null && practiceNumber.Length > 0)
            {
                soapString = soapString + "<ProviderPractice >" + EscapeXml(practiceNumber) + "</ProviderPractice>";
            }

            if (radius != null && radius.Length > 0)
            {
                soapString += "<Radius>" + EscapeXml(radius) + "</Radius>";
            }
            
            if (associatedPractice != null && associatedPractice.Length > 0)
            {
                soapString = soapString + "<AssociatedPractice>" + EscapeXml(associatedPractice) + "</AssociatedPractice>";
            }

            soapString = soapString + "</ProviderSearchRequest>" +
                                      "</soapenv:Body>" +
                                      "</soapenv:Envelope>";
            new System.Threading.Thread(() =>
            {
                HipService.CallService(soapString, "ProviderSearchRequest", progress, ParseProviderSearch, username, password);
            }).Start();
        }

        /// <summary>
        /// Paged search without the provider-name, practice, radius or associated-practice filters.
        /// It sends the fetch fields, location, area and suburb, member number and discipline.
        /// </summary>
        public static void LoadProviderSearch(String fetchType, int fetchCount, double lastDistance, String lastProvider, String searchType, double latitude, double longitude, string area, String suburb, String memberNumber, String disciplineCode, HipService.ShowProgress progress, string username, string password)
        {
            IList<object> response = new List<Object>();
            String soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<ProviderSearchRequest xmlns=\"http://services.example/hip/app\" xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + EscapeXml(searchType) + "</SearchType>" +
                "<FetchType>" + EscapeXml(fetchType) + "</FetchType>" +
                "<FetchCount>" + fetchCount + "</FetchCount>";
            
            if (fetchType != null && fetchType == "MORE")
            {
                soapString +=   "<FetchLastDistance>" + lastDistance.ToString().Replace(',', '.') + "</FetchLastDistance>" +
                                "<FetchLastProvider>" + EscapeXml(lastProvider) + "</FetchLastProvider>";
            }
	                        
            if (latitude != 999 && longitude != 999)
            {
                soapString +=   "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude>" +
                                "<Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }
	                        
            if (area != null && area.Length > 0)
            {
                soapString += "<Area>" + EscapeXml(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + EscapeXml(suburb) + "</Suburb>";
                }
            }

            soapString +=   "<MemberNumber>" + EscapeXml(memberNumber) + "</MemberNumber>" +
                            "<DisciplineCode>" + EscapeXml(disciplineCode) + "</DisciplineCode>" +
                            "</ProviderSearchRequest>" +
                            "</soapenv:Body>" +
                            "</soapenv:Envelope>";
            new System.Threading.Thread(() =>
            {
                HipService.CallService(soapString, "ProviderSearchRequest", progress, ParseProviderSearch, username, password);
            }).Start();
        }

        /// <summary>
        /// Unpaged search: it sends no FetchType, FetchCount or last-position fields. Unlike the
        /// LoadProviderSearch overloads, the request carries the Version attribute.
        /// </summary>
        public static void ProviderSearch(String searchType, double latitude, double longitude, string area, String suburb, String memberNumber, String disciplineCode, HipService.ShowProgress progress, string username, string password)
        {
            String soapString =
                "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soapenv:Header/>" +
                "<soapenv:Body>" +
                "<ProviderSearchRequest xmlns=\"http://services.example/hip/app\" " +
                "Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<SearchType>" + EscapeXml(searchType) + "</SearchType>";

            if (latitude != 999 && longitude != 999)
            {
                soapString +=   "<Latitude>" + latitude.ToString().Replace(',', '.') + "</Latitude>" +
                                "<Longitude>" + longitude.ToString().Replace(',', '.') + "</Longitude>";
            }

            if (area != null && area.Length > 0)
            {
                soapString += "<Area>" + EscapeXml(area) + "</Area>";
                if (suburb != null && suburb.Length > 0)
                {
                    soapString = soapString + "<Suburb>" + EscapeXml(suburb) + "</Suburb>";
                }
            }

            soapString +=   "<MemberNumber>" + EscapeXml(memberNumber) + "</MemberNumber>" +
                            "<DisciplineCode>" + EscapeXml(disciplineCode) + "</DisciplineCode>";

            soapString = soapString + "</ProviderSearchRequest>" +
                                      "</soapenv:Body>" +
                                      "</soapenv:Envelope>";
            new System.Threading.Thread(() =>
            {
                HipService.CallService(soapString, "ProviderSearchRequest", progress, ParseProviderSearch, username, password);
            }).Start();
        }

        /// <summary>
        /// Reads to the end of the response, saving providers and special skills for every
        /// ProviderGeoLocations block that has content. Unlike LoadProviderSearch(XmlReader), it
        /// does not stop on an empty block. It returns null in every case, so callers see the data
        /// only through the repository.
        /// </summary>
        public static String ParseProviderSearch(XmlReader xmlReader)
        {
            System.Collections.Generic.IList<ProviderGeoLocation> newProviderGeoLocations = new System.Collections.Generic.List<ProviderGeoLocation>();
            System.Collections.Generic.IList<SpecialSkills> newSpecialSkills = new List<SpecialSkills>();
            String result = null;
            while (xmlReader.Read())
            {
                if ((xmlReader.Name == "ProviderGeoLocations") && xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                {
                    SyncProviderSearch.LoadProviderSearch(xmlReader, "ProviderGeoLocations", newProviderGeoLocations, searchType, newSpecialSkills);
                    MedaidRepository.SaveProviderGeoLocations(newProviderGeoLocations);
                    MedaidRepository.SaveProviderSpecialSkills(newSpecialSkills);
                }
            }

            return result;
        }

        /// <summary>
        /// Uploads the document.
        /// </summary>
        /// <param name="dependantNumber">Dependant number.</param>
        /// <param name="entityType">Entity type.</param>
        /// <param name="filename">Filename.</param>
        public static void UploadDocument (string dependantNumber, String entityType, String filename, HipService.ShowProgress progress, string username, string password)
        {
            // Builds DocumentDetails as a bare XML fragment, not a SOAP envelope, and passes it to
            // CallDocumentUploadService together with the file name. DocumentType is fixed to
            // MOBILEDOC.
            String xml = "<DocumentDetails>" +
                "<Entity>" + EscapeXml(dependantNumber) + "</Entity>" +
                "<EntityType>" + EscapeXml(entityType) + "</EntityType>" +
                "<DocumentType>MOBILEDOC</DocumentType>" +
                "<Source>" + WebProperties.Name + "</Source>" +
                "<Insurer>" + WebProperties.InsurerValue + "</Insurer>";
            // DeviceId is included only when it is positive. Zero or a negative id leaves the
            // element out.
            if (WebProperties.DeviceId > 0)
            {
                xml += "<DeviceId>" + WebProperties.DeviceId + "</DeviceId>";
            }
            xml += "</DocumentDetails>";
            new System.Threading.Thread(() =>
            {
                HipService.CallDocumentUploadService(xml, filename, progress, username, password);
            }).Start();

        }

        /// <summary>
        /// Null and empty count as the same value, and otherwise the comparison is ordinal and
        /// case-sensitive. Examples: (null, "") is true, ("", null) is true, (null, null) is true,
        /// ("A", "a") is false, ("A", null) is false.
        /// </summary>
        public static bool AreEqual(string a, string b)
        {
            if (string.IsNullOrEmpty(a))
            {
                return string.IsNullOrEmpty(b);
            }
            return string.Equals(a, b);
        }

        /// <summary>
        /// SecurityElement.Escape replaces &lt;, &gt;, &amp;, " and ' with entity references so the
        /// value can sit inside element text. For example, a&lt;b &amp; c becomes a&amp;lt;b
        /// &amp;amp; c.
        /// </summary>
        private static string EscapeXml(string value)
        {
            return System.Security.SecurityElement.Escape(value);
        }

        /// <summary>
        /// Shared by all threads. The provider parsers read it when the response arrives, not when
        /// the request is built, so a SetSearchType call between sending and parsing changes the
        /// value they pass on.
        /// </summary>
        private static string searchType;
        /// <summary>
        /// Must be called before a search is started so that both provider parsers pass the
        /// intended type to SyncProviderSearch.
        /// </summary>
        public static void SetSearchType(string providerSearchType)
        {
            searchType = providerSearchType;
        }
    }
}
