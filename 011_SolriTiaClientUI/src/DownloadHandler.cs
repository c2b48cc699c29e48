using System.IO;
using CefSharp;
using ElreRia;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// Downloads started from the library page go into the SolriTia temp folder; when one is complete
    /// the window is told (AnnounceDownloadCompleted with the file's path), which opens it or offers it
    /// as an alternative.
    /// </summary>
    public class DownloadHandler : IDownloadHandler
    {
        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            if (callback.IsDisposed)
                return;
            using (callback)
                callback.Continue(Path.Combine(Helpers.GetSolriTiaTempFolder(), downloadItem.SuggestedFileName), false);
        }

        public virtual void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            if (downloadItem.IsComplete)
                MainWindow.EnqueueAction(new ActionInformation(null, ActionInformation.Actions.AnnounceDownloadCompleted, downloadItem.FullPath));
        }
    }

    /// <summary>
    /// Downloads started from a configurator page: the user chooses where the file goes.
    /// </summary>
    public class DownloadHandler_Configurator : IDownloadHandler
    {
        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            if (callback.IsDisposed)
                return;
            using (callback)
                callback.Continue(downloadItem.SuggestedFileName, true);
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
        }
    }
}
