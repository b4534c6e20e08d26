// Stand-in of the medical aid's backend: provider search (home, gps and area searches, filters, paging by distance and
// provider number), associated providers, locality and area look-ups, entity names and the tariff calculator.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace HipServer
{
    public sealed partial class Server
    {
        private string ProviderSearch(SoapRequest r)
        {
            string searchType = (r.V("SearchType") ?? "home").ToLowerInvariant();
            string fetchType = r.V("FetchType") ?? "NEW";
            int fetchCount = (int)r.Long("FetchCount", 20);
            if (fetchCount <= 0)
            {
                fetchCount = 20;
            }
            double fromLat = state.HomeLatitude, fromLon = state.HomeLongitude;
            IEnumerable<ProviderData> providers = state.Providers;

            if (searchType == "gps")
            {
                double lat, lon;
                if (!TryDouble(r.V("Latitude"), out lat) || !TryDouble(r.V("Longitude"), out lon))
                {
                    return Denied(r, "Your location is not known.");
                }
                fromLat = lat;
                fromLon = lon;
            }
            else if (searchType == "area")
            {
                string area = r.V("Area") ?? "";
                string suburb = r.V("Suburb") ?? "";
                providers = providers.Where(p => (area == "" || string.Equals(p.Area, area, StringComparison.OrdinalIgnoreCase))
                    && (suburb == "" || string.Equals(p.Suburb, suburb, StringComparison.OrdinalIgnoreCase)));
                LocalityData place = state.Localities.FirstOrDefault(l => string.Equals(l.AreaName, area, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(l.SuburbName ?? "", suburb, StringComparison.OrdinalIgnoreCase))
                    ?? state.Localities.FirstOrDefault(l => string.Equals(l.AreaName, area, StringComparison.OrdinalIgnoreCase));
                if (place != null)
                {
                    fromLat = place.Latitude;
                    fromLon = place.Longitude;
                }
            }

            string discipline = r.V("DisciplineCode") ?? "";
            if (discipline != "")
            {
                providers = providers.Where(p => p.DisciplineCode == discipline);
            }
            string name = r.V("ProviderName") ?? "";
            if (name != "")
            {
                providers = providers.Where(p => (p.Name ?? "").IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0
                    || (p.Practice ?? "").IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
            }
            string practice = r.V("ProviderPractice") ?? "";
            if (practice != "")
            {
                providers = providers.Where(p => (p.BHFNumber ?? "").StartsWith(practice, StringComparison.OrdinalIgnoreCase));
            }
            string associated = r.V("AssociatedPractice") ?? "";
            if (associated != "")
            {
                providers = providers.Where(p => p.AssociatedPractice == associated);
            }

            var rows = providers.Select(p => new { P = p, D = Math.Round(Km(fromLat, fromLon, p.Latitude, p.Longitude), 2) });
            double radius;
            if (TryDouble(r.V("Radius"), out radius) && radius > 0)
            {
                rows = rows.Where(x => x.D <= radius);
            }
            rows = rows.OrderBy(x => x.D).ThenBy(x => x.P.ProviderNumber);
            if (fetchType == "MORE")
            {
                double lastDistance;
                TryDouble(r.V("FetchLastDistance"), out lastDistance);
                lastDistance = Math.Round(lastDistance, 2);
                long lastProvider = r.Long("FetchLastProvider");
                rows = rows.Where(x => x.D > lastDistance || (x.D == lastDistance && x.P.ProviderNumber > lastProvider));
            }
            var page = rows.Take(fetchCount).ToList();

            return Success(r, page.Count == 0 ? "No Providers Found." : page.Count + " providers.", x =>
            {
                if (page.Count == 0)
                {
                    x.Empty("ProviderGeoLocations");
                    return;
                }
                x.Open("ProviderGeoLocations");
                foreach (var row in page)
                {
                    ProviderData p = row.P;
                    x.Open("ProviderGeoLocation")
                        .El("ProviderNumber", p.ProviderNumber)
                        .El("BHFNumber", p.BHFNumber)
                        .El("Name", p.Name)
                        .El("DisciplineCode", p.DisciplineCode)
                        .El("DisciplineDescription", state.Disciplines.FirstOrDefault(d => d.DisciplineCode == p.DisciplineCode)?.DisciplineDescription)
                        .El("PhysicalAddress", p.PhysicalAddress)
                        .El("ContactNo", p.ContactNo)
                        .El("CellPhoneNo", p.CellPhoneNo)
                        .El("Email", p.Email)
                        .El("Distance", row.D.ToString("0.00", CultureInfo.InvariantCulture))
                        .El("Latitude", p.Latitude)
                        .El("Longitude", p.Longitude);
                    if (p.SpecialSkills != null && p.SpecialSkills.Count > 0)
                    {
                        x.Open("SpecialSkills");
                        foreach (var s in p.SpecialSkills)
                        {
                            x.Open("SpecialSkill").El("Keywords", s.Keywords).El("KeywordsDescription", s.KeywordsDescription).Close("SpecialSkill");
                        }
                        x.Close("SpecialSkills");
                    }
                    x.Close("ProviderGeoLocation");
                }
                x.Close("ProviderGeoLocations");
            });
        }

        private static bool TryDouble(string text, out double value)
        {
            return double.TryParse((text ?? "").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>Great-circle distance in kilometres.</summary>
        private static double Km(double lat1, double lon1, double lat2, double lon2)
        {
            const double R = 6371.0;
            double dLat = (lat2 - lat1) * Math.PI / 180, dLon = (lon2 - lon1) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * R * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        private static bool Matches(string value, string search)
        {
            return (value ?? "").IndexOf(search ?? "", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private string Localities(SoapRequest r)
        {
            string search = (r.V("SearchString") ?? "").Trim();
            List<LocalityData> list = search.Length == 0 ? new List<LocalityData>() : state.Localities
                .Where(l => Matches(l.AreaName, search) || Matches(l.SuburbName, search)).Take(20).ToList();
            return Success(r, list.Count + " localities.", x =>
            {
                if (list.Count == 0)
                {
                    x.Empty("Localities");
                    return;
                }
                x.Open("Localities");
                foreach (var l in list)
                {
                    x.Open("Locality").El("AreaName", l.AreaName).El("SuburbName", l.SuburbName).Close("Locality");
                }
                x.Close("Localities");
            });
        }

        private string SuburbNames(SoapRequest r)
        {
            string area = r.V("AreaName") ?? "";
            string search = r.V("SearchString") ?? "";
            List<string> list = state.Localities.Where(l => string.Equals(l.AreaName, area, StringComparison.OrdinalIgnoreCase)
                && !string.IsNullOrEmpty(l.SuburbName) && Matches(l.SuburbName, search)).Select(l => l.SuburbName).Distinct().ToList();
            return Success(r, list.Count + " suburbs.", x =>
            {
                x.Open("SuburbNames");
                foreach (var s in list)
                {
                    x.El("SuburbName", s);
                }
                x.Close("SuburbNames");
            });
        }

        private string TariffCalculator(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("MemberNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            string code = (r.V("Code") ?? "").Trim();
            string discipline = r.V("DisciplineCode") ?? "";
            bool inHospital = r.V("IsInHospital") == "Y";
            TariffData t = state.Tariffs.FirstOrDefault(k => k.Code == code && (discipline == "" || k.DisciplineCode == discipline));
            if (t == null)
            {
                return Denied(r, "Tariff code " + code + " was not found for this discipline.");
            }
            decimal tariff = inHospital && t.InHospitalAmount > 0 ? t.InHospitalAmount : t.TariffAmount;
            decimal requested;
            decimal priced = decimal.TryParse(r.V("RequestedAmount"), NumberStyles.Number, CultureInfo.InvariantCulture, out requested) && requested > 0
                ? requested : tariff;
            decimal available = m.Savings == null ? 0 : m.Savings.AvailableSavings;
            decimal benefit, savings, copayment;
            if (inHospital)
            {
                benefit = Math.Min(priced, tariff);
                savings = 0;
            }
            else
            {
                benefit = 0;
                savings = Math.Min(priced, available);
            }
            copayment = priced - benefit - savings;
            string disciplineDescription = state.Disciplines.FirstOrDefault(d => d.DisciplineCode == t.DisciplineCode)?.DisciplineDescription ?? t.DisciplineCode;
            string message = inHospital
                ? "In hospital the scheme pays up to the scheme rate."
                : "Out of hospital this is paid from your medical savings account while funds are available.";
            return Success(r, "Tariff calculated.", x => x
                .El("DisciplineDescription", disciplineDescription)
                .El("CodeDescription", t.CodeDescription)
                .Amount("TariffAmount", tariff)
                .Amount("PricedAmount", priced)
                .Amount("CopaymentAmount", copayment)
                .Amount("AvailableAmount", available)
                .Amount("BenefitAmount", benefit)
                .Amount("SavingsAmount", savings)
                .El("Disclaimer", "This is an estimate based on the scheme rate. The final amount depends on the claim that your provider submits.")
                .El("Message", message));
        }
    }
}
