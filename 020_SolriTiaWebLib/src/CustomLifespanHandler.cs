/*
 * Stops CEF from opening popup windows of its own and hands each popup's target URL to the
 * popupRequestAction subscriber instead, leaving closing to CEF's default behaviour.
 */
using System;
using CefSharp;

namespace SolriTia.WebLib
{
    public class CustomLifespanHandler : ILifeSpanHandler
    {
        public event Action<string> popupRequestAction;

        bool ILifeSpanHandler.OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            popupRequestAction?.Invoke(targetUrl);
            newBrowser = null;
            // Returning true cancels CEF's own popup. newBrowser must be assigned because it is an
            // out parameter.
            return true;
        }

        bool ILifeSpanHandler.DoClose(IWebBrowser browserControl, IBrowser browser)
        {
            // Returning false lets the browser close normally.
            return false;
        }

        void ILifeSpanHandler.OnBeforeClose(IWebBrowser browserControl, IBrowser browser) { }

        void ILifeSpanHandler.OnAfterCreated(IWebBrowser browserControl, IBrowser browser) { }
    }
}
