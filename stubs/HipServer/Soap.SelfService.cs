// Stand-in of the medical aid's backend: self service — enquiries, contact details changes, partner site URLs
// (MediPost, BrandMed, Syked, Wellness360), Hello Doctor call-backs, chronic registration (ICD search and workflow), savings refunds.
// Every submission is kept in State.Submissions; changes show in later answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace HipServer
{
    public sealed partial class Server
    {
        private string LogEnquiry(SoapRequest r)
        {
            string message = r.V("Message");
            if (string.IsNullOrWhiteSpace(message))
            {
                return Denied(r, "Please enter a message.");
            }
            Submission s = Keep(r);
            string member = string.IsNullOrEmpty(r.V("EntityNumber")) ? r.User.MemberNumber : r.V("EntityNumber");
            string reference = "ENQ" + (1000 + state.Submissions.Count(x => x.Request == r.Name));
            s.Fields["Reference"] = reference;
            state.AddFeedItem(member, "enquiry", "Query logged: " + reference,
                "We have received your query and will respond within 2 working days: " + message);
            return Success(r, "Your query has been logged. Reference " + reference + ".");
        }

        private string ChangeContactDetails(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("EntityNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            DependantData d = m.Dependant(r.Long("DependantNo"));
            if (d == null)
            {
                return Denied(r, "Dependant " + r.V("DependantNo") + " was not found.");
            }
            string email = r.V("Email") ?? "";
            if (email != "" && !email.Contains("@"))
            {
                return Denied(r, "The email address is not valid.");
            }
            Keep(r);
            d.ContactTelephone = r.V("ContactTelephone");
            d.CellPhoneNo = r.V("CellPhoneNo");
            d.Email = email;
            d.PostalAddress = ReadAddress(r.E("PostalAddress"));
            d.PhysicalAddress = ReadAddress(r.E("PhysicalAddress"));
            d.ContactTelephoneInvalid = d.CellPhoneNoInvalid = d.EmailInvalid = d.PhysicalAddressInvalid = d.PostalAddressInvalid = null;
            if (d.DependantType == "H")
            {
                m.ContactTelephone = d.ContactTelephone;
                m.CellPhoneNo = d.CellPhoneNo;
                m.Email = d.Email;
                m.PostalAddress = d.PostalAddress;
                m.PhysicalAddress = d.PhysicalAddress;
                m.ContactTelephoneInvalid = m.CellPhoneNoInvalid = m.EmailInvalid = m.PhysicalAddressInvalid = m.PostalAddressInvalid = null;
            }
            return Success(r, "Your contact details have been updated.");
        }

        private static Address ReadAddress(XmlElement e)
        {
            if (e == null)
            {
                return null;
            }
            Func<string, string> v = name => SoapRequest.Find(e, name)?.InnerText.Trim();
            return new Address { Line1 = v("Line1"), Line2 = v("Line2"), Line3 = v("Line3"), Line4 = v("Line4"), Postcode = v("Postcode") };
        }

        /// <summary>
        /// The signed-in member's dependant that a request names by MemberNumber and DependantNo.
        /// Returns null and sets denied to the answer where the member or the dependant is not there.
        /// </summary>
        private DependantData DependantOf(SoapRequest r, out MemberData m, out string denied)
        {
            m = MemberOf(r, r.V("MemberNumber"), out denied);
            DependantData d = m?.Dependant(r.Long("DependantNo"));
            if (m != null && d == null)
            {
                denied = Denied(r, "Dependant " + r.V("DependantNo") + " was not found.");
            }
            return d;
        }

        private string HelloDoctorCallBack(SoapRequest r)
        {
            MemberData m;
            string denied;
            return DependantOf(r, out m, out denied) == null ? denied : Record(r, "A Hello Doctor practitioner will call you back shortly.");
        }

        private string UrlRequest(SoapRequest r, string kind)
        {
            MemberData m;
            string denied;
            DependantData d = DependantOf(r, out m, out denied);
            if (d == null)
            {
                return denied;
            }
            Keep(r);
            string url = BaseUrl + "/web/" + kind + "?member=" + m.MemberNumber + "&dependant=" + d.DependantNo;
            return Success(r, "URL created.", x => x.El("URL", url));
        }

        private string ChronicConditions(SoapRequest r)
        {
            string search = (r.V("SearchString") ?? "").Trim();
            List<ConditionData> list = search.Length == 0 ? new List<ConditionData>() : state.Conditions.Where(c =>
                (c.ICD ?? "").StartsWith(search, StringComparison.OrdinalIgnoreCase) ||
                (c.Name ?? "").IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 ||
                (c.Description ?? "").IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0).Take(20).ToList();
            return Success(r, list.Count + " conditions.", x =>
            {
                x.Open("Conditions");
                foreach (var c in list)
                {
                    x.Open("Condition").El("Description", c.Description).El("Name", c.Name).El("ICD", c.ICD).Close("Condition");
                }
                x.Close("Conditions");
            });
        }

        private string ChronicWorkflow(SoapRequest r)
        {
            MemberData m;
            string denied;
            DependantData d = DependantOf(r, out m, out denied);
            if (d == null)
            {
                return denied;
            }
            string[] codes = (r.V("DiagnosisList") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).ToArray();
            if (codes.Length == 0)
            {
                return Denied(r, "Please select at least one condition.");
            }
            string unknown = codes.FirstOrDefault(c => !state.Conditions.Any(k => string.Equals(k.ICD, c, StringComparison.OrdinalIgnoreCase)));
            if (unknown != null)
            {
                return Denied(r, "Unknown ICD-10 code " + unknown + ".");
            }
            Submission s = Keep(r);
            string reference = "CHR" + (1000 + state.Submissions.Count(x => x.Request == r.Name));
            s.Fields["Reference"] = reference;
            state.AddFeedItem(m.MemberNumber, "enquiry", "Chronic registration received: " + reference,
                "We have received the chronic registration for " + d.FirstName + " (" + string.Join(", ", codes) + "). A case manager will contact you.");
            return Success(r, "Your chronic registration request has been submitted. Reference " + reference + ".");
        }

        // ---------------------------------------------------------------- savings refunds

        /// <summary>How many refundable claim lines one NEW or HISTORY answer carries.</summary>
        public int RefundPageSize { get; set; } = 20;

        private string RefundableClaims(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("MemberNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            string fetchType = r.V("FetchType") ?? "NEW";
            long start = r.Long("ClaimLineNumberStart");
            IEnumerable<ClaimLineData> lines = state.RefundableClaimLines.Where(l => l.MemberNumber == m.MemberNumber && l.RefundRequested == 0)
                .OrderByDescending(l => l.ClaimLineNumber);
            if (fetchType == "UPDATE")
            {
                lines = lines.Where(l => l.ClaimLineNumber > start);
            }
            else if (fetchType == "HISTORY")
            {
                lines = lines.Where(l => l.ClaimLineNumber < start).Take(RefundPageSize);
            }
            else
            {
                lines = lines.Take(RefundPageSize);
            }
            List<ClaimLineData> list = lines.ToList();
            return Success(r, list.Count == 0 ? "No Refundable Claims Available." : list.Count + " refundable claim lines.", x =>
            {
                WriteSavings(x, m.Savings ?? new SavingsData());
                if (list.Count == 0)
                {
                    x.Empty("ClaimLines");
                    return;
                }
                x.Open("ClaimLines");
                foreach (var l in list)
                {
                    x.Open("ClaimLine").El("ClaimNumber", l.ClaimNumber).El("ClaimLineNumber", l.ClaimLineNumber).El("ProviderName", l.ProviderName)
                        .El("TreatmentDate", l.TreatmentDate).El("CodeType", l.CodeType).El("Code", l.Code).El("CodeDescription", l.CodeDescription)
                        .Amount("TotalFee", l.TotalFee).Amount("AmountPaid", l.AmountPaid).Amount("MaximumRefund", l.MaximumRefund)
                        .El("ProviderNumber", l.ProviderNumber).El("BHFNumber", l.BHFNumber).Close("ClaimLine");
                }
                x.Close("ClaimLines");
            });
        }

        private string RefundClaim(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("MemberNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            ClaimLineData line = state.RefundableClaimLines.FirstOrDefault(l => l.MemberNumber == m.MemberNumber
                && l.ClaimNumber == r.Long("ClaimNumber") && l.ClaimLineNumber == r.Long("ClaimLineNumber"));
            if (line == null)
            {
                return Denied(r, "The claim line was not found.");
            }
            if (line.RefundRequested > 0)
            {
                return Denied(r, "A refund has already been requested for this claim line.");
            }
            decimal amount;
            if (!decimal.TryParse(r.V("RefundAmountRequested"), NumberStyles.Number, CultureInfo.InvariantCulture, out amount) || amount <= 0)
            {
                return Denied(r, "The refund amount is not valid.");
            }
            if (amount > line.MaximumRefund)
            {
                return Denied(r, "The refund amount is more than the maximum refund of R" + line.MaximumRefund.ToString("0.00", CultureInfo.InvariantCulture) + ".");
            }
            SavingsData savings = m.Savings ?? (m.Savings = new SavingsData());
            if (amount > savings.AvailableSavings)
            {
                return Denied(r, "Your available savings are not enough for this refund.");
            }
            Keep(r);
            line.RefundRequested = amount;
            savings.AvailableSavings -= amount;
            savings.ReservedSavings += amount;
            state.AddFeedItem(m.MemberNumber, "payment", "Savings refund requested",
                "A refund of R" + amount.ToString("0.00", CultureInfo.InvariantCulture) + " from your savings for claim " + line.ClaimNumber + " will be paid within 5 working days.");
            return Success(r, "Your refund request has been submitted.", x => WriteSavings(x, savings));
        }

        /// <summary>A card or letter request for a member of the data: kept, and answered naming what is sent.</summary>
        private string SendToMember(SoapRequest r, string memberNumber, string what)
        {
            string denied;
            if (MemberOf(r, memberNumber, out denied) == null)
            {
                return denied;
            }
            return Record(r, "Your " + what + " has been sent to your email address.");
        }

        private static string LetterName(string letterType)
        {
            switch (letterType)
            {
                case "MEM_CERT": return "membership certificate";
                case "MEM_TAX": return "tax certificate";
                default: return letterType + " letter";
            }
        }
    }
}
