/*
 * Builds a SOAP claims request for a member, optionally a dependant, with a fetch type and a
 * starting claim number. It sends the request through HipService.CallService on a new background
 * thread, with ParseQuickNoteRespose as the response parser. The parser scans the reply for a
 * non-empty QuickNote element. When it finds one, it clears the stored quick notes, hands the
 * reader to the XmlReader overload of LoadQuickNotes, and saves the list that overload fills.
 * LoadQuickNote reads one contact detail's fields and stores its contact methods through
 * SyncContactDetails. DeleteQuickNote removes one stored note locally, reporting START and SUCCESS
 * around the delete.
 */
using System;
using Android.App;
using Android.Util;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using System.Threading;
using System.Xml;
using System.Collections;
using Database.SQLite.Mobile.DataAccess;
using Android.Runtime;
using Android;
using Java.Net;
using System.Collections.Generic;

namespace Web.Service.Mobile.WebSync
{
    public class SyncQuickNote
    {
        public SyncQuickNote() {}

        /// <summary>
        /// HipService.CallService runs on the new thread, so this method returns before the request
        /// is sent or the reply parsed.
        /// </summary>
        public static void LoadQuickNotes(long memberNumber, long dependantNumber, string fetchType, long claimNumberStart, HipService.ShowProgress progress, string username, string password)
        {
            string request = "" +
                    "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +

                    "<soapenv:Header/>" +
                    "<soapenv:Body>" +
                    "<ClaimsRequest xmlns=\"http://branedex.co.za/hip/app\">" +
                    WebUtilities.GetRequestHeader() +
                    "<MemberNumber>" + memberNumber.ToString() + "</MemberNumber>";
            // -1 means no dependant, and the DependantNo element is then left out entirely rather
            // than sent as -1; dependantNumber 2 adds <DependantNo>2</DependantNo> right after
            // MemberNumber.
            if (dependantNumber != -1)
                request = request + "<DependantNo>" + dependantNumber.ToString() + "</DependantNo>";

            request = request + "<FetchType>" + fetchType + "</FetchType>";
            request = request + "<ClaimNumberStart>" + claimNumberStart.ToString() + "</ClaimNumberStart>";
            // Closes the request, body and envelope in the reverse order they were opened, so the
            // finished string is one well-formed XML document.
            request = request + "</ClaimsRequest>" +
                    "</soapenv:Body>" +
                    "</soapenv:Envelope>";

            // The lambda captures the completed request string, and the credentials are passed
            // straight through to CallService.
            new Thread(() =>
            {
                HipService.CallService(request, "ClaimsRequest", progress, new HipService.ParseXml(ParseQuickNoteRespose), username, password);
            }).Start();
        }

        /// <summary>
        /// Passed to CallService as a HipService.ParseXml delegate; extraField is never assigned,
        /// so the return value is always null.
        /// </summary>
        public static string ParseQuickNoteRespose(XmlReader xmlReader)
        {
            string extraField = null;
            IList<QuickNote> quickNotes = new List<QuickNote>();
            QuickNote quickNote = new QuickNote();

            // check if <QuickNote> exists first
            while (xmlReader.Read())
            {
                // Only a non-empty QuickNote start tag triggers a reload, and an empty or absent
                // element leaves the stored notes as they are. Deleting before loading makes the
                // saved notes replace the previous set rather than add to it.
                if (xmlReader.Name == "QuickNote" && xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                {
                    MedaidRepository.DeleteQuickNotes();
                    LoadQuickNotes(xmlReader, "QuickNotes", quickNotes);
                    MedaidRepository.SaveQuickNotes(quickNotes);
                }
            }

            return extraField;
        }

        /// <summary>
        /// Advances the shared reader until a node named closingTag, so the caller's loop continues
        /// from that point.
        /// </summary>
        public static void LoadQuickNotes(XmlReader xmlReader, string closingTag, IList<QuickNote> contactDetails)
        {
            bool readXml = true;

            // readXml is tested before Read, so once closingTag is seen the loop ends without
            // consuming another node.
            while (readXml && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    // <SchemeContact>
                    case "SchemeContact":
                        if (xmlReader.IsStartElement())
                        {
                            ContactDetail contactDetail = new ContactDetail();
                        }
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            readXml = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Fills contactDetail from child elements until closingTag. Each text field is read by
        /// stepping onto the text node, taking its Value, then stepping past it.
        /// </summary>
        public static void LoadQuickNote(XmlReader xmlReader, string closingTag, ContactDetail contactDetail)
        {
            bool readXml = true;
            IList<ContactMethod> contactMethods = null;

            while (readXml && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    // <EntityNumber>
                    case "EntityNumber":
                        // The first Read moves onto the text inside EntityNumber. The second moves
                        // onto its end tag, so that tag is not matched again as a new case.
                        xmlReader.Read();
                        contactDetail.EntityNumber = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    // <EntityType>
                    case "EntityType":
                        xmlReader.Read();
                        contactDetail.EntityType = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    // < Name>
                    case "Name":
                        xmlReader.Read();
                        contactDetail.Name = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    // <ContactUsDescription>
                    case "ContactUsDescription":
                        xmlReader.Read();
                        contactDetail.ContactUsDescription = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    // <ContactOrder>
                    case "ContactOrder":
                        xmlReader.Read();
                        // Convert.ToInt64 turns "3" into 3 and throws a FormatException on text
                        // that is not an integer.
                        contactDetail.ContactOrder = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    // <ContactMethods>
                    case "ContactMethods":
                        // contactDetail.EntityNumber is passed as the key for the contact methods,
                        // so EntityNumber must come before ContactMethods in the element for the
                        // key to be set.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement) 
                        {
                            contactMethods = new List<ContactMethod>();
                            SyncContactDetails.LoadContactMethods(xmlReader, "ContactMethods", contactDetail.EntityNumber, contactMethods);
                            // Contact methods are saved here as soon as they are read, separately
                            // from the contact detail that holds them.
                            MedaidRepository.SaveContactMethods(contactMethods);
                        }
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            readXml = false;
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Runs synchronously on the caller's thread, unlike the request methods, and calls
        /// progress with an empty message and a null third argument.
        /// </summary>
        public static void DeleteQuickNote(QuickNote quickNote, HipService.ShowProgress progress)
        {
            progress("START", "", null);
            MedaidRepository.DeleteQuickNote(quickNote);
            progress("SUCCESS", "", null);
        }
    }
}
