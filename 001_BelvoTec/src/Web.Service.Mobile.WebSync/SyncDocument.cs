/*
 * Downloads a numbered document into a local folder and keeps a repository record of which
 * documents are on disk. A document counts as present only when its file exists and its repository
 * row says it was downloaded. The file name is the document number plus an extension, taken from
 * the caller or mapped from the MIME type. Results reach the caller through the ShowProgress
 * callback as a status string, a message and an optional Hashtable. Downloads run asynchronously
 * on WebClient, so most callbacks come from its event handlers after LoadDocument has returned. A
 * URL-based variant skips the repository and checks only the file.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using Database.SQLite.Mobile.DataAccess;
using Newtonsoft.Json;

namespace Web.Service.Mobile.WebSync
{
    public class SyncDocument
    {

        /// <summary>
        /// Returns true only when the repository row exists with IsDownloaded set and the file is
        /// also on disk; a missing row counts as not downloaded. Its argument order (extension
        /// before folder) differs from GetDocumentPath and LoadDocument.
        /// </summary>
        public static Boolean IsAlreadyDownloaded(long documentNumber, String fileExtension, String directoryPath, String mimeType)
        {

            Boolean IsDownloaded = false;
            DownloadedDocument document =
                    Database.SQLite.Mobile.DataAccess.MedaidRepository.GetDownloadedDocByNumber(documentNumber);
                if (document != null)
                {
                    IsDownloaded = document.IsDownloaded;

                }
            String fileName;
            // Builds the same path as GetDocumentPath: a non-empty explicit extension wins, and a
            // null or empty one falls back to the suffix WebUtilities.MapMimeTypeToFileExtension
            // gives for the MIME type.
            if (fileExtension != null && fileExtension.Length > 0)
                fileName = Path.Combine(directoryPath, documentNumber + "." + fileExtension);
            else
                fileName = Path.Combine(directoryPath, documentNumber + "." + WebUtilities.MapMimeTypeToFileExtension(mimeType));


            if ((File.Exists(fileName)) && (IsDownloaded))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the path a document is stored under without touching disk or the repository; for
        /// example, number 123 in folder docs with extension pdf gives docs/123.pdf, while an empty
        /// extension takes its suffix from the MIME type mapping.
        /// </summary>
        public static String GetDocumentPath(long documentNumber, String directoryPath, String fileExtension, String mimeType)
        {
            String fileName;
            if (fileExtension != null && fileExtension.Length > 0)
                fileName = Path.Combine(directoryPath, documentNumber + "." + fileExtension);
            else
                fileName = Path.Combine(directoryPath, documentNumber + "." + WebUtilities.MapMimeTypeToFileExtension(mimeType));

            return fileName;
        }

        /// <summary>
        /// Sends START, then either FAILURE when offline, ALREADY_DOWNLOADED with the file path and
        /// MIME type, or starts an asynchronous download whose handlers later send PROGRESS,
        /// SUCCESS or FAILURE. The method returns before that download finishes.
        /// </summary>
        public static void LoadDocument(long documentNumber, String directoryPath, String mimeType, String fileExtension, HipService.ShowProgress progress, String documentURL)

        {

            progress("START", "", null);

            // Connectivity is checked before the local copy, so a document already on disk still
            // gets FAILURE when there is no connection.
            if (!WebUtilities.IsConnectedToInternet())
            {
                progress("FAILURE", "No internet connection. Cannot complete request.", null);
                return;
            }
            // Created on demand so that the later write of the downloaded bytes has a folder to go
            // into.
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            String fileName;
            if (fileExtension != null && fileExtension.Length > 0)
                fileName = Path.Combine(directoryPath, documentNumber + "." + fileExtension);
            else
                fileName = Path.Combine(directoryPath, documentNumber + "." + WebUtilities.MapMimeTypeToFileExtension(mimeType));

            Console.WriteLine("File Exists: " + File.Exists(fileName));

            DownloadedDocument document =
                    Database.SQLite.Mobile.DataAccess.MedaidRepository.GetDownloadedDocByNumber(documentNumber);

            Boolean isDownloaded = false;
            if (document != null)
            {
                isDownloaded = document.IsDownloaded;
            }
            Console.WriteLine("Document Is Downloaded: " + isDownloaded);


            // Both conditions are required; a row without a file, or a file without a row, falls
            // through to a fresh download.
            if ((File.Exists(fileName)) & (isDownloaded))
            {
                Hashtable data = new Hashtable();
                data.Add("filename", fileName);
                data.Add("mimeType", mimeType);
                progress("ALREADY_DOWNLOADED", "", data);
            }
            else
            {
                // The existing row is removed so that a new one can be saved when this download
                // reaches 100 percent. Resetting isDownloaded lets the progress handler's save
                // condition pass.
                DownloadedDocument downloadedDocument =
                    Database.SQLite.Mobile.DataAccess.MedaidRepository.GetDownloadedDocByNumber(documentNumber);
                if (downloadedDocument != null)
                {
                    Database.SQLite.Mobile.DataAccess.MedaidRepository.DeleteDownloadedDocument(downloadedDocument);
                    isDownloaded = false;
                }
                // A new WebClient is made per call. Its handlers capture fileName, mimeType and
                // the two flags, so they act on this call's document only.
                WebClient client = new WebClient();
                // Guards the repository save so that it runs once, even if 100 percent is reported
                // more than once.
                Boolean DocUpdated = false;
                // Runs after the transfer ends. Reading e.Result rethrows when the download failed
                // or was cancelled, so network errors reach the catch below as a FAILURE rather
                // than the null check.
                client.DownloadDataCompleted += (sender, e) =>
                {
                    byte[] result = null;
                    try
                    {
                        result = e.Result;
                        // An empty body is treated as a missing document, and nothing is written.
                        if (result == null || result.Length == 0)
                        {
                            progress("FAILURE", "File not found.", null);
                        }
                        else
                        {
                            // Overwrites any file of that name. The path and MIME type sent with
                            // SUCCESS are the same values the ALREADY_DOWNLOADED branch sends.
                            File.WriteAllBytes(fileName, result);
                            Hashtable data = new Hashtable();
                            data.Add("filename", fileName);
                            data.Add("mimeType", mimeType);
                            progress("SUCCESS", "File downloaded", data);
                        }

                        Console.WriteLine("SyncDocument - Complete");
                    }
                    catch (Exception er)
                    {
                        progress("FAILURE", "File not found.", null);
                        if (WebProperties.AppCenterErrorTracking == true)
                        {
                            AppCenterManager.TrackError(er, Errors.ErrorLoadDocument);
                        }
                    }
                };
                // Forwards each percentage to the caller as PROGRESS. The row marking the document
                // downloaded is saved here when progress hits 100, which is before the completion
                // handler writes the file. The check above also requires the file, so a row alone
                // never counts as downloaded.
                client.DownloadProgressChanged += (sender, e) =>
                {
                    Console.WriteLine("SyncDocument - Progress complete:" + e.ProgressPercentage);
                    try
                    {
                        Console.WriteLine("SyncDocument - isDownloaded: " + isDownloaded + "| SyncDocument - DocUpdated: " + DocUpdated);
                        Console.WriteLine("SyncDocument - DocUpdated: " + DocUpdated);
                        if (e.ProgressPercentage == 100 && !DocUpdated && !isDownloaded)
                        {
                            Database.SQLite.Mobile.DataAccess.MedaidRepository.SaveDownloadedDocument(new DownloadedDocument(documentNumber, true));
                            DocUpdated = true;
                            Console.WriteLine(documentNumber + " - Document added to download document list");
                        }

                        progress("PROGRESS", e.ProgressPercentage.ToString(), null);
                    }
                    catch (WebException ex)
                    {
                        Console.WriteLine("SyncDocument - Error writing file:" + ex.Message);
                        Console.WriteLine("SyncDocument", ex.StackTrace);
                        if (WebProperties.AppCenterErrorTracking == true)
                        {
                            AppCenterManager.TrackError(ex, Errors.ErrorLoadDocument);
                        }
                        progress("FAILURE", "Error downloading.", null);
                    }
                    catch (IOException ex)
                    {
                        // For the two HResult codes tested, an extra out-of-space FAILURE is sent
                        // before the general one, so the caller can receive two FAILURE messages
                        // for one error.
                        if (ex.HResult == 39 || ex.HResult == 112) //HResult = 0x80070027 And 0x80070070)
                        {
                            progress("FAILURE", "Device out of space.", null);
                        }
                        Console.WriteLine("SyncDocument - Error writing file:" + ex.Message);
                        Console.WriteLine("SyncDocument", ex.StackTrace);
                        if (WebProperties.AppCenterErrorTracking == true)
                        {
                            AppCenterManager.TrackError(ex, Errors.ErrorLoadDocument);
                        }
                        progress("FAILURE", "Error downloading.", null);
                    }
                };
                // Only errors raised while starting the request are caught here; failures during
                // the transfer arrive through the completion handler.
                try
                {
                    Console.WriteLine("Parsed URL = " + documentURL);
                    client.DownloadDataAsync(new Uri(documentURL));               

                }
                catch (WebException ex)
                {
                    Console.WriteLine("SyncDocument - Error writing file:" + ex.Message);
                    Console.WriteLine("SyncDocument", ex.StackTrace);
                    progress("FAILURE", "Error downloading.", null);
                    if (WebProperties.AppCenterErrorTracking == true)
                    {
                        AppCenterManager.TrackError(ex, Errors.ErrorLoadDocument);
                    }
                }
                catch (IOException ex)
                {
                    if (ex.HResult == 39 || ex.HResult == 112) //HResult = 0x80070027 And 0x80070070)
                    {
                        progress("FAILURE", "Device out of space.", null);
                    }
                    Console.WriteLine("SyncDocument - Error writing file:" + ex.Message);
                    Console.WriteLine("SyncDocument", ex.StackTrace);
                    progress("FAILURE", "Error downloading.", null);
                    if (WebProperties.AppCenterErrorTracking == true)
                    {
                        AppCenterManager.TrackError(ex, Errors.ErrorLoadDocument);
                    }
                }
                catch (Exception ex) when (ex is ArgumentNullException || ex is UriFormatException)
                {
                    // A null or malformed documentURL makes the Uri constructor throw; this is
                    // reported as a download failure without error tracking.
                    Console.WriteLine("SyncDocument - Invalid URL:" + ex.Message);
                    progress("FAILURE", "Error downloading.", null);
                }
            }
        }

        /// <summary>
        /// Downloads a file by URL under an explicit name. Unlike LoadDocument, presence is decided
        /// by the file alone, and the local check runs before the connectivity check, so an
        /// existing file is served offline. The Hashtable carries the bare fileName rather than the
        /// full path, and its MIME type is always application/pdf.
        /// </summary>
        public static void LoadDocumentFromURL(String fileName, String url, String directoryPath, HipService.ShowProgress progress)
        {

            Console.WriteLine("SyncDocument", "Url:" + url + "filename:" + fileName);
            progress("START", "", null);

            if (!Directory.Exists(directoryPath))     
            { 
                Directory.CreateDirectory(directoryPath);
            }
            String destFileName = System.IO.Path.Combine(directoryPath, fileName);

            if (!File.Exists(destFileName))
            {
                Console.WriteLine("SyncDocument - File does not exist");
                if (WebUtilities.IsConnectedToInternet())
                {
                    WebClient client = new WebClient();
                    Console.WriteLine("SyncDocument - WebClient created");
                    try
                    {
                        client.DownloadDataCompleted += (sender, e) =>
                        {
                            // An error or cancellation yields a null result instead of rethrowing,
                            // so both are reported as File not found.
                            byte[] result = (e.Error == null && !e.Cancelled) ? e.Result : null;
                            if (result == null || result.Length == 0)
                            {
                                progress("FAILURE", "File not found.", null);
                            }
                            else
                            {
                                // A write failure sends FAILURE and returns, so SUCCESS is never
                                // sent for a file that was not written.
                                try
                                {
                                    File.WriteAllBytes(destFileName, result);
                                }
                                catch (IOException ex)
                                {
                                    if (ex.HResult == 39 || ex.HResult == 112) //HResult = 0x80070027 And 0x80070070)
                                    {
                                        progress("FAILURE", "Device out of space.", null);
                                    }
                                    Console.WriteLine("SyncDocument", "Error writing file:" + ex.Message);
                                    Console.WriteLine("SyncDocument", ex.StackTrace);
                                    progress("FAILURE", "Error downloading.", null);
                                    return;
                                }
                                Hashtable data = new Hashtable();
                                data.Add("filename", fileName);
                                data.Add("mimeType", "application/pdf");
                                progress("SUCCESS", "File downloaded", data);
                            }
                            Console.WriteLine("SyncDocument - Complete");
                        };
                        client.DownloadProgressChanged += (sender, e) =>
                        {
                            Console.WriteLine("SyncDocument - Progress complete:" + e.ProgressPercentage);
                            progress("PROGRESS", e.ProgressPercentage.ToString(), null);
                        };
                        try
                        {
                            // A null or empty URL is rejected here, before the Uri constructor is
                            // reached.
                            if (String.IsNullOrEmpty(url))
                            {
                                progress("FAILURE", "Unable to download.", null);
                            }
                            else
                            {
                                client.DownloadDataAsync(new Uri(url));
                            }
                        }
                        catch (WebException ex)
                        {
                            Console.WriteLine("SyncDocument - Error writing file:" + ex.Message);
                            Console.WriteLine("SyncDocument", ex.StackTrace);
                            if (WebProperties.AppCenterErrorTracking == true)
                            {
                                AppCenterManager.TrackError(ex, Errors.ErrorLoadDocument3);
                            }
                            progress("FAILURE", "Error downloading.", null);
                        }
                        catch (IOException ex)
                        {
                            if (ex.HResult == 39 || ex.HResult == 112) //HResult = 0x80070027 And 0x80070070)
                            {
                                progress("FAILURE", "Device out of space.", null);
                            }
                            Console.WriteLine("SyncDocument - Error writing file:" + ex.Message);
                            Console.WriteLine("SyncDocument", ex.StackTrace);
                            if (WebProperties.AppCenterErrorTracking == true)
                            {
                                AppCenterManager.TrackError(ex, Errors.ErrorLoadDocument3);
                            }
                            progress("FAILURE", "Error downloading.", null);
                        }
                    }
                    catch (WebException ex)
                    {
                        // Reached only by a WebException thrown outside the inner try. It is
                        // tracked under ErrorLoadDocument4 rather than ErrorLoadDocument3.
                        Console.WriteLine("SyncDocument - Error writing file:" + ex.Message);
                        Console.WriteLine("SyncDocument", ex.StackTrace);
                        if (WebProperties.AppCenterErrorTracking == true)
                        {
                            AppCenterManager.TrackError(ex, Errors.ErrorLoadDocument4);
                        }
                        progress("FAILURE", "Error downloading.", null);
                    }
                }
                else
                {
                    Console.WriteLine("SyncDocument - no connection");
                    progress("FAILURE", "No internet connection. Cannot complete request.", null);
                    return;
                }
            }
            else
            {
                Console.WriteLine("SyncDocument - File exists");
                Hashtable data = new Hashtable();
                data.Add("filename", fileName);
                data.Add("mimeType", "application/pdf");
                progress("ALREADY_DOWNLOADED", "", data);
            }
        }

        /// <summary>
        /// Runs a download with no progress callbacks. It writes the file only when the transfer
        /// succeeds and otherwise does nothing. An exception from the Uri constructor, or from
        /// starting the request, propagates to the caller.
        /// </summary>
        public static void LoadDocumentFromURLTest(String fileName, String url, String directoryPath, HipService.ShowProgress progress)
        {
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            String destFileName = System.IO.Path.Combine(directoryPath, fileName);

            WebClient client = new WebClient();
            client.DownloadDataCompleted += (sender, e) =>
            {
                byte[] result = (e.Error == null && !e.Cancelled) ? e.Result : null;
                if (result == null) return;
                File.WriteAllBytes(destFileName, result);
                Console.WriteLine("LoadDocumentFromURLTest - Complete");
            };
            client.DownloadProgressChanged += (sender, e) =>
            {
                Console.WriteLine("LoadDocumentFromURLTest - Progress complete:" + e.ProgressPercentage);
            };
            client.DownloadDataAsync(new Uri(url));
        }
    }
}
