// Stand-in of the medical aid's backend: wellness results and available assessments (parts of the member answer),
// self assessments page by page (new, answers, edit, review, submit) and the assessment history.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace HipServer
{
    public sealed partial class Server
    {
        private void WriteWellnessResults(Xml x, MemberData m)
        {
            List<WellnessResultData> list = state.WellnessResults.Where(w => w.MemberNumber == m.MemberNumber).ToList();
            if (list.Count == 0)
            {
                return;
            }
            x.Open("WellnessAssessmentResults");
            foreach (var w in list)
            {
                x.Open("WellnessAssessmentResult")
                    .El("WellnessAssessmentNo", w.WellnessAssessmentNo)
                    .El("RiskAssessmentNo", w.RiskAssessmentNo)
                    .El("MemberNumber", w.MemberNumber)
                    .El("DependantNo", w.DependantNo)
                    .El("ResultName", w.ResultName)
                    .El("ResultType", string.IsNullOrEmpty(w.ResultType) ? "OTHER" : w.ResultType)
                    .El("ResultValue", w.ResultValue)
                    .El("ResultDate", w.ResultDate)
                    .El("Units", w.Units)
                    .El("UnitsDescription", w.UnitsDescription)
                    .El("RiskRating", w.RiskRating)
                    .El("Message", w.Message)
                    .El("SubResultName1", w.SubResultName1)
                    .El("SubResultValue1", w.SubResultValue1)
                    .El("SubResultUnit1", w.SubResultUnit1)
                    .El("SubResultName2", w.SubResultName2)
                    .El("SubResultValue2", w.SubResultValue2)
                    .El("SubResultUnit2", w.SubResultUnit2)
                    .El("History", w.History)
                    .Close("WellnessAssessmentResult");
            }
            x.Close("WellnessAssessmentResults");
        }

        /// <summary>Every assessment type for every adult on the membership, with the open assessment to continue (0 = none).</summary>
        private void WriteAvailableAssessments(Xml x, MemberData m)
        {
            var adults = m.Dependants.Where(d => d.DependantType == "H" || d.DependantType == "D").OrderBy(d => d.DependantNo).ToList();
            if (adults.Count == 0 || state.AssessmentTypes.Count == 0)
            {
                return;
            }
            x.Open("AvailableWellnessAssessments");
            foreach (var d in adults)
            {
                foreach (var t in state.AssessmentTypes)
                {
                    AssessmentData open = OpenAssessment(m.MemberNumber, d.DependantNo, t.AssessmentType);
                    x.Open("AvailableWellnessAssessment")
                        .El("MemberNumber", m.MemberNumber)
                        .El("DependantNo", d.DependantNo)
                        .El("AssessmentType", t.AssessmentType)
                        .El("AssessmentName", t.AssessmentName)
                        .El("AssessmentDescription", t.AssessmentDescription)
                        .El("AssessmentSectionName", t.AssessmentSectionName)
                        .El("AssessmentSectionDescription", t.AssessmentSectionDescription)
                        .El("SelfAssessment", t.SelfAssessment)
                        .El("OpenWellnessAssessmentNo", open == null ? 0 : open.WellnessAssessmentNo)
                        .El("DisciplineCode", string.IsNullOrEmpty(t.DisciplineCode) ? "014" : t.DisciplineCode)
                        .Close("AvailableWellnessAssessment");
                }
            }
            x.Close("AvailableWellnessAssessments");
        }

        private AssessmentData OpenAssessment(string memberNumber, long dependantNo, string type)
        {
            return state.Assessments.FirstOrDefault(a => !a.Submitted && a.MemberNumber == memberNumber && a.DependantNo == dependantNo && a.AssessmentType == type);
        }

        private AssessmentTypeData AssessmentType(string type)
        {
            return state.AssessmentTypes.FirstOrDefault(t => t.AssessmentType == type);
        }

        private string AssessmentHistory(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("MemberNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            List<AssessmentData> list = state.Assessments.Where(a => a.Submitted && a.MemberNumber == m.MemberNumber)
                .OrderByDescending(a => a.AssessmentDate).ToList();
            return Success(r, list.Count == 0 ? "No assessments found." : list.Count + " assessments.", x =>
            {
                if (list.Count == 0)
                {
                    x.Empty("WellnessAssessments");
                    return;
                }
                x.Open("WellnessAssessments");
                foreach (var a in list)
                {
                    AssessmentTypeData t = AssessmentType(a.AssessmentType);
                    x.Open("WellnessAssessment")
                        .El("MemberNumber", a.MemberNumber)
                        .El("DependantNo", a.DependantNo)
                        .El("WellnessAssessmentNo", a.WellnessAssessmentNo)
                        .El("AssessmentType", a.AssessmentType)
                        .El("AssessmentDescription", t?.AssessmentDescription)
                        .El("AssessmentName", t?.AssessmentName ?? a.AssessmentType)
                        .El("ExternalProviderNumber", a.ExternalProviderNumber)
                        .El("ProviderName", a.ProviderName)
                        .El("AssessmentDate", a.AssessmentDate)
                        .El("RiskRating", string.IsNullOrEmpty(a.RiskRating) ? "1" : a.RiskRating)
                        .El("DocumentNumber", a.DocumentNumber)
                        .Close("WellnessAssessment");
                }
                x.Close("WellnessAssessments");
            });
        }

        /// <summary>Checks member, dependant and assessment type of a self assessment request.</summary>
        private bool CheckAssessment(SoapRequest r, out MemberData m, out DependantData d, out string denied)
        {
            d = null;
            m = MemberOf(r, r.V("MemberNumber"), out denied);
            if (m == null)
            {
                return false;
            }
            d = m.Dependant(r.Long("DependantNumber"));
            if (d == null)
            {
                denied = Denied(r, "Dependant " + r.V("DependantNumber") + " was not found.");
                return false;
            }
            return true;
        }

        private string NewAssessment(SoapRequest r)
        {
            MemberData m;
            DependantData d;
            string denied;
            if (!CheckAssessment(r, out m, out d, out denied))
            {
                return denied;
            }
            AssessmentTypeData t = AssessmentType(r.V("AssessmentType"));
            if (t == null || t.SelfAssessment != "Y" || t.Pages.Count == 0)
            {
                return Denied(r, "The assessment " + r.V("AssessmentType") + " cannot be done in the app.");
            }
            AssessmentData a = OpenAssessment(m.MemberNumber, d.DependantNo, t.AssessmentType);
            if (a == null)
            {
                a = new AssessmentData
                {
                    WellnessAssessmentNo = Math.Max(880000, state.Assessments.Select(s => s.WellnessAssessmentNo).DefaultIfEmpty(0).Max()) + 1,
                    MemberNumber = m.MemberNumber,
                    DependantNo = d.DependantNo,
                    AssessmentType = t.AssessmentType,
                    AssessmentDate = Today()
                };
                state.Assessments.Add(a);
            }
            int page = (int)r.Long("SectionPage", 1);
            return AssessmentPage(r, a, t, page <= 0 ? 1 : page, "Assessment started.");
        }

        private string AssessmentAnswers(SoapRequest r)
        {
            MemberData m;
            DependantData d;
            string denied;
            AssessmentData a = FindAssessment(r, false, out m, out d, out denied);
            if (a == null)
            {
                return denied;
            }
            AssessmentTypeData t = AssessmentType(a.AssessmentType);
            int page = (int)r.Long("SectionPage", 1);
            return AssessmentPage(r, a, t, page <= 0 ? 1 : page, "Assessment loaded.");
        }

        /// <summary>The dependant's assessment the request names (only a not yet submitted one when open), else null and the refusal.</summary>
        private AssessmentData FindAssessment(SoapRequest r, bool open, out MemberData m, out DependantData d, out string denied)
        {
            if (!CheckAssessment(r, out m, out d, out denied))
            {
                return null;
            }
            long number = r.Long("WellnessAssessmentNo");
            MemberData member = m;
            DependantData dependant = d;
            AssessmentData found = state.Assessments.FirstOrDefault(a => a.WellnessAssessmentNo == number && a.MemberNumber == member.MemberNumber && a.DependantNo == dependant.DependantNo);
            if (found == null || (open && found.Submitted))
            {
                denied = Denied(r, "Assessment " + r.V("WellnessAssessmentNo") + (open ? " is not open." : " was not found."));
                return null;
            }
            return found;
        }

        /// <summary>One page of questions with the saved answers, then the value lists of the page's LOV domains.</summary>
        private string AssessmentPage(SoapRequest r, AssessmentData a, AssessmentTypeData t, int page, string message)
        {
            AssessmentPageData p = t.Pages.FirstOrDefault(s => s.SectionPage == page);
            if (p == null)
            {
                return Denied(r, "Page " + page + " of the assessment was not found.");
            }
            return Success(r, message, x =>
            {
                x.El("Member", a.MemberNumber).El("Dependant", a.DependantNo).El("WellnessAssessmentNo", a.WellnessAssessmentNo)
                    .El("TotalSectionPages", t.Pages.Count);
                x.Open("WellnessAssessmentQuestions");
                foreach (var q in p.Questions.OrderBy(q => q.DisplayOrder))
                {
                    AnswerData ans = a.Answers.FirstOrDefault(s => s.RiskAssessmentNo == q.RiskAssessmentNo);
                    x.Open("WellnessAssessmentQuestion")
                        .El("RiskAssessmentNo", q.RiskAssessmentNo)
                        .El("QuestionText", q.QuestionText)
                        .El("Domain", q.Domain)
                        .El("Units", q.Units)
                        .El("DataType", q.DataType)
                        .El("QuestionType", q.QuestionType)
                        .El("SectionPage", page)
                        .El("DisplayOrder", q.DisplayOrder)
                        .El("Answer", ans?.Answer)
                        .El("Notes", ans?.Notes)
                        .Close("WellnessAssessmentQuestion");
                }
                x.Close("WellnessAssessmentQuestions");
                var domains = p.Questions.Where(q => q.DataType == "LOV" && !string.IsNullOrEmpty(q.Domain)).Select(q => q.Domain).Distinct()
                    .Where(name => t.Domains.ContainsKey(name)).ToList();
                if (domains.Count > 0)
                {
                    x.Open("Domains");
                    foreach (var name in domains)
                    {
                        x.El("DomainName", name).Open("DomainValues");
                        foreach (var v in t.Domains[name].OrderBy(v => v.DisplayOrder))
                        {
                            x.Open("DomainValue").El("Value", v.Value).El("Description", v.Description).El("DisplayOrder", v.DisplayOrder).Close("DomainValue");
                        }
                        x.Close("DomainValues");
                    }
                    x.Close("Domains");
                }
            });
        }

        private string EditAssessment(SoapRequest r)
        {
            MemberData m;
            DependantData d;
            string denied;
            AssessmentData a = FindAssessment(r, true, out m, out d, out denied);
            if (a == null)
            {
                return denied;
            }
            AssessmentTypeData t = AssessmentType(a.AssessmentType);
            var questions = t.Pages.SelectMany(p => p.Questions).ToList();
            var answers = new List<AnswerData>();
            foreach (XmlElement e in SoapRequest.Children(r.E("WellnessAssessmentAnswers"), "WellnessAssessmentAnswer"))
            {
                long number;
                long.TryParse(SoapRequest.Find(e, "RiskAssessmentNo")?.InnerText, out number);
                QuestionData q = questions.FirstOrDefault(s => s.RiskAssessmentNo == number);
                if (q == null)
                {
                    return Denied(r, "Question " + number + " is not part of this assessment.");
                }
                string answer = SoapRequest.Find(e, "Answer")?.InnerText.Trim();
                decimal n;
                if (q.DataType == "NUMBER" && !string.IsNullOrEmpty(answer)
                    && !decimal.TryParse(answer.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out n))
                {
                    return Denied(r, "Please enter a number for \"" + q.QuestionText + "\".");
                }
                if (q.DataType == "LOV" && !string.IsNullOrEmpty(answer) && t.Domains.ContainsKey(q.Domain ?? "")
                    && !t.Domains[q.Domain].Any(v => v.Value == answer))
                {
                    return Denied(r, "The answer to \"" + q.QuestionText + "\" is not one of the choices.");
                }
                answers.Add(new AnswerData { RiskAssessmentNo = number, Answer = answer, Notes = SoapRequest.Find(e, "Notes")?.InnerText.Trim() });
            }
            Keep(r);
            foreach (var ans in answers)
            {
                a.Answers.RemoveAll(s => s.RiskAssessmentNo == ans.RiskAssessmentNo);
                if (!string.IsNullOrEmpty(ans.Answer) || !string.IsNullOrEmpty(ans.Notes))
                {
                    a.Answers.Add(ans);
                }
            }
            return Success(r, "Your answers have been saved.");
        }

        /// <summary>1 = low, 3 = high: a "Y" to a yes/no question, "0" exercise or a frequent symptom counts as a risk.</summary>
        private static bool Risky(QuestionData q, string answer)
        {
            if (string.IsNullOrEmpty(answer) || q.DataType != "LOV")
            {
                return false;
            }
            switch (q.Domain)
            {
                case "YESNO": return answer == "Y";
                case "EXERCISE": return answer == "0";
                case "FREQ": return answer == "2" || answer == "3";
            }
            return false;
        }

        private string SubmitAssessment(SoapRequest r)
        {
            MemberData m;
            DependantData d;
            string denied;
            AssessmentData a = FindAssessment(r, true, out m, out d, out denied);
            if (a == null)
            {
                return denied;
            }
            AssessmentTypeData t = AssessmentType(a.AssessmentType);
            var questions = t.Pages.SelectMany(p => p.Questions).Where(q => q.QuestionType != "HEADER").ToList();
            QuestionData missing = questions.FirstOrDefault(q => q.DataType != "TEXT" && !a.Answers.Any(s => s.RiskAssessmentNo == q.RiskAssessmentNo && !string.IsNullOrEmpty(s.Answer)));
            if (missing != null)
            {
                return Denied(r, "Please answer \"" + missing.QuestionText + "\" before you submit.");
            }
            Keep(r);
            int risks = questions.Count(q => Risky(q, a.Answers.FirstOrDefault(s => s.RiskAssessmentNo == q.RiskAssessmentNo)?.Answer));
            a.Submitted = true;
            a.AssessmentDate = Today();
            a.RiskRating = risks == 0 ? "1" : risks == 1 ? "2" : "3";
            if (!string.IsNullOrEmpty(t.ReportFile))
            {
                a.DocumentNumber = state.NextDocumentNumber();
                state.Documents.Add(new DocumentData { DocumentNumber = a.DocumentNumber, File = t.ReportFile, MimeType = "application/pdf", MemberNumber = m.MemberNumber });
            }
            AddBmiResult(a, questions);
            state.AddFeedItem(m.MemberNumber, "app", t.AssessmentName + " submitted",
                "Thank you, " + d.FirstName + ". Your " + t.AssessmentName.ToLowerInvariant() + " has been submitted.");
            return Success(r, "Thank you. Your assessment has been submitted.");
        }

        /// <summary>A BMI result from the height (cm) and weight (kg) answers, if the assessment asked them.</summary>
        private void AddBmiResult(AssessmentData a, List<QuestionData> questions)
        {
            Func<string, decimal> answerOf = units =>
            {
                QuestionData q = questions.FirstOrDefault(s => s.Units == units);
                string text = q == null ? null : a.Answers.FirstOrDefault(s => s.RiskAssessmentNo == q.RiskAssessmentNo)?.Answer;
                decimal value;
                return decimal.TryParse((text ?? "").Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0;
            };
            decimal height = answerOf("cm"), weight = answerOf("kg");
            if (height <= 0 || weight <= 0)
            {
                return;
            }
            decimal bmi = Math.Round(weight / (height / 100 * height / 100), 1);
            state.WellnessResults.Add(new WellnessResultData
            {
                WellnessAssessmentNo = a.WellnessAssessmentNo,
                RiskAssessmentNo = questions.First(q => q.Units == "kg").RiskAssessmentNo,
                MemberNumber = a.MemberNumber,
                DependantNo = a.DependantNo,
                ResultName = "Body mass index",
                ResultType = "BMI",
                ResultValue = bmi.ToString("0.0", CultureInfo.InvariantCulture),
                ResultDate = a.AssessmentDate,
                Units = "kg/m2",
                UnitsDescription = "kilogram per square metre",
                RiskRating = bmi < 25 && bmi >= 18.5m ? "1" : bmi < 30 ? "2" : "3",
                Message = bmi < 25 && bmi >= 18.5m ? "Your BMI is in the healthy range." : "Your BMI is outside the healthy range.",
                SubResultName1 = "Height",
                SubResultValue1 = height.ToString("0.#", CultureInfo.InvariantCulture),
                SubResultUnit1 = "cm",
                SubResultName2 = "Weight",
                SubResultValue2 = weight.ToString("0.#", CultureInfo.InvariantCulture),
                SubResultUnit2 = "kg"
            });
        }

        private string ReviewAssessment(SoapRequest r)
        {
            MemberData m;
            DependantData d;
            string denied;
            AssessmentData a = FindAssessment(r, false, out m, out d, out denied);
            if (a == null)
            {
                return denied;
            }
            AssessmentTypeData t = AssessmentType(a.AssessmentType);
            return Success(r, "Assessment review.", x =>
            {
                x.El("Member", a.MemberNumber).El("Dependant", a.DependantNo).El("WellnessAssessmentNo", a.WellnessAssessmentNo);
                x.Open("WellnessAssessmentReviews");
                int order = 0; // the app sorts the review by DisplayOrder alone: one running order across the pages
                foreach (var p in t.Pages.OrderBy(p => p.SectionPage))
                {
                    foreach (var q in p.Questions.Where(q => q.QuestionType != "HEADER").OrderBy(q => q.DisplayOrder))
                    {
                        AnswerData ans = a.Answers.FirstOrDefault(s => s.RiskAssessmentNo == q.RiskAssessmentNo);
                        string answer = ans?.Answer;
                        string shown = answer;
                        if (!string.IsNullOrEmpty(answer) && q.DataType == "LOV" && t.Domains.ContainsKey(q.Domain ?? ""))
                        {
                            shown = t.Domains[q.Domain].FirstOrDefault(v => v.Value == answer)?.Description ?? answer;
                        }
                        else if (!string.IsNullOrEmpty(answer) && !string.IsNullOrEmpty(q.Units))
                        {
                            shown = answer + " " + q.Units;
                        }
                        bool risky = Risky(q, answer);
                        x.Open("WellnessAssessmentReview")
                            .El("RiskAssessmentNo", q.RiskAssessmentNo)
                            .El("SectionNo", p.SectionPage)
                            .El("QuestionText", q.QuestionText)
                            .El("AnswerDescription", shown)
                            .El("Note", ans?.Notes)
                            .El("IsAnswered", string.IsNullOrEmpty(answer) ? "N" : "Y")
                            .El("DisplayOrder", ++order)
                            .El("RiskRating", risky ? "HIGH (3)" : "LOW (1)")
                            .El("IsNormal", risky ? "N" : "Y")
                            .El("IsInterventionRequired", risky ? "Y" : "N")
                            .Close("WellnessAssessmentReview");
                    }
                }
                x.Close("WellnessAssessmentReviews");
            });
        }
    }
}
