/*
 * Requests a member's health saver account details from the SOAP service and copies the reply into
 * a HealthSaverDetail object supplied by the caller. HealthSaverDetailRequest builds the envelope,
 * then on a new thread stores the target object in a thread-static field and calls
 * HipService.CallService with ParseMemberHealthSaverResponse as the parser, which writes into that
 * field.
 */
using System;
using Database.SQLite.Mobile.DataAccess;
using System.Xml;

namespace Web.Service.Mobile.WebSync
{
	public class SyncHealthSaver
	{
        /// <summary>
        /// ThreadStatic gives each thread its own copy. The object set on the worker thread is
        /// therefore visible to the parser only when the parser runs on that same thread, and
        /// requests on separate threads do not overwrite each other's target.
        /// </summary>
        [ThreadStatic]
        private static HealthSaverDetail healthSaverDetail;

        public SyncHealthSaver()
        {
        }

        public static void HealthSaverDetailRequest(String memberNumber, HipService.ShowProgress progress, HealthSaverDetail healthSaver, String username, String password)
        {
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Header/>" +
                                    "<soapenv:Body><GetHealthsaverDetailsRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                                    WebUtilities.GetRequestHeader() +
                                    "<MemberNumber>" + memberNumber + "</MemberNumber></GetHealthsaverDetailsRequest></soapenv:Body></soapenv:Envelope>";

            HipService.ParseXml parser = new HipService.ParseXml(ParseMemberHealthSaverResponse);
            new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                // Set on the worker thread, before the service call, because a value set on the
                // caller's thread would not be seen here.
                healthSaverDetail = healthSaver;
                HipService.CallService(soapString, "GetHealthsaverDetailsRequest", progress, parser, username, password);
            })).Start();
        }

        /// <summary>
        /// Walks the whole response and fills five string properties from their elements.
        /// Self-closing or missing elements leave the existing values unchanged, and a repeated
        /// element overwrites the earlier value. It always returns null, so the details reach the
        /// caller only through the shared object.
        /// </summary>
        public static String ParseMemberHealthSaverResponse(XmlReader xmlReader)
        {
            while (xmlReader.Read())
            {
                if (xmlReader.Name == "HealthsaverPolicyNumber")
                {
                    if (xmlReader.IsStartElement() && xmlReader.IsEmptyElement == false)
                    {
                        xmlReader.Read();
                        healthSaverDetail.PolicyNumber = xmlReader.Value;
                        xmlReader.Read();
                    }
                } else if (xmlReader.Name == "AvailableBalance") {
                    if (xmlReader.IsStartElement() && xmlReader.IsEmptyElement == false)
                    {
                        xmlReader.Read();
                        healthSaverDetail.AvailableBalance = xmlReader.Value;
                        xmlReader.Read();
                    }
                } else if (xmlReader.Name == "Contribution") {
                    if (xmlReader.IsStartElement() && xmlReader.IsEmptyElement == false)
                    {
                        xmlReader.Read();
                        healthSaverDetail.Contribution = xmlReader.Value;
                        xmlReader.Read();
                    }
                } else if (xmlReader.Name == "CreditAvailable") {
                    if (xmlReader.IsStartElement() && xmlReader.IsEmptyElement == false)
                    {
                        xmlReader.Read();
                        healthSaverDetail.CreditAvailable = xmlReader.Value;
                        xmlReader.Read();
                    }
                } else if (xmlReader.Name == "StartDate") {
                    if (xmlReader.IsStartElement() && xmlReader.IsEmptyElement == false)
                    {
                        xmlReader.Read();
                        healthSaverDetail.StartDateTime = xmlReader.Value;
                        xmlReader.Read();
                    }
                }
            }

            return null;
        }
    }
}
