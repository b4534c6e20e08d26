/*
 * Sends a travel quote request to the SOAP service. GenerateTravelQuoteRequest concatenates its
 * arguments and shared properties into one envelope and adds the request header from WebUtilities.
 * It then starts a thread that hands the envelope to CallService, using the overload that takes no
 * response reader.
 */
using System;
using Database.SQLite.Mobile.DataAccess;
using Newtonsoft.Json;
using static Web.Service.Mobile.WebSync.HipService;

namespace Web.Service.Mobile.WebSync {
    class SyncTravelInsurance {
        public SyncTravelInsurance() {
        }

        public static void GenerateTravelQuoteRequest(long reqEntityNumber, string reqEntityType, long entityNumber,
            string entityType, string letterType, string dependantList, long dateFrom, long dateTo, string countryList,
            string premierSelected, ShowProgress progress, string username, string password) {

            // dateFrom and dateTo are written as plain integer digits, and each list argument goes
            // in as a single string, so callers must format the lists beforehand. The insurer
            // value appears twice: in the header and in the Insurer element.
            string soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                                "<soapenv:Header/><soapenv:Body>" +
                                "<GenerateTravelQuoteRequest xmlns=\"http://branedex.co.za/hip/app\"" +
                                " Version=\"" + WebProperties.WsdlVersion + "\">" + WebUtilities.GetRequestHeader() +
                                "<Source>" + WebProperties.Name + "</Source>" +
                                "<Insurer>" + WebProperties.InsurerValue + "</Insurer>" +
                                "<EntityNumber>" + entityNumber + "</EntityNumber>" +
                                "<EntityType>" + entityType + "</EntityType>" +
                                "<ReqEntityNumber>" + reqEntityNumber + "</ReqEntityNumber>" +
                                "<ReqEntityType>" + reqEntityType + "</ReqEntityType>" +
                                "<LetterType>" + letterType + "</LetterType>" +
                                "<DependantList>" + dependantList + "</DependantList>" +
                                "<DateFrom>" + dateFrom + "</DateFrom>" +
                                "<DateTo>" + dateTo + "</DateTo>" +
                                "<CountryList>" + countryList + "</CountryList>" +
                                "<PremierSelected>" + premierSelected + "</PremierSelected>" +
                                "</GenerateTravelQuoteRequest>" +
                                "</soapenv:Body></soapenv:Envelope>";

            // The call runs on a new thread, so the method returns before the service is
            // contacted.
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate ()
            {
                CallService(soapString, "GenerateTravelQuoteRequest", progress, username, password);
            })).Start();
        }
    }
}
