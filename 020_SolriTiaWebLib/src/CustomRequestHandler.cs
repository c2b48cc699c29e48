/*
 * Watches the browser's navigations and turns three kinds of URL into events: a PDF view, an
 * attachment download link, and a supplier page whose last path segment names the supplier. Every
 * navigation is still allowed to go ahead. The remaining callbacks either do nothing or dispose
 * their callback and return a fixed answer, leaving the decision to CEF.
 */
using CefSharp;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace SolriTia.WebLib
{
    public class CustomRequestHandler : IRequestHandler
    {
        /// <summary>
        /// Receives the whole last URL segment, such as "Supplier_x", not only the part after the
        /// prefix.
        /// </summary>
        public event Action<string> supplierChangedAction;
        public event Action<string> downloadRequestAction;
        public event Action<string> pdfOpenedAction;

        /// <summary>
        /// Returning false from either overload cancels the authentication request, so no
        /// credentials are supplied.
        /// </summary>
        public bool GetAuthCredentials(IWebBrowser browserControl, IBrowser browser, IFrame frame, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            return false;
        }

        public bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            return false;
        }

        /// <summary>
        /// The checks run in order, so a URL containing "pdf?" raises only pdfOpenedAction, even if
        /// it also contains a supplier path.
        /// </summary>
        public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            // A null request is let through without raising any event.
            if (request == null)
                return false;

            if (request.Url.Contains("pdf?"))
                pdfOpenedAction?.Invoke(request.Url);
            else if (request.Url.Contains("www.solritia.com/library/getattachmentnoauth/"))
                downloadRequestAction?.Invoke(request.Url);
            else if (request.Url.Contains("library/suppliers"))
            {
                // Trimming first keeps a trailing slash from producing an empty last segment:
                // ".../library/suppliers/Supplier_x/" gives "Supplier_x".
                string supplierPart = request.Url.TrimEnd('/').Split('/').Last();
                // Other pages under library/suppliers whose last segment lacks this prefix raise
                // no event.
                if (supplierPart.StartsWith("Supplier_"))
                    supplierChangedAction?.Invoke(supplierPart);
            }
            // false lets the navigation continue in every case.
            return false;
        }

        public CefReturnValue OnBeforeResourceLoad(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            // Disposing the callback and returning Continue lets every resource load proceed at
            // once.
            callback.Dispose();
            return CefReturnValue.Continue;
        }

        public bool OnCertificateError(IWebBrowser browserControl, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
        {
            callback.Dispose();
            // Returning false cancels the request that hit the certificate error instead of
            // continuing it.
            return false;
        }

        public bool OnOpenUrlFromTab(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
        {
            return false;
        }

        public void OnPluginCrashed(IWebBrowser browserControl, IBrowser browser, string pluginPath)
        {
        }

        public bool OnProtocolExecution(IWebBrowser browserControl, IBrowser browser, string url)
        {
            return false;
        }

        public bool OnQuotaRequest(IWebBrowser browserControl, IBrowser browser, string originUrl, long newSize, IRequestCallback callback)
        {
            callback.Dispose();
            return false;
        }

        public void OnRenderProcessTerminated(IWebBrowser browserControl, IBrowser browser, CefTerminationStatus status)
        {
        }

        public void OnRenderViewReady(IWebBrowser browserControl, IBrowser browser)
        {
        }

        public void OnResourceLoadComplete(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength)
        {
        }

        public void OnResourceRedirect(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, ref string newUrl)
        {
        }

        public bool OnResourceResponse(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            return false;
        }

        public IResponseFilter GetResourceResponseFilter(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            // null means responses pass through unfiltered.
            return null;
        }

        public void OnResourceRedirect(IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response, ref string newUrl)
        {
        }

        public bool OnSelectClientCertificate(IWebBrowser browserControl, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback)
        {
            callback.Dispose();
            return false;
        }

        public void OnDocumentAvailableInMainFrame(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        public IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            // null leaves resource requests to CEF's default handling.
            return null;
        }
    }
}
