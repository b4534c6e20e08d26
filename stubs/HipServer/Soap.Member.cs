// Stand-in of the medical aid's backend: MemberRequest (member, dependants, feed, contacts, savings, requirements,
// disciplines, wellness, search distances, billing) and the HealthSaver details, in the order SyncMemberDetails.Load reads them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HipServer
{
    public sealed partial class Server
    {
        private string MemberRequest(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("MemberNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            Func<string, bool> yes = name => r.V(name) == "Y";
            string fetchType = r.V("FeedFetchType");
            long feedStart = r.Long("FeedItemIdStart");
            int feedCount = (int)r.Long("FeedFetchCount");

            return Success(r, "Member details loaded.", x =>
            {
                WriteMember(x, m, yes("IncludeProfilePicture"), yes("IncludeNextOfKin"), yes("IncludeDependantContactDetails"));

                IEnumerable<FeedItemData> feed = state.FeedItems.Where(f => f.MemberNumber == m.MemberNumber && f.ItemId > feedStart)
                    .OrderByDescending(f => f.ItemId);
                if (fetchType != "UPDATE" && feedCount > 0)
                {
                    feed = feed.Take(feedCount);
                }
                WriteFeedItems(x, feed.ToList());

                if (m.Savings != null)
                {
                    WriteSavings(x, m.Savings);
                }

                if (m.OutstandingRequirements.Count > 0)
                {
                    x.Open("OutstandingRequirements");
                    foreach (var req in m.OutstandingRequirements)
                    {
                        x.Open("OutstandingRequirement").El("RequirementNumber", req.RequirementNumber).El("Description", req.Description)
                            .Close("OutstandingRequirement");
                    }
                    x.Close("OutstandingRequirements");
                }

                if (yes("IncludeSchemeContacts") && state.SchemeContacts.Count > 0)
                {
                    x.Open("SchemeContacts");
                    foreach (var c in state.SchemeContacts.OrderBy(c => c.ContactOrder))
                    {
                        x.Open("SchemeContact").El("EntityNumber", c.EntityNumber).El("EntityType", c.EntityType).El("Name", c.Name)
                            .El("ContactUsDescription", c.ContactUsDescription).El("ContactOrder", c.ContactOrder);
                        if (c.ContactMethods.Count > 0)
                        {
                            x.Open("ContactMethods");
                            foreach (var cm in c.ContactMethods)
                            {
                                x.Open("ContactMethod").El("Type", cm.Type).El("CardRequired", cm.CardRequired).El("CardOrder", cm.CardOrder)
                                    .El("CardDescription", cm.CardDescription).El("ContactUsRequired", cm.ContactUsRequired)
                                    .El("Value", cm.Value).El("Value2", cm.Value2).El("Value3", cm.Value3).El("Value4", cm.Value4)
                                    .Close("ContactMethod");
                            }
                            x.Close("ContactMethods");
                        }
                        x.Close("SchemeContact");
                    }
                    x.Close("SchemeContacts");
                }

                if (state.Disciplines.Count > 0)
                {
                    x.Open("Disciplines");
                    foreach (var d in state.Disciplines)
                    {
                        x.Open("Discipline").El("DisciplineCode", d.DisciplineCode).El("DisciplineDescription", d.DisciplineDescription)
                            .El("DisciplineGroup", string.IsNullOrEmpty(d.DisciplineGroup) ? "None" : d.DisciplineGroup)
                            .El("DisplayCode", d.DisplayCode).Close("Discipline");
                    }
                    x.Close("Disciplines");
                }

                WriteWellnessResults(x, m);
                WriteAvailableAssessments(x, m);

                if (state.SearchDistances.Count > 0)
                {
                    x.Open("SearchDistances");
                    foreach (var d in state.SearchDistances)
                    {
                        x.Open("Distance").El("Description", d.Description).El("Value", d.Value).Close("Distance");
                    }
                    x.Close("SearchDistances");
                }

                if (yes("IncludeBillingBalances") && m.Billing != null)
                {
                    var b = m.Billing;
                    x.Open("BillingBalances").El("TotalOutstanding", b.TotalOutstanding).El("Current", b.Current).El("Days30", b.Days30)
                        .El("Days60", b.Days60).El("Days90", b.Days90).El("Days120", b.Days120).El("Days150Plus", b.Days150Plus)
                        .Close("BillingBalances");
                }
            });
        }

        private void WriteMember(Xml x, MemberData m, bool profilePicture, bool nextOfKin, bool dependantContacts)
        {
            x.Open("Member")
                .El("MembershipNumber", m.MemberNumber)
                .El("PayerNumber", m.PayerNumber)
                .El("Product", m.Product)
                .El("ProductName", m.ProductName)
                .El("ProductNameOnly", m.ProductNameOnly)
                .El("ProductDescription", m.ProductDescription)
                .Amount("Premium", m.Premium)
                .El("SelfPaying", m.SelfPaying)
                .El("JoinDate", m.JoinDate);
            if (m.TerminationDate > 0)
            {
                x.El("TerminationDate", m.TerminationDate);
            }
            x.El("Status", m.Status)
                .El("StatusDescription", m.StatusDescription)
                .El("Email", m.Email)
                .El("ContactTelephone", m.ContactTelephone)
                .El("CellPhoneNo", m.CellPhoneNo)
                .El("Policyholder", m.Policyholder);
            if (m.BenefitsBrochureDocumentNumber > 0)
            {
                x.El("BenefitsBrochureURL", DocumentUrl(m.BenefitsBrochureDocumentNumber));
            }
            x.Open("Dependants");
            foreach (var d in m.Dependants.OrderBy(d => d.DependantNo))
            {
                x.Open("Dependant")
                    .El("DependantNo", d.DependantNo)
                    // the main member's entity number is the member number, which the login answers as EntityNumber
                    .El("DependantNumber", d.DependantNo == 0 ? m.MemberNumber : m.MemberNumber + "-" + d.DependantNo.ToString("00"))
                    .El("DependantType", d.DependantType)
                    .El("IdType", d.IdType)
                    .El("IdNumber", d.IdNumber)
                    .El("Title", d.Title)
                    .El("FirstName", d.FirstName)
                    .El("MiddleName", d.MiddleName)
                    .El("Surname", d.Surname)
                    .El("Birthdate", d.Birthdate)
                    .El("Gender", d.Gender)
                    .El("Relationship", d.Relationship)
                    .El("JoinDate", d.JoinDate)
                    .El("Status", d.Status);
                if (d.BenefitStartDate > 0)
                {
                    x.El("BenefitStartDate", d.BenefitStartDate);
                }
                if (d.TerminationDate > 0)
                {
                    x.El("TerminationDate", d.TerminationDate);
                }
                x.El("WaitingPeriod", d.WaitingPeriod);
                x.El("IsActiveAuths", state.Authorisations.Any(a => a.MemberNumber == m.MemberNumber && a.DependantNo == d.DependantNo
                    && a.ToDate >= Today()) ? "Y" : "N");
                if (nextOfKin && d.NextOfKin != null)
                {
                    x.Open("NextOfKin").El("Name", d.NextOfKin.Name).El("Relationship", d.NextOfKin.Relationship)
                        .El("Email", d.NextOfKin.Email).El("ContactTelephone", d.NextOfKin.ContactTelephone).Close("NextOfKin");
                }
                if (dependantContacts)
                {
                    x.El("Email", d.Email)
                        .El("ContactTelephone", d.ContactTelephone)
                        .El("CellPhoneNo", d.CellPhoneNo)
                        .El("ContactTelephoneInvalid", d.ContactTelephoneInvalid)
                        .El("CellPhoneNoInvalid", d.CellPhoneNoInvalid)
                        .El("EmailInvalid", d.EmailInvalid)
                        .El("PhysicalAddressInvalid", d.PhysicalAddressInvalid)
                        .El("PostalAddressInvalid", d.PostalAddressInvalid)
                        .Address("PhysicalAddress", d.PhysicalAddress)
                        .Address("PostalAddress", d.PostalAddress);
                }
                if (profilePicture && d.ProfilePictureDocumentNumber > 0)
                {
                    x.El("ProfilePictureDocumentNumber", d.ProfilePictureDocumentNumber);
                }
                x.Close("Dependant");
            }
            x.Close("Dependants");
            x.Address("PhysicalAddress", m.PhysicalAddress);
            x.Address("PostalAddress", m.PostalAddress);
            WriteBank(x, "ContributionsBankDetails", m.ContributionsBankDetails);
            WriteBank(x, "ClaimsRefundBankDetails", m.ClaimsRefundBankDetails);
            x.El("ContactTelephoneInvalid", m.ContactTelephoneInvalid)
                .El("CellPhoneNoInvalid", m.CellPhoneNoInvalid)
                .El("EmailInvalid", m.EmailInvalid)
                .El("PhysicalAddressInvalid", m.PhysicalAddressInvalid)
                .El("PostalAddressInvalid", m.PostalAddressInvalid);
            x.Close("Member");
        }

        private static void WriteBank(Xml x, string name, BankDetails b)
        {
            if (b == null)
            {
                return;
            }
            x.Open(name).El("BankName", b.BankName).El("BranchCode", b.BranchCode).El("AccountNumber", b.AccountNumber)
                .El("AccountType", b.AccountType).Close(name);
        }

        private static void WriteSavings(Xml x, SavingsData s)
        {
            x.Open("SavingsBalances").Amount("CurrentSavings", s.CurrentSavings).Amount("OverdraftSavings", s.OverdraftSavings)
                .Amount("ReservedSavings", s.ReservedSavings).Amount("AvailableSavings", s.AvailableSavings).Close("SavingsBalances");
        }

        private void WriteFeedItems(Xml x, IList<FeedItemData> items)
        {
            if (items.Count == 0)
            {
                x.Empty("FeedItems");
                return;
            }
            x.Open("FeedItems");
            foreach (var f in items)
            {
                x.Open("FeedItem").El("ItemId", f.ItemId).El("ItemType", f.ItemType).El("ItemName", f.ItemName)
                    .El("ItemDescription", string.IsNullOrEmpty(f.ItemDescription) ? f.ItemName : f.ItemDescription)
                    .El("CreateDateTime", f.CreateDateTime);
                if (f.DocumentNumber > 0)
                {
                    x.El("DocumentNumber", f.DocumentNumber);
                }
                x.El("DocumentMimeType", string.IsNullOrEmpty(f.DocumentMimeType) && f.DocumentNumber > 0
                    ? (state.FindDocument(f.DocumentNumber)?.MimeType ?? "application/pdf") : f.DocumentMimeType);
                x.El("DismissAction", f.DismissAction).El("Level", f.Level);
                if (f.LinkedValue > 0)
                {
                    x.El("LinkedValue", f.LinkedValue);
                }
                x.Close("FeedItem");
            }
            x.Close("FeedItems");
        }

        private string HealthSaverRequest(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("MemberNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            HealthSaverData h = m.HealthSaver;
            if (h == null || string.IsNullOrEmpty(h.PolicyNumber))
            {
                return Success(r, "No HealthSaver policy found.");
            }
            return Success(r, "HealthSaver details loaded.", x => x
                .El("HealthsaverPolicyNumber", h.PolicyNumber)
                .El("AvailableBalance", h.AvailableBalance)
                .El("Contribution", h.Contribution)
                .El("CreditAvailable", h.CreditAvailable)
                .El("StartDate", h.StartDate));
        }
    }
}
