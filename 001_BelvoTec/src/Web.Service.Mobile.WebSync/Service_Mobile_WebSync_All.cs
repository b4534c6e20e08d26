/*
 * Sends SOAP requests to the app service and reads the replies with forward-only XmlReader
 * parsers. Three URL lookups build a request from a member number and dependant number, then start
 * a new thread that hands the envelope, a progress callback and a parser delegate to
 * HipService.CallService, and return at once. Their parsers pull the text of the first filled URL
 * element. The terms-and-conditions fetch instead calls CallService on the caller's thread and
 * casts what comes back to a TermsAndCondition record. The terms submission goes out on its own
 * thread with no parser.
 */
#pragma warning disable 1591

namespace Web.Service.Mobile.WebSync {
    using System;
    

    /// <remarks>
    ///This is the Access class for the SyncEmotionalWellbeing logic.
    /// </remarks>
    public class SyncEmotionalWellbeing {
        
        public SyncEmotionalWellbeing() {
        }
        
        /// <summary>
        /// Of its parameters, the body uses only entityNumber and dependantNo. The method returns
        /// before any reply exists, so its outcome reaches nobody through a return value;
        /// CallService receives progress and ParseSykedUrl instead.
        /// </summary>
        public static void SykedUrlRequest(string entityNumber, int dependantNo, string entityType, string reqEntityNumber, string reqEntityType, HipService.ShowProgress progress, string username, string password) {
            // The envelope is assembled by plain concatenation, with the version attribute from
            // WebProperties and the shared request header from WebUtilities placed ahead of
            // MemberNumber and DependantNo.
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" + 
                "<soapenv:Header/>" + 
                "<soapenv:Body>" + 
                "<SykedUrlRequest xmlns=\"http://service-host.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" + 
                WebUtilities.GetRequestHeader() + 
                "<MemberNumber>" + 
                entityNumber + 
                "</MemberNumber>" + 
                "<DependantNo>" + 
                dependantNo.ToString() + 
                "</DependantNo>" + 
                "</SykedUrlRequest>" + 
                "</soapenv:Body>" + 
                "</soapenv:Envelope>";
            // The thread is started and never joined, so the caller is not blocked; soapString,
            // progress and the credentials are captured by the delegate.
            new System.Threading.Thread(delegate() 
                    {
                        HipService.CallService(soapString, "SykedURLRequest", progress, new HipService.ParseXml(ParseSykedUrl), username, password); 
                    }).Start();
        }
        
        /// <summary>
        /// Scans forward and returns the text of the first URL element that has content, or null if
        /// the stream ends without one.
        /// </summary>
        public static string ParseSykedUrl(System.Xml.XmlReader xmlReader) {
            string url = null;
            // Read() is evaluated before the url check, so after a match the reader is advanced
            // one more node before the loop stops.
            for (
            ; (xmlReader.Read() 
                        && (url == null)); 
            ) {
                string name = xmlReader.Name;
                if ((name == "URL")) {
                    // The closing </URL> tag and an empty <URL/> also have Name "URL"; this check
                    // skips both, so only a start element with content is read.
                    if ((xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)) {
                        // Moves onto the text node; for <URL>abc</URL>, Value becomes "abc" and
                        // the next Read lands on the closing tag. A child element in place of text
                        // would give an empty string.
                        xmlReader.Read();
                        url = xmlReader.Value;
                        xmlReader.Read();
                    }
                }
            }
            return url;
        }
    }
}

namespace Web.Service.Mobile.WebSync {
    using System;
    

    /// <remarks>
    ///This is the Access class for the SyncGetActive logic.
    /// </remarks>
    public class SyncGetActive {
        
        public SyncGetActive() {
        }
        
        /// <summary>
        /// Same flow as SyncEmotionalWellbeing.SykedUrlRequest, but the body element is
        /// Wellness360UrlRequest and the reply goes to ParseWellnessUrl.
        /// </summary>
        public static void WellnessURLRequest(string entityNumber, int dependantNo, string entityType, string reqEntityNumber, string reqEntityType, HipService.ShowProgress progress, string username, string password) {
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" + 
                "<soapenv:Header/>" + 
                "<soapenv:Body>" + 
                "<Wellness360UrlRequest xmlns=\"http://service-host.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" + 
                WebUtilities.GetRequestHeader() + 
                "<MemberNumber>" + 
                entityNumber + 
                "</MemberNumber>" + 
                "<DependantNo>" + 
                dependantNo.ToString() + 
                "</DependantNo>" + 
                "</Wellness360UrlRequest>" + 
                "</soapenv:Body>" + 
                "</soapenv:Envelope>";
            new System.Threading.Thread(delegate() 
                    {
                        HipService.CallService(soapString, "Wellness360UrlRequest", progress, new HipService.ParseXml(ParseWellnessUrl), username, password); 
                    }).Start();
        }
        
        /// <summary>
        /// Same scan as ParseSykedUrl: the text of the first URL element with content, or null.
        /// </summary>
        public static string ParseWellnessUrl(System.Xml.XmlReader xmlReader) {
            string url = null;
            for (
            ; (xmlReader.Read() 
                        && (url == null)); 
            ) {
                string name = xmlReader.Name;
                if ((name == "URL")) {
                    if ((xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)) {
                        xmlReader.Read();
                        url = xmlReader.Value;
                        xmlReader.Read();
                    }
                }
            }
            return url;
        }
    }
}

namespace Web.Service.Mobile.WebSync {
    using System;
    

    /// <remarks>
    ///This is the Access class for the SyncNutritionAndFitness logic.
    /// </remarks>
    public class SyncNutritionAndFitness {
        
        public SyncNutritionAndFitness() {
        }
        
        /// <summary>
        /// Sends the same Wellness360UrlRequest body as SyncGetActive.WellnessURLRequest, with its
        /// own copy of the parser.
        /// </summary>
        public static void WellnessURLRequest(string entityNumber, int dependantNo, string entityType, string reqEntityNumber, string reqEntityType, HipService.ShowProgress progress, string username, string password) {
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" + 
                "<soapenv:Header/>" + 
                "<soapenv:Body>" + 
                "<Wellness360UrlRequest xmlns=\"http://service-host.example/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" + 
                WebUtilities.GetRequestHeader() + 
                "<MemberNumber>" + 
                entityNumber + 
                "</MemberNumber>" + 
                "<DependantNo>" + 
                dependantNo.ToString() + 
                "</DependantNo>" + 
                "</Wellness360UrlRequest>" + 
                "</soapenv:Body>" + 
                "</soapenv:Envelope>";
            new System.Threading.Thread(delegate() 
                    {
                        HipService.CallService(soapString, "Wellness360UrlRequest", progress, new HipService.ParseXml(ParseWellnessUrl), username, password); 
                    }).Start();
        }
        
        public static string ParseWellnessUrl(System.Xml.XmlReader xmlReader) {
            string url = null;
            for (
            ; (xmlReader.Read() 
                        && (url == null)); 
            ) {
                string name = xmlReader.Name;
                if ((name == "URL")) {
                    if ((xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)) {
                        xmlReader.Read();
                        url = xmlReader.Value;
                        xmlReader.Read();
                    }
                }
            }
            return url;
        }

    }
}

namespace Web.Service.Mobile.WebSync {
    using System;
    

    /// <remarks>
    ///This is the Access class for the SyncTermsAndConditions logic.
    /// </remarks>
    public class SyncTermsAndConditions {
        
        public SyncTermsAndConditions() {
        }
        
        /// <summary>
        /// Unlike the URL lookups, this call blocks the calling thread until CallService returns.
        /// The envelope puts its elements under the app prefix and carries only an InsurerNumber
        /// header rather than WebUtilities' header.
        /// </summary>
        public static Database.SQLite.Mobile.DataAccess.TermsAndCondition LoadTermsAndConditions(string entity, string entityType, string insurer, string username, string password) {
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"  xmlns:app=\"http://service-host.example/hip/app\" >" + 
                "<soapenv:Body>" + 
                "<app:GetTermsAndConditionsRequest>" + 
                "<app:Header >" + 
                "<app:InsurerNumber >" + 
                insurer + 
                "</app:InsurerNumber >" + 
                "</app:Header >" + 
                "<app:Entity>" + 
                entity + 
                "</app:Entity>" + 
                "<app:EntityType>" + 
                entityType + 
                "</app:EntityType >" + 
                "</app:GetTermsAndConditionsRequest>" + 
                "</soapenv:Body>" + 
                "</soapenv:Envelope>";
            // Uses the CallService overload without a progress callback and casts its result
            // directly.
            Database.SQLite.Mobile.DataAccess.TermsAndCondition ret = ((Database.SQLite.Mobile.DataAccess.TermsAndCondition)(HipService.CallService(soapString, "GetTermsAndConditionsRequest", new HipService.ParseXml(LoadTermsAndCondtionsResult), username, password)));
            return ret;
        }
        
        /// <summary>
        /// Fills DocumentNumber and DocumentType from their elements. Result is never set here, so
        /// it stays null in the returned record.
        /// </summary>
        public static Database.SQLite.Mobile.DataAccess.TermsAndCondition LoadTermsAndCondtionsResult(System.Xml.XmlReader xmlReader) {
            // cont is never set to false, so the loop runs until Read() returns false at the end
            // of the stream.
            bool cont = true;
            Database.SQLite.Mobile.DataAccess.TermsAndCondition termsAndCondition = new Database.SQLite.Mobile.DataAccess.TermsAndCondition();
            for (
            ; (cont 
                        && xmlReader.Read()); 
            ) {
                string name = xmlReader.Name;
                // Name includes any namespace prefix, so only unprefixed elements match. For
                // example, <DocumentNumber>12</DocumentNumber> sets "12" and leaves the reader on
                // the closing tag. A later element with the same name overwrites the earlier
                // value.
                if ((name == "DocumentNumber")) {
                    xmlReader.Read();
                    termsAndCondition.DocumentNumber = xmlReader.Value;
                    xmlReader.Read();
                }
                else {
                    if ((name == "DocumentType")) {
                        xmlReader.Read();
                        termsAndCondition.DocumentType = xmlReader.Value;
                        xmlReader.Read();
                    }
                }
            }
            // Never null; a reply with neither element yields a record whose three properties are
            // all null.
            return termsAndCondition;
        }
        
        /// <summary>
        /// Sends the user's result for one document. It returns at once, and CallService runs on a
        /// new thread with progress but no parser, so nothing from the reply is returned.
        /// </summary>
        public static void sendTermsAndConditions(string entity, string entityType, string insurer, string result, string documentNumber, string documentType, string username, string password, HipService.ShowProgress progress) {
            String soapString = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:app=\"http://service-host.example/hip/app\" >" + 
                "<soapenv:Body>" + 
                "<app:ReviewTermsAndCondRequest >" + 
                "<app:Header >" + 
                "<app:InsurerNumber >" + 
                insurer + 
                "</app:InsurerNumber >" + 
                "</app:Header >" + 
                "<app:Entity>" + 
                entity + 
                "</app:Entity>" + 
                "<app:EntityType>" + 
                entityType + 
                "</app:EntityType >" + 
                "<app:Result>" + 
                result + 
                "</app:Result>" + 
                "<app:DocumentNumber>" + 
                documentNumber + 
                "</app:DocumentNumber>" + 
                "<app:DocumentType>" + 
                documentType + 
                "</app:DocumentType>" + 
                "</app:ReviewTermsAndCondRequest>" + 
                "</soapenv:Body>" + 
                "</soapenv:Envelope>";
            new System.Threading.Thread(delegate() 
                    {
                        HipService.CallService(soapString, "ReviewTermsAndCondRequest", progress, username, password); 
                    }).Start();
        }
    }
}

#pragma warning restore 1591
