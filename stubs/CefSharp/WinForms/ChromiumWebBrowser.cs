// Plain stand-in for CefSharp.WinForms.ChromiumWebBrowser, written from this project's calls (020 WebLibForm,
// 011 MainWindow.*). There is no Chromium here: the control is a panel that shows the address it was opened
// with. It keeps the settings and handlers set on it and never calls them, since no page loads.
//
// A script has no page to run in. Whoever hosts this stand-in (a test) may play the page's part by setting
// PageScript: it receives the browser's address and the script, and what it returns (or throws) is the
// script's result. With none set, EvaluateScriptAsync answers that the script did not run.
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Panel, IWebBrowser
    {
        public static Func<string, string, object> PageScript { get; set; }

        readonly string _address;
        readonly Label _addressLabel;

        public ChromiumWebBrowser(string address)
            : this(address, null)
        {
        }

        public ChromiumWebBrowser(string address, object requestContext)
        {
            _address = address ?? "";
            // The callers add the browser to a container without docking it: it fills the container.
            Dock = DockStyle.Fill;
            BackColor = Color.White;
            _addressLabel = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = _address };
            Controls.Add(_addressLabel);
        }

        public IBrowserSettings BrowserSettings { get; set; } = new BrowserSettings();
        public IContextMenuHandler MenuHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        // Raised by a browser when a frame has loaded; no page loads here.
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public IBrowser GetBrowser()
        {
            return new Browser(_address);
        }

        public IBrowserHost GetBrowserHost()
        {
            return new BrowserHost();
        }

        public void ExecuteScriptAsync(string script)
        {
            Evaluate(script);
        }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script)
        {
            return Task.FromResult(Evaluate(script));
        }

        JavascriptResponse Evaluate(string script)
        {
            Func<string, string, object> page = PageScript;
            if (page == null)
                return new JavascriptResponse { Success = false, Message = "No page: this browser stand-in runs no script." };
            try
            {
                return new JavascriptResponse { Success = true, Result = page(_address, script) };
            }
            catch (Exception ex)
            {
                return new JavascriptResponse { Success = false, Message = ex.Message };
            }
        }

        // The stand-in never navigates away from its address, so there is no page to go back to.
        public void Back()
        {
        }

        // Nothing is loading that could be stopped.
        public void Stop()
        {
        }

        // There are no developer tools without Chromium.
        public void ShowDevTools()
        {
        }

        class Browser : IBrowser
        {
            public Browser(string url) { MainFrame = new Frame(url); }
            public IFrame MainFrame { get; }
        }

        class Frame : IFrame
        {
            public Frame(string url) { Url = url; }
            public string Url { get; }
        }

        // A browser is told when its window moves so it can place its popups; there are none here.
        class BrowserHost : IBrowserHost
        {
            public void NotifyMoveOrResizeStarted() { }
        }
    }
}
