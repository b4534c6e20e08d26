/*
 * Holds one terms-and-conditions record as an SQLite row keyed by DocumentNumber;
 * SyncTermsAndConditions fills it from a service reply.
 */
#pragma warning disable 1591

namespace Database.SQLite.Mobile.DataAccess {
    
    
    public class TermsAndCondition {
        
        public TermsAndCondition() {
        }
        
        public TermsAndCondition(string documentNumber, string documentType, string result) {
            this.DocumentNumber = documentNumber;
            this.DocumentType = documentType;
            this.Result = result;
        }
        
        /// <summary>
        /// As primary key, no two rows in the table can share a DocumentNumber, and it is capped at
        /// 50 characters.
        /// </summary>
        [global::SQLite.PrimaryKeyAttribute()]
        [global::SQLite.MaxLengthAttribute(50)]
        public string DocumentNumber {
            get;
            set;
        }
        
        public string DocumentType {
            get;
            set;
        }
        
        public string Result {
            get;
            set;
        }
    }
}

#pragma warning restore 1591
