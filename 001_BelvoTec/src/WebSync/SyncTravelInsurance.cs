/*
 * Builds a SOAP GenerateTravelQuoteRequest from the requesting and target entities, letter type,
 * dependants, date range, countries and premier choice, then sends it with HipService.CallService
 * on a new thread. Unlike the tariff call, no result parser is passed. String arguments are
 * escaped with SecurityElement.Escape, while numbers and the WebProperties Name and InsurerValue
 * values are inserted as they are. The dates are long values written as plain numbers.
 */
using System;
using System.Security;
using System.Threading;

namespace WebSync
{
    class SyncTravelInsurance
    {
        public SyncTravelInsurance()
        {
        }


        /// <summary>
        /// Returns once the thread starts, and the outcome reaches the caller through progress.
        /// </summary>
        public static void GenerateTravelQuoteRequest(long reqEntityNumber, string reqEntityType, long entityNumber, string entityType, string letterType, string dependantList, long dateFrom, long dateTo, string countryList, string premierSelected, HipService.ShowProgress progress, string username, string password)
        {

            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
              "<soapenv:Header/>" +
              "<soapenv:Body>" +
              "<GenerateTravelQuoteRequest xmlns=\"http://hip-provider.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                WebUtilities.GetRequestHeader() +
                "<Source>" + WebProperties.Name + "</Source>" +
                "<Insurer>" + WebProperties.InsurerValue + "</Insurer>" +
                "<EntityNumber>" + entityNumber + "</EntityNumber>" +
                "<EntityType>" + SecurityElement.Escape(entityType) + "</EntityType>" +
                "<ReqEntityNumber>" + reqEntityNumber + "</ReqEntityNumber>" +
                "<ReqEntityType>" + SecurityElement.Escape(reqEntityType) + "</ReqEntityType>" +
                "<LetterType>" + SecurityElement.Escape(letterType) + "</LetterType>" +
                "<DependantList>" + SecurityElement.Escape(dependantList) + "</DependantList>" +
                "<DateFrom>" + dateFrom + "</DateFrom>" +
                "<DateTo>" + dateTo + "</DateTo>" +
                "<CountryList>" + SecurityElement.Escape(countryList) + "</CountryList>" +
                "<PremierSelected>" + SecurityElement.Escape(premierSelected) + "</PremierSelected>" +
              "</GenerateTravelQuoteRequest>" +
              "</soapenv:Body>" +
              "</soapenv:Envelope>";

            Thread thread = new Thread(() =>
                HipService.CallService(soapString, progress, username, password)
              );

            thread.Start();
        }
    }
}
