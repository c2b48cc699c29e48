using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Linq;

namespace VeldeVo
{
    /// <summary>
    /// Downloads a file from a remote webserver to the local computer
    /// </summary>
    public class FileDownloader
    {
        private string _version = "";

        public FileDownloader(string version)
        {
            _version = version;
        }

        public delegate void OnFileDownloadStatusEventHandler(object sender, FileDownloadStatusEventArgs e);

        /// <summary>
        /// The public event below adds handlers to and removes them from this private field, so
        /// that the class can raise it.
        /// </summary>
        private event OnFileDownloadStatusEventHandler _onFileDownloadStatusChanged;
        public class FileDownloadStatusEventArgs : EventArgs
        {
            /// <summary>
            /// Contains the name of the file being downloaded
            /// </summary>
            public string Filename { get; set; }

            /// <summary>
            /// Contains the current bytes downloaded for a file
            /// </summary>
            public int BytesLoaded { get; set; }

            /// <summary>
            /// Contains the file size of the file being currently downloaded
            /// </summary>
            public int FileSize { get; set; }
        }
        public event OnFileDownloadStatusEventHandler OnFileDownloadStatusChanged
        {
            add { _onFileDownloadStatusChanged += value; }
            remove { _onFileDownloadStatusChanged -= value; }
        }
        /// <summary>
        /// Downloads a file from the internet and saves it to disk
        /// </summary>
        /// <param name="downloadFromUrl">URL of the file to be downloaded</param>
        /// <param name="filePathOnDisk">Location of where to save the file to on disk</param>
        /// <returns>Whether the file was sucessfully downloaded or not</returns>
        public bool DownloadFile(string downloadFromUrl, string filePathOnDisk, bool storeVersionOnServer, string useremail, object progressBar = null, string tempPath = "")
        {
            Stream inputStream = null;
            Stream streamToSaveTo = null;
            WebResponse response = null;
            int totalBytesLoaded = 0;
            bool bSuccessDownload = false;

            try
            {
                // Only the part before the first ';' is used as the target path.
                filePathOnDisk = filePathOnDisk.Split(';').First();

                if (_version != "")
                {
                    // The parameters are added with '&', so the URL passed in must already contain
                    // a query string.
                    downloadFromUrl = downloadFromUrl + "&version=" + _version;
                }
                if (storeVersionOnServer)
                {
                    downloadFromUrl += "&storeversion=true";
                }
                if (useremail != "") downloadFromUrl = downloadFromUrl + "&email=" + Uri.EscapeDataString(useremail ?? "");

                /* Create Web Request */
                HttpWebRequest oRequest = (HttpWebRequest)WebRequest.Create(downloadFromUrl);
                // The timeout is in milliseconds, so this is 50 seconds.
                oRequest.Timeout = 50000; // timeout fifty seconds
                response = oRequest.GetResponse();

                if (response != null)
                {
                    /* Open stream to read from Url */
                    inputStream = response.GetResponseStream();
                    // The response must have a Content-Disposition header with a quoted file name.
                    // Otherwise this throws and the download returns false.
                    string sFileName = response.Headers["Content-Disposition"].Split('"')[1];
                    string sPath = Path.GetDirectoryName(filePathOnDisk);
                    if (!Directory.Exists(sPath))
                    {
                        Directory.CreateDirectory(sPath);
                    }
                    String sTargetFile = filePathOnDisk;
                    streamToSaveTo = File.Create(sTargetFile, 4096);
                    
                    /* Buffer to read into */
                    byte[] buffer = new byte[4096];

                    int bytesRead = 0;
                    int counter = 0;

                    FormHackWrapperInterface iprogress = progressBar as FormHackWrapperInterface;

                    if (iprogress != null) iprogress.show();

                    do
                    {
                        bytesRead = inputStream.Read(buffer, 0, buffer.Length);
                        streamToSaveTo.Write(buffer, 0, bytesRead);
                        totalBytesLoaded += bytesRead;
                        if (iprogress != null)
                        {
                            // Progress is reported on every tenth chunk, starting with the first
                            // (counter 0, 10, 20…).
                            if (counter++ % 10 == 0) iprogress.tick(totalBytesLoaded, response.ContentLength, true, true);
                            if (iprogress.cancelled)
                            {
                                // On cancel, the partial file is closed and deleted before the
                                // exception ends the download. The stream is set to null so that
                                // the finally block does not close it again.
                                streamToSaveTo.Close();
                                streamToSaveTo = null;
                                File.Delete(sTargetFile);
                                throw new Exception("Download Cancelled");
                            }
                        }
                    } while (bytesRead > 0);

                    bSuccessDownload = true;
                }
                else
                {
                    bSuccessDownload = false;
                }
            }
            catch (Exception ex)
            {
                CommonHelpers.WriteLogLine(ex.Message, true);
                bSuccessDownload = false;
            }
            finally
            {
                // Everything opened is closed here, on success and on failure alike.
                if (response != null) response.Close();
                if (inputStream != null) inputStream.Close();
                if (streamToSaveTo != null) streamToSaveTo.Close();
            }
            return bSuccessDownload;
        }

        /// <summary>
        /// Like DownloadFile but without URL parameters or progress UI. It reports progress through
        /// OnFileDownloadStatusChanged instead and returns false on failure.
        /// </summary>
        public bool DownloadFileDirectly(string downloadFromUrl, string filePathOnDisk)
        {
            Stream inputStream = null;
            Stream streamToSaveTo = null;
            WebResponse response = null;
            int totalBytesLoaded = 0;
            bool bSuccessDownload = false;

            try
            {
                string sPath = Path.GetDirectoryName(filePathOnDisk);
                if (!Directory.Exists(sPath))
                {
                    Directory.CreateDirectory(sPath);
                }
                //create the actual web request and set the URL of the request
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(downloadFromUrl);
                request.Timeout = 50000;//timeout fifty seconds
                //get the web response and save it in a WebReponse object
                response = request.GetResponse();
                if (response != null)
                {
                    long lReceivedBytes = 0;

                    //create a stream to read from the response
                    inputStream = response.GetResponseStream();
                    streamToSaveTo = File.Create(filePathOnDisk);

                    //create a 1K buffer to chuck the data into
                    byte[] buffer = new byte[1024];

                    //this will be the byte size of the read
                    int bytesRead;
                    do
                    {
                        //read from the input stream in 1K chunks
                        //and save the output to the destination stream
                        bytesRead = inputStream.Read(buffer, 0, buffer.Length);
                        streamToSaveTo.Write(buffer, 0, bytesRead);
                        // The running total is a long, so it can exceed the int range while it
                        // accumulates.
                        lReceivedBytes += bytesRead;
                        if (_onFileDownloadStatusChanged != null)
                            _onFileDownloadStatusChanged(this, new FileDownloadStatusEventArgs()
                            {
                                Filename = Path.GetFileName(filePathOnDisk),
                                BytesLoaded = (int)(lReceivedBytes / 1024),
                                FileSize = 0
                            });

                    } while (bytesRead > 0);

                    bSuccessDownload = true;
                }
                else
                {
                    bSuccessDownload = false;
                }
            }
            catch (Exception ex)
            {
                CommonHelpers.WriteLogLine(ex.Message, true);
                bSuccessDownload = false;
            }
            finally
            {
                if (response != null) response.Close();
                if (inputStream != null) inputStream.Close();
                if (streamToSaveTo != null) streamToSaveTo.Close();
            }
            return bSuccessDownload;
        }

        /// <summary>
        /// Unlike the methods above, this one does not catch network errors, so they reach the
        /// caller.
        /// </summary>
        public static string DownloadFileContentAsString(string url)
        {
            string result = "";

            using (WebClient client = new WebClient())
            {
                result = client.DownloadString(url);
            }
            return result;
        }

    }
}
