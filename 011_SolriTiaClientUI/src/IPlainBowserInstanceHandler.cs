using CefSharp.WinForms;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// Implemented by a supplier's plug-in DLL (named in the Pages table's PlainInstanceHandler) that
    /// drives one configurator browser: OnInitialize gets that browser and the main browser when the
    /// page is first opened, OnActivated/OnDeactivated when the page is shown or hidden.
    /// </summary>
    public interface IPlainBowserInstanceHandler
    {
        string OnInitialize(ChromiumWebBrowser browser, ChromiumWebBrowser mainBrowser);
        void OnActivated();
        void OnDeactivated();
    }
}
