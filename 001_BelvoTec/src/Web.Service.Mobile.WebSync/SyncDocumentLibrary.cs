/*
 * Fetches the document library list for an entity from the SOAP service and stores it in the local
 * repository. It then downloads each item's cover image and document file into a per-item folder.
 * Requests and downloads run on new background threads, so progress calls made inside them arrive
 * off the caller's thread. Parsing replaces the stored library wholesale. The download methods
 * then update single items with the file path, extension and MIME type taken from the response
 * headers.
 */
using System;
using System.Collections;
using Database.SQLite.Mobile.DataAccess;
using System.Xml;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.IO;

namespace Web.Service.Mobile.WebSync
{
    public class SyncDocumentLibrary
    {
        /// <summary>
        /// Asks for the given entity's library with the entity type fixed to D. The service call
        /// runs on a new thread, so this method returns immediately.
        /// </summary>
        public static void DocumentLibraryRequest(String entityNumber, HipService.ShowProgress progress, string username, string password)

        {
            String StrRequest = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                    "<soapenv:Header/>" +
                    "<soapenv:Body>" +
                    "<DocumentLibraryRequest xmlns=\"http://branedex.co.za/hip/app\" Version=\"" + WebProperties.WsdlVersion + "\">" +
                    WebUtilities.GetRequestHeader() +
                    "<Entity>" + entityNumber + "</Entity>" +
                    "<EntityType>D</EntityType>" +
                    "</DocumentLibraryRequest>" +
                    "</soapenv:Body>" +
                    "</soapenv:Envelope>";

            new Thread(() =>
            {
                HipService.CallService(StrRequest, "DocumentLibraryRequest", progress, ParseDocumentLibraryResponse, username, password);
            }).Start();

        }

        /// <summary>
        /// Collects every non-empty LibraryItem element into the list. Stored items are deleted
        /// before reading and the full list is saved afterwards, so the table holds exactly this
        /// reply's items and is left empty when the reply has none.
        /// </summary>
        public static IList<LibraryItem> ParseDocumentLibraryResponse(XmlReader xmlReader)
        {
            IList<LibraryItem> documents = new List<LibraryItem>();
            // delete old library records before saving is much easier than updating in this case
            MedaidRepository.DeleteLibraryItems(); ;
            while (xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "LibraryItem":
                        LibraryItem libraryItem = null;
                        // Empty or closing LibraryItem nodes are skipped, so only elements with
                        // content produce an item.
                        if (xmlReader.IsStartElement() && !xmlReader.IsEmptyElement)
                        {
                            libraryItem = new LibraryItem();
                            LoadLibraryItems(xmlReader, libraryItem, "LibraryItem");
                            documents.Add(libraryItem);
                        }
                        break;
                }
            }
            MedaidRepository.SaveLibraryItems(documents);
            return documents;
        }

        /// <summary>
        /// Fills one item from the reader until it reaches a node named closingTag. Each known
        /// field is read as start tag, text, then end tag, so the value must be a direct text
        /// child. The numeric fields go through Convert.ToInt64, which throws on non-numeric text
        /// and is not caught here. Unknown elements are passed over.
        /// </summary>
        public static void LoadLibraryItems(XmlReader xmlReader, LibraryItem libraryItem, String closingTag)
        {
            bool processing = true;
            while (processing && xmlReader.Read())
            {
                switch (xmlReader.Name)
                {
                    case "Title":
                        xmlReader.Read();
                        libraryItem.Title = xmlReader.Value;
                        xmlReader.Read();
                        break;
                    case "CoverDocumentNumber":
                        xmlReader.Read();
                        libraryItem.CoverDocumentNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    case "DocumentNumber":
                        xmlReader.Read();
                        libraryItem.DocumentNumber = Convert.ToInt64(xmlReader.Value);
                        xmlReader.Read();
                        break;
                    default:
                        if (xmlReader.Name == closingTag)
                        {
                            processing = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Downloads cover images one item at a time on a single background thread, pairing item i
        /// with urlList[i]. Connectivity is rechecked per item, and losing it sends FAILURE and
        /// ends the loop without SUCCESS. Any other error is tracked and that item skipped, and
        /// SUCCESS is still sent at the end.
        /// </summary>
        public static void LoadLibraryCoverImages(IList<LibraryItem> libraryItems, string rootDirectoryPath, HipService.ShowProgress progress, ArrayList urlList)
        {
            progress("START", "", null);
            new Thread(() =>
            {
                for (int i = 0; i < libraryItems.Count; i++)
                {
                    LibraryItem libraryItem = libraryItems[i];
                    // Each item gets its own folder, named after its DocumentNumber and created if
                    // missing.
                    string path = rootDirectoryPath + "/" + libraryItem.DocumentNumber;
                    if (!WebUtilities.IsConnectedToInternet())
                    {
                        progress("FAILURE", "No internet connection. Cannot complete request.", null);
                        return;
                    }
                    else
                    {
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        try
                        {
                            string dataUrl = "";
                            // When urlList is shorter than libraryItems, dataUrl stays empty and
                            // the Uri constructor throws, so that item falls into the catch and is
                            // skipped.
                            if (urlList.Count > i)
                            {
                                dataUrl = urlList[i].ToString();
                            }

                            byte[] result = null;
                            WebClient client = new WebClient();
                            Console.WriteLine("LoadLibraryCoverImages - URL:" + dataUrl);
                            // The download is synchronous, which is why the loop has its own
                            // thread. ResponseHeaders are read from the same client afterwards.
                            result = client.DownloadData(new Uri(dataUrl));
                            if (result != null && result.Length > 0)
                            {
                                String fileName;
                                // For example, with DocumentNumber 42, CoverDocumentNumber 7 and
                                // jpg returned by GetFileExtension, the file is
                                // rootDirectoryPath/42/7.jpg. The stored CoverFileExtension is the
                                // GetFileExtension value, even when the name fell back to the
                                // mapped MIME type.
                                String fileExtension = WebProperties.GetFileExtension(client.ResponseHeaders["content-type"]);
                                if (fileExtension != null && fileExtension.Length > 0)
                                    fileName = Path.Combine(path, libraryItem.CoverDocumentNumber + "." + fileExtension);
                                else
                                    fileName = Path.Combine(path, libraryItem.CoverDocumentNumber + "." + WebUtilities.MapMimeTypeToFileExtension(client.ResponseHeaders["content-type"]));

                                Console.WriteLine("LoadLibraryCoverImages - Writing File to " + fileName);
                                File.WriteAllBytes(fileName, result);
                                //update libraryItem
                                libraryItem.CoverFileExtension = fileExtension;
                                libraryItem.CoverFilePath = fileName;
                                libraryItem.CoverFileMimeType = client.ResponseHeaders["content-type"];
                                MedaidRepository.UpdateLibraryItem(libraryItem);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (WebProperties.AppCenterErrorTracking == true)
                            {
                                AppCenterManager.TrackError(ex, Errors.ErrorLoadDocument2);
                            }
                        }

                    }
                }
                progress("SUCCESS", "Files downloaded", null);
            }).Start();

        }

        /// <summary>
        /// Downloads one library document on a background thread into the item's DocumentNumber
        /// folder. The file is named after CoverDocumentNumber, with the same extension rules as
        /// the covers. Any exception sends FAILURE and returns; an empty body sends SUCCESS without
        /// writing a file or updating the item.
        /// </summary>
        public static void LoadLibraryDocument(LibraryItem document, string rootDirectoryPath, HipService.ShowProgress progress, string documentURL)
        {
            progress("START", "", null);
            new Thread(() =>
            {
                string path = rootDirectoryPath + "/" + document.DocumentNumber;
                if (!WebUtilities.IsConnectedToInternet())
                {
                    progress("FAILURE", "No internet connection. Cannot complete request.", null);
                    return;
                }
                else
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    try
                    {
                        Console.WriteLine("Library Document URL : " + documentURL);
                        byte[] result = null;
                        WebClient client = new WebClient();
                        result = client.DownloadData(new Uri(documentURL));
                        if (result != null && result.Length > 0)
                        {
                            String fileName;
                            String fileExtension = WebProperties.GetFileExtension(client.ResponseHeaders["content-type"]);
                            if (fileExtension != null && fileExtension.Length > 0)
                                fileName = Path.Combine(path, document.CoverDocumentNumber + "." + fileExtension);
                            else
                                fileName = Path.Combine(path, document.CoverDocumentNumber + "." + WebUtilities.MapMimeTypeToFileExtension(client.ResponseHeaders["content-type"]));

                            Console.WriteLine("LoadLibraryDocument - Writing File to " + fileName);
                            File.WriteAllBytes(fileName, result);
                            //update libraryItem
                            document.DocumentFileExtension = fileExtension;
                            document.DocumentFilePath = fileName;
                            document.DocumentFileMimeType = client.ResponseHeaders["content-type"];
                            // The item's document fields are saved back through the repository so
                            // that later reads find the local path.
                            MedaidRepository.UpdateLibraryItem(document);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (WebProperties.AppCenterErrorTracking == true)
                        {
                            AppCenterManager.TrackError(ex, Errors.ErrorLoadDocument2);
                        }
                        progress("FAILURE", "Cannot complete request.", null);
                        return;
                    }
                }
                progress("SUCCESS", "Files downloaded", null);
            }).Start();
        }
    }
}
