/*
 * Saves browser downloads into one folder and reports their progress through events. CEF calls
 * OnBeforeDownload first, where the downloadStartingAction subscriber sees the target path and
 * decides whether the save dialog appears. OnDownloadUpdated later reports completion or
 * cancellation with the final path.
 */
using System;
using System.IO;
using CefSharp;

namespace SolriTia.WebLib
{
    public class CustomDownloadHandler : IDownloadHandler
    {
        public event Action<string> downloadSuccessfullAction;
        public event Action<string> downloadCancelledAction;
        /// <summary>
        /// The returned bool is passed as the second argument of Continue, which CefSharp treats as
        /// whether to show the save dialog. With no subscriber it stays false.
        /// </summary>
        public event Func<string, bool> downloadStartingAction;

        public string DownloadPath { get; set; }

        public CustomDownloadHandler(string downloadPath)
        {
            this.DownloadPath = downloadPath;
        }

        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, CefSharp.DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            if (!callback.IsDisposed)
            {
                using (callback)
                {
                    // GetFileName drops any folder part of the suggested name, so "a/b/part.dwg"
                    // becomes "part.dwg" and the file lands directly in DownloadPath. A null name
                    // becomes empty.
                    var fileName = Path.GetFileName(downloadItem.SuggestedFileName ?? string.Empty);
                    // Returning here disposes the callback without calling Continue, so the
                    // download does not go ahead.
                    if (fileName == "." || fileName == "..")
                        return;

                    var downloadPath = Path.Combine(this.DownloadPath, fileName);
                    bool cancelFileDownload = false;
                    if (downloadStartingAction != null)
                        cancelFileDownload = downloadStartingAction.Invoke(downloadPath);

                    callback.Continue(downloadPath, cancelFileDownload);
                }
            }
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefSharp.DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            // This runs on every progress update. Only the complete and cancelled states raise
            // events; in-progress updates are ignored.
            if (downloadItem.IsComplete)
                downloadSuccessfullAction?.Invoke(downloadItem.FullPath);
            else if (downloadItem.IsCancelled)
                downloadCancelledAction?.Invoke(downloadItem.FullPath);
        }
    }
}
