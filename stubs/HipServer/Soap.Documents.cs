// Stand-in of the medical aid's backend: feed (UPDATE/HISTORY), document URLs and the document bytes behind them,
// document library and the multipart document upload.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace HipServer
{
    public sealed partial class Server
    {
        /// <summary>The URL on this server that gives the bytes of a document (no authorisation besides the URL, as the app expects).</summary>
        public string DocumentUrl(long documentNumber)
        {
            DocumentData d = state.FindDocument(documentNumber);
            string name = d == null || string.IsNullOrEmpty(d.File) ? "document" : Path.GetFileName(d.File);
            return BaseUrl + "/docs/" + documentNumber + "/" + Uri.EscapeDataString(name);
        }

        private string FeedRequest(SoapRequest r)
        {
            string denied;
            MemberData m = MemberOf(r, r.V("EntityNumber"), out denied);
            if (m == null)
            {
                return denied;
            }
            string fetchType = r.V("FetchType");
            long start = r.Long("ProcessLogStart");
            int count = (int)r.Long("FetchCount");
            IEnumerable<FeedItemData> items = state.FeedItems.Where(f => f.MemberNumber == m.MemberNumber);
            if (fetchType == "HISTORY")
            {
                items = items.Where(f => f.ItemId < start).OrderByDescending(f => f.ItemId);
                items = items.Take(count > 0 ? count : 10);
            }
            else
            {
                items = items.Where(f => f.ItemId > start).OrderByDescending(f => f.ItemId);
            }
            List<FeedItemData> list = items.ToList();
            return Success(r, list.Count + " feed items.", x => WriteFeedItems(x, list));
        }

        private string DocumentUrlRequest(SoapRequest r)
        {
            long number = r.Long("DocumentNumber");
            DocumentData d = state.FindDocument(number);
            if (d == null)
            {
                return Denied(r, "Document " + number + " was not found.");
            }
            if (!string.IsNullOrEmpty(d.MemberNumber) && d.MemberNumber != r.User.MemberNumber)
            {
                return Denied(r, "You are not authorised to view document " + number + ".");
            }
            return Success(r, "Document available.", x => x.El("URL", DocumentUrl(number)));
        }

        private string DocumentLibraryRequest(SoapRequest r)
        {
            if (state.Library.Count == 0)
            {
                return Success(r, "The library is empty.");
            }
            return Success(r, "Library loaded.", x =>
            {
                x.Open("LibraryItems");
                foreach (var item in state.Library)
                {
                    x.Open("LibraryItem").El("Title", item.Title).El("CoverDocumentNumber", item.CoverDocumentNumber)
                        .El("DocumentNumber", item.DocumentNumber).Close("LibraryItem");
                }
                x.Close("LibraryItems");
            });
        }

        private Reply DocumentUpload(Call call)
        {
            List<Part> parts = Multipart.Parse(call.ContentType, call.Body);
            Part meta = parts.FirstOrDefault(p => p.Name.Equals("DocumentMetaData", StringComparison.OrdinalIgnoreCase));
            Part file = parts.FirstOrDefault(p => p.Name.Equals("File", StringComparison.OrdinalIgnoreCase));
            if (file == null || file.Data.Length == 0)
            {
                return Reply.Text(400, "text/plain", "No file was uploaded.");
            }
            var document = new DocumentData
            {
                DocumentNumber = state.NextDocumentNumber(),
                File = "upload.jpg",
                MimeType = string.IsNullOrEmpty(file.ContentType) ? "image/jpeg" : file.ContentType,
                MemberNumber = call.User.MemberNumber,
                Bytes = file.Data
            };
            state.Documents.Add(document);
            state.Uploads.Add(new Upload
            {
                Time = DateTime.Now,
                Username = call.User.Username,
                MetaData = meta == null ? null : Encoding.UTF8.GetString(meta.Data),
                ContentType = document.MimeType,
                Bytes = file.Data,
                DocumentNumber = document.DocumentNumber
            });
            FeedItemData item = state.AddFeedItem(call.User.MemberNumber, "document", "Document received",
                "We have received the document you uploaded. It will be processed within 2 working days.");
            item.DocumentNumber = document.DocumentNumber;
            item.DocumentMimeType = document.MimeType;
            var x = new Xml().Open("DocumentUploadResult").El("Successful", "true").El("DocumentNumber", document.DocumentNumber)
                .El("Message", "Document successfully uploaded").Close("DocumentUploadResult");
            return Reply.XmlText(x.ToString());
        }

        // ------------------------------------------------------------ plain GETs

        private Reply ServeDocument(Call call)
        {
            // /docs/<documentNumber>/<name> or /docs/<file in the docs folder>
            string rest = call.Path.Substring("/docs/".Length);
            string first = rest.Split('/')[0];
            long number;
            if (long.TryParse(first, out number))
            {
                return DocumentBytes(state.FindDocument(number));
            }
            DocumentData byFile = state.Documents.FirstOrDefault(d => string.Equals(d.File, Uri.UnescapeDataString(rest), StringComparison.OrdinalIgnoreCase));
            return DocumentBytes(byFile);
        }

        /// <summary>DocDownloadURL()'s form: ?t=user:memberapp:unixSeconds:documentNumber:hmac.</summary>
        private Reply ServeSecureDocument(Call call)
        {
            string token = WebUtility.UrlDecode((call.Query ?? "").TrimStart('?').Split('&').Select(q => q.Split('='))
                .Where(q => q[0] == "t" && q.Length > 1).Select(q => q[1]).FirstOrDefault() ?? "");
            string[] pieces = token.Split(':');
            long number;
            if (pieces.Length < 4 || !long.TryParse(pieces[3], out number))
            {
                return Reply.Text(404, "text/plain", "File not found.");
            }
            return DocumentBytes(state.FindDocument(number));
        }

        private Reply DocumentBytes(DocumentData d)
        {
            if (d == null)
            {
                return Reply.Text(404, "text/plain", "File not found.");
            }
            byte[] bytes = d.Bytes;
            if (bytes == null)
            {
                string path = Path.Combine(state.DocsFolder, d.File ?? "");
                if (!File.Exists(path))
                {
                    return Reply.Text(404, "text/plain", "File not found.");
                }
                bytes = File.ReadAllBytes(path);
            }
            return new Reply { Status = 200, ContentType = d.MimeType ?? "application/octet-stream", Body = bytes };
        }

        /// <summary>The pages of the partner sites (MediPost, BrandMed, Syked, Wellness360) that the app opens by URL.</summary>
        private Reply ServePage(Call call)
        {
            string kind = call.Path.Substring("/web/".Length);
            var query = (call.Query ?? "").TrimStart('?').Split('&').Select(q => q.Split('=')).Where(q => q.Length == 2)
                .GroupBy(q => q[0]).ToDictionary(g => g.Key, g => WebUtility.UrlDecode(g.First()[1]));
            string member = query.ContainsKey("member") ? query["member"] : "";
            string dependant = query.ContainsKey("dependant") ? query["dependant"] : "";
            string title;
            switch (kind.ToLowerInvariant())
            {
                case "medipost": title = "MediPost online pharmacy"; break;
                case "brandmed": title = "BrandMed online consultation"; break;
                case "syked": title = "Syked emotional wellbeing"; break;
                default: return Reply.Text(404, "text/plain", "Not found: " + call.Path);
            }
            string html = "<!DOCTYPE html><html><head><title>" + title + "</title></head><body><h1>" + title + "</h1><p>Member " +
                WebUtility.HtmlEncode(member) + ", dependant " + WebUtility.HtmlEncode(dependant) + "</p></body></html>";
            return Reply.Text(200, "text/html", html);
        }
    }
}
