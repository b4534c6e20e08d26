/*
 * Downloads documents from a web service into local folders and reports each stage through a
 * HipService.ShowProgress callback, using the status strings START, PROGRESS, SUCCESS,
 * ALREADY_DOWNLOADED and FAILURE. A document's local file is named by its number plus an
 * extension, taken from the given extension or else mapped from the MIME type. A document counts
 * as already downloaded only when that file exists and the repository record for that number has
 * IsDownloaded set. LoadDocument fetches one document asynchronously, LoadDocuments fetches a list
 * one by one on a background thread, and LoadDocumentFromURL fetches a plain URL into a named
 * file. Document-service URLs carry an HMAC-SHA1 over user, application name, seconds since 1970
 * and document number.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Security.Cryptography;
using DataAccess;
using Android.App;

namespace WebSync
{
    /// <summary>
    /// All members are static, and the empty constructor sets no state.
    /// </summary>
    public class SyncDocument
    {
        public SyncDocument()
        {
        }

        /// <summary>
        /// Returns true only when the repository record for documentNumber is marked downloaded and
        /// the derived file exists. A missing record counts as not downloaded. Here fileExtension
        /// comes before directoryPath, unlike in GetDocumentPath and LoadDocument.
        /// </summary>
        public static bool IsAlreadyDownloaded(long documentNumber, String fileExtension, string directoryPath, string mimeType)
        {
            bool isDocumentDownloaded = false;
            DownloadedDocument downloadedDocument = SolnozaRepository.GetDownloadedDocByNumber(documentNumber);
            if (downloadedDocument != null)
            {
                isDocumentDownloaded = downloadedDocument.IsDownloaded;
            }

            string fileName;
            if (fileExtension != null && fileExtension.Length > 0)
            {
                // Example: number 42 with extension "pdf" gives directoryPath/42.pdf.
                fileName = Path.Combine(directoryPath, documentNumber + "." + fileExtension);
            }
            else
            {
                // MapMimeTypeToFileExtension returns "" for unlisted types, so "image/png" gives
                // 42.png but an unknown type gives a name ending in a bare dot, "42.".
                fileName = Path.Combine(directoryPath, documentNumber + "." + WebUtilities.MapMimeTypeToFileExtension(mimeType));
            }
            if ((File.Exists(fileName) && isDocumentDownloaded))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the same path as IsAlreadyDownloaded and LoadDocument without touching disk or
        /// repository, so callers can locate a file those methods wrote.
        /// </summary>
        public static string GetDocumentPath(long documentNumber, string directoryPath, string fileExtension, string mimeType)
        {
            string fileName;
            if (fileExtension != null && fileExtension.Length > 0)
            {
                fileName = Path.Combine(directoryPath, documentNumber + "." + fileExtension);
            }
            else
            {
                fileName = Path.Combine(directoryPath, documentNumber + "." + WebUtilities.MapMimeTypeToFileExtension(mimeType));
            }
            return fileName;
        }

        /// <summary>
        /// Returns as soon as the download is started, and the final SUCCESS or FAILURE arrives
        /// later from the WebClient completion event. The caller always gets START first, then
        /// either an immediate FAILURE or ALREADY_DOWNLOADED, or PROGRESS reports followed by a
        /// final status. The connectivity probe is a blocking HTTP call, so this method can hold
        /// the calling thread for up to the probe's 20-second timeout.
        /// </summary>
        public static void LoadDocument(long documentNumber, string directoryPath, string mimeType, string fileExtension, HipService.ShowProgress progress, String username)
        {
            // START is sent before the connectivity check, so a caller sees it even when the
            // request fails straight away.
            progress("START", "", null);

            if (!WebUtilities.IsConnectedToInternet())
            {
                progress("FAILURE", "No internet connection. Cannot complete request.", null);
                return;
            }

            // The folder must exist before File.WriteAllBytes runs in the completion handler.
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            string fileName;
            if (fileExtension != null && fileExtension.Length > 0)
            {
                fileName = Path.Combine(directoryPath, documentNumber + "." + fileExtension);
            }
            else
            {
                fileName = Path.Combine(directoryPath, documentNumber + "." + WebUtilities.MapMimeTypeToFileExtension(mimeType));
            }
            Console.WriteLine("File Exists: " + File.Exists(fileName));
            // A null record means the number was never recorded, and it is treated like
            // IsDownloaded false.
            DownloadedDocument unsuccessfullyDownloadedDocument = SolnozaRepository.GetDownloadedDocByNumber(documentNumber);
            bool isDownloaded = false;
            if (unsuccessfullyDownloadedDocument != null)
            {
                isDownloaded = unsuccessfullyDownloadedDocument.IsDownloaded;
            }
            Console.WriteLine("Document Is Downloaded: " + isDownloaded);

            // A file with no record, or a record with no file, leads to a fresh download rather
            // than a reuse.
            if ((File.Exists(fileName) && isDownloaded))
            {
                // Same keys as the SUCCESS result, so callers open the file the same way in both
                // cases.
                Hashtable result = new Hashtable();
                result.Add("filename", fileName);
                result.Add("mimeType", mimeType);
                //File already exists on the filesystem, therefore no need to pull the file from the webservice
                progress("ALREADY_DOWNLOADED", "", result);
                return;
            }
            

            // Any existing record is removed before downloading, so it only reappears once the
            // progress handler sees 100 percent. isDownloaded is reset so that handler is allowed
            // to save it.
            DownloadedDocument downloadedDocument = SolnozaRepository.GetDownloadedDocByNumber(documentNumber);
            if (downloadedDocument != null)
            {
                SolnozaRepository.DeleteDownloadedDocument(downloadedDocument);
                isDownloaded = false;
            }

            WebClient webClient = new WebClient();
            // Captured by the progress handler's closure so the record is saved at most once, even
            // if 100 percent is reported more than once.
            bool DocUpdated = false;
            webClient.DownloadDataCompleted += delegate(object sender, DownloadDataCompletedEventArgs e)
            {
                byte[] fileInBytes = null;
                try
                {
                    // Reading e.Result rethrows the download error when the request failed or was
                    // cancelled, and the catch below turns that into FAILURE.
                    fileInBytes = e.Result;
                    if (fileInBytes == null || fileInBytes.Length == 0)
                    {
                        progress("FAILURE", "File not found.", null);
                    }
                    else
                    {
                        // Overwrites any file already at that path.
                        File.WriteAllBytes(fileName, fileInBytes);

                        Hashtable result = new Hashtable();
                        result.Add("filename", fileName);
                        result.Add("mimeType", mimeType);
                        progress("SUCCESS", "File downloaded", result);
                    }
                    Console.WriteLine("SyncDocument - Complete");
                }
                catch (Exception error)
                {
                    // Every exception here, including a failed write, is reported to the caller as
                    // "File not found.".
                    progress("FAILURE", "File not found.", null);
                    if (WebProperties.hockeyAppEventTracking)
                    {
                        HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", username, "", error, null);
                    }
                }
            };
            
            // Runs for each progress event before the completion handler. It saves the record and
            // forwards the percentage.
            webClient.DownloadProgressChanged += delegate (object sender, DownloadProgressChangedEventArgs e)
            {
                Console.WriteLine("SyncDocument - Progress complete:" + ((ProgressChangedEventArgs)e).ProgressPercentage);
                try
                {
                    Console.WriteLine("SyncDocument - isDownloaded: " + isDownloaded + "| SyncDocument - DocUpdated: " + DocUpdated);
                    Console.WriteLine("SyncDocument - DocUpdated: " + DocUpdated);
                    // The record is saved when progress reaches 100, which happens before the
                    // completion handler writes the file. IsAlreadyDownloaded still demands the
                    // file, so a record without a file does not count.
                    if (((ProgressChangedEventArgs)e).ProgressPercentage == 100 && !DocUpdated && !isDownloaded)
                    {
                        SolnozaRepository.SaveDownloadedDocument(new DownloadedDocument(documentNumber, true));
                        DocUpdated = true;
                        Console.WriteLine(documentNumber + " - Document added to download document list");
                    }
                    // The percentage is passed as a string in the message slot, for example "57".
                    progress("PROGRESS", ((ProgressChangedEventArgs)e).ProgressPercentage.ToString(), null);
                }

                catch (WebException exception)
                {
                    Console.WriteLine("SyncDocument - Error writing file:" + exception.Message);
                    Console.WriteLine("SyncDocument", exception.StackTrace);
                    if (WebProperties.hockeyAppEventTracking)
                    {
                        HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", "", "", exception, null);
                    }
                    progress("FAILURE", "Error downloading.", null);
                }
                catch (IOException exception)
                {
                    // For HResult 39 or 112 the caller gets "Device out of space." and then the
                    // generic FAILURE, so two FAILURE calls arrive.
                    if (exception.HResult == 39 || exception.HResult == 112)
                    {
                        progress("FAILURE", "Device out of space.", null);
                    }
                    Console.WriteLine("SyncDocument - Error writing file:" + exception.Message);
                    Console.WriteLine("SyncDocument", exception.StackTrace);
                    if (WebProperties.hockeyAppEventTracking)
                    {
                        HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", "", "", exception, null);
                    }
                    progress("FAILURE", "Error downloading.", null);
                }

                
            };
            
            try
            {
                // Seconds since 1970-01-01 taken from DateTime.Now, the device's local clock.
                // Convert.ToInt64 rounds, so 1500.6 seconds becomes 1501.
                long currentDateTimeInSeconds = Convert.ToInt64((System.DateTime.Now - new System.DateTime(1970, 1, 1)).TotalMilliseconds / 1000);
                var key = "YOUR_DOCVIEWER_HMAC_KEY";
                // Fields are joined with colons, for example "u:App:1501:42", and the same string
                // is both signed and sent in the URL.
                string requestStr = username + ":" + WebProperties.NameForDocviewer + ":" + currentDateTimeInSeconds + ":" + documentNumber;
                ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                // The key and request are converted to bytes with ASCII, so any non-ASCII
                // character in the username becomes '?' before hashing.
                HMACSHA1 hmac = new HMACSHA1(encoding.GetBytes(key));
                byte[] requestB = encoding.GetBytes(requestStr);
                byte[] hashB = hmac.ComputeHash(requestB);
                string controlHash = "";
                // Each of the 20 SHA-1 bytes becomes two uppercase hex digits, for 40 characters
                // in all. The next line lowercases them, so byte 0xAB ends up as "ab".
                for (int i = 0; i < hashB.Length; i++)
                {
                    controlHash += hashB[i].ToString("X2");
                }
                controlHash = controlHash.ToLower();

                // The logged URL leaves out the hash.
                Console.WriteLine("SyncDocument - url:" + WebProperties.DocDownloadURL() + requestStr);
                // The final URL is DocDownloadURL() + requestStr + ":" + hash. DownloadDataAsync
                // returns at once, and the handlers above report the outcome.
                webClient.DownloadDataAsync(new System.Uri(WebProperties.DocDownloadURL() + requestStr + ":" + controlHash));
            }
            catch (WebException exception)
            {
                Console.WriteLine("SyncDocument - Error writing file:" + exception.Message);
                Console.WriteLine("SyncDocument", exception.StackTrace);
                progress("FAILURE", "Error downloading.", null);

                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", "", "", exception, null);
                }

            }
            catch (IOException exception)
            {
                if (exception.HResult == 39 || exception.HResult == 112)
                {
                    progress("FAILURE", "Device out of space.", null);
                }
                Console.WriteLine("SyncDocument - Error writing file:" + exception.Message);
                Console.WriteLine("SyncDocument", exception.StackTrace);
                progress("FAILURE", "Error downloading.", null);
                if (WebProperties.hockeyAppEventTracking)
                {
                    HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", "", "", exception, null);
                }
            }
        }

        /// <summary>
        /// Returns right after starting a background thread. Items are fetched one at a time
        /// because each waits on downloadDone. Each item is saved as IconDocumentNumber with the
        /// extension for IconMimeType, inside a folder named by its DocumentNumber, for example
        /// root/7/8.png. The caller gets START, a FAILURE for each item skipped while offline, and
        /// one final SUCCESS or FAILURE. There are no PROGRESS messages and no per-file result
        /// tables.
        /// </summary>
        public static void LoadDocuments(System.Collections.Generic.IList<BrokerTemplateDocument> documents, string rootDirectoryPath, HipService.ShowProgress progress, String username)
        {
            progress("START", "", null);
            new Thread(() =>
            {
                // Shared by all iterations and set from the completion handlers. Only an empty
                // download or an exception in the completion handler sets it.
                bool anyFailed = false;
                foreach (var document in documents)
                {
                    string directoryPath = rootDirectoryPath + "/" + document.DocumentNumber;
                    // Connectivity is probed once per item. An offline item reports FAILURE and is
                    // skipped but does not set anyFailed, so the final status can still be
                    // SUCCESS.
                    if (!WebUtilities.IsConnectedToInternet())
                    {
                        progress("FAILURE", "No internet connection. Cannot complete request.", null);
                        continue;
                    }
                    if (!Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath);
                    }
                    string fileName;

                    // WebProperties.GetFileExtension is tried first, and
                    // MapMimeTypeToFileExtension is used when it yields null or "".
                    string fileExtension = WebProperties.GetFileExtension(document.IconMimeType);
                    if (fileExtension != null && fileExtension.Length > 0)
                    {
                        fileName = Path.Combine(directoryPath, document.IconDocumentNumber + "." + fileExtension);
                    }
                    else
                    {
                        fileName = Path.Combine(directoryPath, document.IconDocumentNumber + "." + WebUtilities.MapMimeTypeToFileExtension(document.IconMimeType));
                    }

                    Console.WriteLine("File Exists: " + File.Exists(fileName));
                    DownloadedDocument unsuccessfullyDownloadedDocument = SolnozaRepository.GetDownloadedDocByNumber(document.IconDocumentNumber);
                    bool isDownloaded = false;
                    if (unsuccessfullyDownloadedDocument != null)
                    {
                        isDownloaded = unsuccessfullyDownloadedDocument.IsDownloaded;
                    }
                    Console.WriteLine("Document Is Downloaded: " + isDownloaded);

                    // Items already on disk with a downloaded record are skipped and count as
                    // success.
                    if ((File.Exists(fileName) && isDownloaded))
                    {
                        //File already exists on the filesystem, therefore no need to pull the file from the webservice
                        continue;
                    }

                    // A stale record is removed so the item is downloaded again from scratch.
                    DownloadedDocument downloadedDocument = SolnozaRepository.GetDownloadedDocByNumber(document.IconDocumentNumber);
                    if (downloadedDocument != null)
                    {
                        SolnozaRepository.DeleteDownloadedDocument(downloadedDocument);
                        isDownloaded = false;
                    }

                    WebClient webClient = new WebClient();
                    bool DocUpdated = false;
                    // Created unsignalled per item. The completion handler sets it, and the wait
                    // after DownloadDataAsync keeps this loop from moving on until then.
                    ManualResetEvent downloadDone = new ManualResetEvent(false);
                    webClient.DownloadDataCompleted += delegate (object sender, DownloadDataCompletedEventArgs e)
                    {
                        byte[] fileInBytes = null;
                        try
                        {
                            fileInBytes = e.Result;
                            if (fileInBytes != null && fileInBytes.Length > 0)
                            {
                                File.WriteAllBytes(fileName, fileInBytes);
                            }
                            else
                            {
                                anyFailed = true;
                            }
                            Console.WriteLine("SyncDocument - Complete");
                        }
                        catch (Exception error)
                        {
                            anyFailed = true;
                            if (WebProperties.hockeyAppEventTracking)
                            {
                                HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", username, "", error, null);
                            }
                        }
                        finally
                        {
                            // Set in finally so the waiting loop resumes after success, an empty
                            // result or an exception alike.
                            downloadDone.Set();
                        }
                    };

                    webClient.DownloadProgressChanged += delegate (object sender, DownloadProgressChangedEventArgs e)
                    {
                        Console.WriteLine("SyncDocument - Progress complete:" + ((ProgressChangedEventArgs)e).ProgressPercentage);
                        try
                        {
                            Console.WriteLine("SyncDocument - isDownloaded: " + isDownloaded + "| SyncDocument - DocUpdated: " + DocUpdated);
                            Console.WriteLine("SyncDocument - DocUpdated: " + DocUpdated);
                            // Only the local DocUpdated flag changes here, so the log line below
                            // is written once per item.
                            if (((ProgressChangedEventArgs)e).ProgressPercentage == 100 && !DocUpdated && !isDownloaded)
                            {
                                DocUpdated = true;
                                Console.WriteLine(document.IconDocumentNumber + " - Document added to download document list");
                            }
                        }

                        catch (WebException exception)
                        {
                            Console.WriteLine("SyncDocument - Error writing file:" + exception.Message);
                            Console.WriteLine("SyncDocument", exception.StackTrace);
                            if (WebProperties.hockeyAppEventTracking)
                            {
                                HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", "", "", exception, null);
                            }
                        }
                        catch (IOException exception)
                        {
                            if (exception.HResult == 39 || exception.HResult == 112)
                            {
                                Console.WriteLine("SyncDocument - Error writing file:" + exception.Message);
                            }
                            Console.WriteLine("SyncDocument", exception.StackTrace);
                            if (WebProperties.hockeyAppEventTracking)
                            {
                                HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", "", "", exception, null);
                            }
                        }

                    };

                    try
                    {
                        long currentDateTimeInSeconds = Convert.ToInt64((System.DateTime.Now - new System.DateTime(1970, 1, 1)).TotalMilliseconds / 1000);
                        var key = "YOUR_DOCVIEWER_HMAC_KEY";
                        string requestStr = username + ":" + WebProperties.NameForDocviewer + ":" + currentDateTimeInSeconds + ":" + document.IconDocumentNumber;
                        ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                        HMACSHA1 hmac = new HMACSHA1(encoding.GetBytes(key));
                        byte[] requestB = encoding.GetBytes(requestStr);
                        byte[] hashB = hmac.ComputeHash(requestB);
                        string controlHash = "";
                        for (int i = 0; i < hashB.Length; i++)
                        {
                            controlHash += hashB[i].ToString("X2");
                        }
                        controlHash = controlHash.ToLower();

                        Console.WriteLine("SyncDocument - url:" + WebProperties.DocDownloadURL() + requestStr);
                        webClient.DownloadDataAsync(new System.Uri(WebProperties.DocDownloadURL() + requestStr + ":" + controlHash));
                        // Blocks this background thread until the completion handler signals. If
                        // DownloadDataAsync throws first, the catch runs and the wait is skipped.
                        downloadDone.WaitOne();
                    }
                    catch (WebException exception)
                    {
                        // Errors while starting a request are logged but leave anyFailed
                        // unchanged.
                        Console.WriteLine("SyncDocument - Error writing file:" + exception.Message);
                        Console.WriteLine("SyncDocument", exception.StackTrace);

                        if (WebProperties.hockeyAppEventTracking)
                        {
                            HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", "", "", exception, null);
                        }

                    }
                    catch (IOException exception)
                    {
                        if (exception.HResult == 39 || exception.HResult == 112)
                        {
                            Console.WriteLine("SyncDocument - Error writing file:" + exception.Message);
                        }
                        Console.WriteLine("SyncDocument", exception.StackTrace);
                        if (WebProperties.hockeyAppEventTracking)
                        {
                            HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", "", "", exception, null);
                        }
                    }
                }
                // One summary status for the whole list, sent after every item has been handled.
                if (anyFailed)
                {
                    progress("FAILURE", "Error downloading.", null);
                }
                else
                {
                    progress("SUCCESS", "Files downloaded", null);
                }
            }).Start();
        }

        /// <summary>
        /// Downloads url into directoryPath/fileName unless that file already exists. No repository
        /// record is consulted, so the file's existence alone means it is done. Both SUCCESS and
        /// ALREADY_DOWNLOADED report mimeType "application/pdf", and their "filename" holds the
        /// bare fileName argument, not the combined path.
        /// </summary>
        public static void LoadDocumentFromURL(String fileName, String url, string directoryPath, HipService.ShowProgress progress)
        {
            Console.WriteLine("SyncDocument", "Url:" + url + "filename:" + fileName);
            progress("START", "", null);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            string destFileName = Path.Combine(directoryPath, fileName);
            if (!File.Exists(destFileName))
            {
                Console.WriteLine("SyncDocument - File does not exist");
                // Connectivity is probed only when a download is needed, so an existing file is
                // returned even while offline.
                if (WebUtilities.IsConnectedToInternet())
                {
                    WebClient webClient = new WebClient();
                    Console.WriteLine("SyncDocument - WebClient created");
                    webClient.DownloadDataCompleted += delegate (object sender, DownloadDataCompletedEventArgs e)
                    {
                        // Error and Cancelled are checked before e.Result, because reading Result
                        // would throw in those cases.
                        if (e.Error != null || e.Cancelled)
                        {
                            progress("FAILURE", "Error downloading.", null);
                            return;
                        }
                        byte[] fileInBytes = e.Result;
                        if (fileInBytes != null && fileInBytes.Length != 0)
                        {
                            try
                            {
                                File.WriteAllBytes(destFileName, fileInBytes);
                            }
                            catch (IOException exception)
                            {
                                // For HResult 39 or 112 a "Device out of space." FAILURE comes
                                // before the generic one, and the handler returns without sending
                                // SUCCESS.
                                if (exception.HResult == 39 || exception.HResult == 112)
                                {
                                    progress("FAILURE", "Device out of space.", null);
                                }
                                Console.WriteLine("SyncDocument", "Error writing file:" + exception.Message);
                                Console.WriteLine("SyncDocument", exception.StackTrace);
                                progress("FAILURE", "Error downloading.", null);
                                return;
                            }
                            Hashtable result = new Hashtable();
                            result.Add("filename", fileName);
                            result.Add("mimeType", "application/pdf");
                            progress("SUCCESS", "File downloaded", result);
                        }
                        else
                        {
                            // An empty or null body is reported as "File not found." and no file
                            // is written.
                            progress("FAILURE", "File not found.", null);
                        }
                        Console.WriteLine("SyncDocument - Complete");
                    };
                    webClient.DownloadProgressChanged += delegate (object sender, DownloadProgressChangedEventArgs e)
                    {
                        Console.WriteLine("SyncDocument - Progress complete:" + ((ProgressChangedEventArgs)e).ProgressPercentage);
                        progress("PROGRESS", ((ProgressChangedEventArgs)e).ProgressPercentage.ToString(), null);
                    };
                    try
                    {
                        // A null or empty url is reported as FAILURE without starting a request,
                        // so the attached handlers never fire.
                        if (string.IsNullOrEmpty(url))
                        {
                            progress("FAILURE", "Unable to download.", null);
                        }
                        else
                        {
                            webClient.DownloadDataAsync(new System.Uri(url));
                        }
                    }
                    catch (WebException exception)
                    {
                        Console.WriteLine("SyncDocument - Error writing file:" + exception.Message);
                        Console.WriteLine("SyncDocument", exception.StackTrace);
                        if (WebProperties.hockeyAppEventTracking)
                        {
                            HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", "", "", exception, null);
                        }
                        progress("FAILURE", "Error downloading.", null);
                    }
                    catch (IOException exception)
                    {
                        if (exception.HResult == 39 || exception.HResult == 112)
                        {
                            progress("FAILURE", "Device out of space.", null);
                        }
                        Console.WriteLine("SyncDocument - Error writing file:" + exception.Message);
                        Console.WriteLine("SyncDocument", exception.StackTrace);
                        if (WebProperties.hockeyAppEventTracking)
                        {
                            HockeyAppManager.EventTracking(DateTime.Now, "SyncDocument", "", "", exception, null);
                        }
                        progress("FAILURE", "Error downloading.", null);
                    }
                }
                else
                {
                    Console.WriteLine("SyncDocument - no connection");
                    progress("FAILURE", "No internet connection. Cannot complete request.", null);
                }
            }
            else
            {
                Console.WriteLine("SyncDocument - File exists");
                Hashtable result = new Hashtable();
                result.Add("filename", fileName);
                result.Add("mimeType", "application/pdf");
                progress("ALREADY_DOWNLOADED", "", result);
            }
        }

        /// <summary>
        /// Downloads url into directoryPath/fileName with no existence or connectivity check and
        /// never calls progress. The completion handler reads e.Result and writes it directly, so a
        /// failed download makes that handler throw instead of reporting.
        /// </summary>
        public static void LoadDocumentFromURLTest(string fileName, String url, string directoryPath, HipService.ShowProgress progress)
        {

            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            string destFileName = Path.Combine(directoryPath, fileName);
            WebClient webClient = new WebClient();

            webClient.DownloadDataCompleted += delegate (object sender, DownloadDataCompletedEventArgs e)
            {
                byte[] fileInBytes = e.Result;

                File.WriteAllBytes(destFileName, fileInBytes);

                Console.WriteLine("LoadDocumentFromURLTest - Complete");
            };
            webClient.DownloadProgressChanged += delegate (object sender, DownloadProgressChangedEventArgs e)
            {

                Console.WriteLine("LoadDocumentFromURLTest - Progress complete:" + ((ProgressChangedEventArgs)e).ProgressPercentage);

            };

            webClient.DownloadDataAsync(new System.Uri(url));
        }


        
    }


    /// <summary>
    /// Holds an entity number, type and optional insurer number. The two-argument constructor
    /// leaves InsurerNumber at 0.
    /// </summary>
    public class Entity
    {
        public Entity(long entityNumber, string entityType)
        {
            EntityNumber = entityNumber;
            EntityType = entityType;
        }

        public Entity(long entityNumber, string entityType, long insurerNumber)
        {
            EntityNumber = entityNumber;
            EntityType = entityType;
            InsurerNumber = insurerNumber;
        }

        public long EntityNumber { get; set; }

        public string EntityType { get; set; }

        public long InsurerNumber { get; set; }

    }

    public class Locality
    {
        public Locality()
        {
        }

        public Locality(String area, String suburb)
        {
            Area = area;
            Suburb = suburb;
        }

        public String Area { get; set; }
        public String Suburb { get; set; }

        /// <summary>
        /// Example: Area "North" and Suburb "Park" give "North, Park". A null or empty Suburb gives
        /// Area alone.
        /// </summary>
        public override String ToString()
        {
            if (Suburb != null && Suburb.Length > 0)
            {
                return Area + ", " + Suburb;
            }
            return Area;
        }

    }

}
