/*
 * Sends a ChronicWorkflowRequest carrying a Version attribute from WebProperties.WsdlVersion, the
 * member and dependant numbers, and the diagnosis list. The list is inserted as raw text, so the
 * caller must pass it already shaped as that element's content.
 */
using Database.SQLite.Mobile.DataAccess;
using System;
using Newtonsoft.Json;
using System.Threading;

namespace Web.Service.Mobile.WebSync
{
    public class SyncConditions
    {
        public SyncConditions()
        {

        }
        
        public static void ChronicWorkflowRequest(string entityNumber, int dependantNo, string diagnosisList, string provider, HipService.ShowProgress progress, string username, string password)
        {
            String soapString = @"<soapenv:Envelope xmlns:soapenv=""http://schemas.xmlsoap.org/soap/envelope/""><soapenv:Header/><soapenv:Body>" +
                                @"<ChronicWorkflowRequest xmlns=""http://branedex.co.za/hip/app""" + @" Version=""" + WebProperties.WsdlVersion + @""">" +
                                WebUtilities.GetRequestHeader() +
                                @"<MemberNumber>" + entityNumber + @"</MemberNumber><DependantNo>" + dependantNo.ToString() + @"</DependantNo><DiagnosisList>" + diagnosisList + @"</DiagnosisList>";

            // Provider is left out entirely when it is null or empty.
            if (!string.IsNullOrEmpty(provider))
            {
                soapString += @"<Provider>" + provider + @"</Provider>";
            }
            
            soapString += "</ChronicWorkflowRequest></soapenv:Body></soapenv:Envelope>";

            // No response parser is passed and the thread is not joined, so this returns at once
            // and the outcome is left to HipService.CallService and progress.
            new Thread(() => HipService.CallService(soapString, @"ChronicWorkflowRequest", progress, username, password)).Start();
        }
		
    }
}
