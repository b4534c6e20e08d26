// Stand-in of the medical aid's backend: claims (NEW, UPDATE, HISTORY paging per member or dependant, with payments),
// benefits, authorisations with diagnoses and procedures, and exclusions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HipServer
{
    public sealed partial class Server
    {
        /// <summary>How many claims one NEW or HISTORY answer carries.</summary>
        public int ClaimsPageSize { get; set; } = 10;

        private string ClaimsRequest(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("MemberNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            string dependant = r.V("DependantNo");
            int dependantNo = string.IsNullOrEmpty(dependant) ? -1 : (int)r.Long("DependantNo", -1);
            string fetchType = r.V("FetchType") ?? "NEW";
            long treatmentStart = r.Long("TreatmentStart");
            long claimStart = r.Long("ClaimNumberStart");

            IEnumerable<ClaimData> claims = state.Claims.Where(c => c.MemberNumber == m.MemberNumber && (dependantNo == -1 || c.DependantNo == dependantNo));
            // newest first: by treatment date, then claim number
            Func<ClaimData, bool> newer = c => c.TreatmentStart > treatmentStart || (c.TreatmentStart == treatmentStart && c.ClaimNumber > claimStart);
            Func<ClaimData, bool> older = c => c.TreatmentStart < treatmentStart || (c.TreatmentStart == treatmentStart && c.ClaimNumber < claimStart);
            claims = claims.OrderByDescending(c => c.TreatmentStart).ThenByDescending(c => c.ClaimNumber);
            if (fetchType == "UPDATE")
            {
                claims = claims.Where(newer);
            }
            else if (fetchType == "HISTORY")
            {
                claims = claims.Where(older).Take(ClaimsPageSize);
            }
            else
            {
                claims = claims.Take(ClaimsPageSize);
            }
            List<ClaimData> list = claims.ToList();

            return Success(r, list.Count == 0 ? "No claims found." : list.Count + " claims.", x =>
            {
                x.El("MemberNumber", m.MemberNumber);
                if (dependantNo != -1)
                {
                    x.El("DependantNo", dependantNo);
                }
                if (list.Count == 0)
                {
                    x.Empty("Claims");
                    return;
                }
                x.Open("Claims");
                foreach (var c in list)
                {
                    x.Open("Claim")
                        .El("ClaimNumber", c.ClaimNumber)
                        .El("DependantNo", c.DependantNo)
                        .El("ProviderName", c.ProviderName)
                        .El("TreatmentStart", c.TreatmentStart)
                        .El("InvoiceRef", c.InvoiceRef)
                        .Amount("ClaimedAmount", c.ClaimedAmount)
                        .Amount("PaidAmount", c.PaidAmount)
                        .Amount("BenefitAmount", c.BenefitAmount)
                        .Amount("SavingsAmount", c.SavingsAmount)
                        .El("Status", c.Status);
                    WritePayments(x, "Payments", "Payment", c.Payments);
                    WritePayments(x, "ThirdPartyPayments", "ThirdPartyPayment", c.ThirdPartyPayments);
                    x.El("ThirdPartyDescription", c.ThirdPartyDescription)
                        .Amount("RecoveryAmount", c.RecoveryAmount)
                        .Amount("ThirdPartyAmount", c.ThirdPartyAmount)
                        .El("StatementDocumentNumber", c.StatementDocumentNumber);
                    if (c.StatementDocumentNumber > 0)
                    {
                        x.El("StatementDocumentMimeType", string.IsNullOrEmpty(c.StatementDocumentMimeType)
                            ? state.FindDocument(c.StatementDocumentNumber)?.MimeType : c.StatementDocumentMimeType);
                    }
                    x.Close("Claim");
                }
                x.Close("Claims");
            });
        }

        private static void WritePayments(Xml x, string listName, string rowName, List<PaymentData> payments)
        {
            if (payments == null || payments.Count == 0)
            {
                return;
            }
            x.Open(listName);
            foreach (var p in payments)
            {
                x.Open(rowName).El("EntityType", p.EntityType).Amount("PaymentAmount", p.PaymentAmount).El("PaymentDate", p.PaymentDate).Close(rowName);
            }
            x.Close(listName);
        }

        private string BenefitsRequest(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("MemberNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            int dependantNo = (int)r.Long("DependantNo", -1);
            if (dependantNo != -1 && m.Dependant(dependantNo) == null)
            {
                return Denied(r, "Dependant " + dependantNo + " was not found.");
            }
            List<BenefitData> list = state.Benefits.Where(b => b.MemberNumber == m.MemberNumber && b.DependantNo == dependantNo)
                .OrderBy(b => b.BenefitOrder).ToList();
            return Success(r, list.Count == 0 ? "No benefits found." : "Benefits loaded.", x =>
            {
                x.El("MemberNumber", m.MemberNumber).El("DependantNo", dependantNo);
                if (list.Count == 0)
                {
                    return;
                }
                x.Open("Benefits");
                foreach (var b in list)
                {
                    x.Open("Benefit").El("DependantNo", b.DependantNo).El("BenefitName", b.BenefitName)
                        .El("BenefitDescription", b.BenefitDescription).El("BenefitOrder", b.BenefitOrder).Close("Benefit");
                }
                x.Close("Benefits");
            });
        }

        private string AuthorisationsRequest(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("MemberNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            int dependantNo = (int)r.Long("DependantNo", -1);
            List<AuthorisationData> list = state.Authorisations.Where(a => a.MemberNumber == m.MemberNumber && (dependantNo == -1 || a.DependantNo == dependantNo))
                .OrderByDescending(a => a.FromDate).ToList();
            return Success(r, list.Count == 0 ? "No authorisations found." : "Authorisations loaded.", x =>
            {
                x.El("MemberNumber", m.MemberNumber).El("DependantNo", dependantNo);
                if (list.Count == 0)
                {
                    return;
                }
                x.Open("Authorisations");
                foreach (var a in list)
                {
                    x.Open("Authorisation").El("DependantNo", a.DependantNo).El("AuthNumber", a.AuthNumber).El("AuthType", a.AuthType)
                        .El("AuthTypeDescription", a.AuthTypeDescription).El("FromDate", a.FromDate).El("ToDate", a.ToDate).El("Status", a.Status);
                    if (a.Diagnoses.Count > 0)
                    {
                        x.Open("Diagnoses");
                        foreach (var d in a.Diagnoses)
                        {
                            x.Open("Diagnosis").El("DiagnosisLine", d.DiagnosisLine).El("DiagnosisCode", d.DiagnosisCode)
                                .El("Description", d.Description).Close("Diagnosis");
                        }
                        x.Close("Diagnoses");
                    }
                    if (a.Procedures.Count > 0)
                    {
                        x.Open("Procedures");
                        foreach (var p in a.Procedures)
                        {
                            x.Open("Procedure").El("ProcedureLine", p.ProcedureLine).El("ProcedureCode", p.ProcedureCode)
                                .El("Description", p.Description).Close("Procedure");
                        }
                        x.Close("Procedures");
                    }
                    x.Close("Authorisation");
                }
                x.Close("Authorisations");
            });
        }

        private string ExclusionsRequest(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("MemberNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            List<ExclusionData> list = state.Exclusions.Where(e => e.MemberNumber == m.MemberNumber).ToList();
            return Success(r, list.Count == 0 ? "No exclusions found." : "Exclusions loaded.", x =>
            {
                x.El("MemberNumber", m.MemberNumber);
                if (list.Count == 0)
                {
                    return;
                }
                x.Open("Exclusions");
                foreach (var e in list)
                {
                    x.Open("Exclusion").El("DependantNo", e.DependantNo).El("FromDate", e.FromDate).El("ToDate", e.ToDate)
                        .El("Description", e.Description).Close("Exclusion");
                }
                x.Close("Exclusions");
            });
        }
    }
}
