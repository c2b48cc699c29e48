using System;
using System.Configuration;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using ElreRia;
using VeldeVo;
using Xunit;

namespace SolriTia.WebLib.Tests
{
    /// <summary>
    /// 020's insert job: the web catalogue window downloads an item's attachment into the temp folder
    /// and asks the CAD host to insert it under the item's name from the web service. There is no
    /// Chromium: the test plays the browser engine's part, calling the window's own handlers as the
    /// engine does. The window needs a display: Xvfb, unless one is set. Mono keeps the registry under
    /// MONO_REGISTRY_PATH and AppData under XDG_CONFIG_HOME: both point into this test's folder, so
    /// nobody is signed in and the sign-in is refused: the program then ends without a window, and
    /// what lies behind the sign-in is played through the window's own handlers.
    /// </summary>
    public class InsertTests : IDisposable
    {
        static readonly string Dir = Path.GetDirectoryName(new Uri(typeof(InsertTests).Assembly.CodeBase).LocalPath);
        readonly string _root = Path.Combine(Path.GetTempPath(), "WebLibTests_" + Guid.NewGuid().ToString("N"));
        Process _server, _xvfb;
        WebLibForm _form;

        public InsertTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_root, "registry"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_root, "appdata"));
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                _xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 1600x1000x24") { UseShellExecute = false, RedirectStandardOutput = true });
                Environment.SetEnvironmentVariable("DISPLAY", ":" + _xvfb.StandardOutput.ReadLine());
            }
        }

        public void Dispose()
        {
            if (_server != null) { _server.Kill(); _server.WaitForExit(); }
            // Closing the window would end the process (OnFormClosing): it is disposed instead, before its display goes.
            if (_form != null) _form.Invoke(new MethodInvoker(_form.Dispose));
            if (_xvfb != null) { _xvfb.Kill(); _xvfb.WaitForExit(); Environment.SetEnvironmentVariable("DISPLAY", null); }
            Directory.Delete(_root, true);
        }

        // Chromium's part in a download: it fetches the file to where the handler tells it.
        class Download : IBeforeDownloadCallback
        {
            readonly string _url;
            public Download(string url) { _url = url; }
            public string Path { get; private set; }
            public bool ShowDialog { get; private set; }
            public bool IsDisposed { get; private set; }
            public void Continue(string downloadPath, bool showDialog)
            {
                Path = downloadPath;
                ShowDialog = showDialog;
                new WebClient().DownloadFile(_url, downloadPath);
            }
            public void Dispose() { IsDisposed = true; }
        }

        class Request : IRequest
        {
            public Request(string url) { Url = url; }
            public string Url { get; }
        }

        [Fact]
        public void WithTheSignInRefusedTheProgramEndsAndShowsNoWindow()
        {
            using (Process program = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, "SolriTia.WebLib.exe") + "\" 4") { UseShellExecute = false }))
            {
                bool ended = program.WaitForExit(30000);
                if (!ended) program.Kill();
                Assert.True(ended);
                Assert.Equal(0, program.ExitCode);
            }
        }

        [Fact]
        public async Task DownloadedAttachmentIsInsertedUnderTheItemNameFromTheWebService()
        {
            // The web service's replacement with one supplier's library database and the item's attachment.
            string folder = Path.Combine(_root, "web");
            Directory.CreateDirectory(Path.Combine(folder, "Suppliers", "S1"));
            File.WriteAllText(Path.Combine(folder, "Suppliers", "S1", "SupplierData.xml"),
                "<SupplierDataset><Items><GUID>I0</GUID><Name>Door 800</Name></Items><Items><GUID>I1</GUID><Name>Door 900</Name></Items></SupplierDataset>");
            File.WriteAllText(Path.Combine(folder, "door.rfa"), "family");
            int port = FreePort();
            _server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, "SolriTia.WebService.exe") + "\" " + port + " \"" + folder + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            _server.StandardOutput.ReadLine(); // "Listening on …"
            string web = "http://127.0.0.1:" + port;
            // The window's setting for the web service's address, as a program's .config sets it.
            var settings = (ApplicationSettingsBase)typeof(WebLibForm).Assembly.GetType("SolriTia.WebLib.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["WebAddress"] = web;

            // The catalogue page's property inputs, as window.readAllPropertyInputs() gives them.
            dynamic width = new ExpandoObject();
            width.propertyName = "Width"; width.value = "900"; width.indexOrder = 2; width.autoCADPropertyName = ""; width.revitPropertyName = "Bredde";
            IDictionary<string, object> inputs = new ExpandoObject();
            inputs["Width"] = width;
            ChromiumWebBrowser.PageScript = (address, script) => script == "window.readAllPropertyInputs();" ? inputs : null;

            InsertRequestEventArgs inserted = null;
            var shown = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            var ui = new Thread(() =>
            {
                _form = new WebLibForm(true) { CadSoftware = ConstsAndEnums.CADSoftware.Revit };
                _form.OnInsertRequested += (sender, e) => { inserted = e; done.Set(); };
                _form.Shown += (sender, e) => shown.Set();
                Application.Run(_form);
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.Wait(30000));

            // The browser with the window's handlers; the user has gone to the item's page (the
            // stand-in does not navigate, so the window gets a browser opened there).
            var browser = (ChromiumWebBrowser)((ToolStripContainer)_form.Controls[0]).ContentPanel.Controls[0];
            _form.Invoke(new MethodInvoker(() => typeof(WebLibForm).GetField("_webBrowser", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(_form, new ChromiumWebBrowser(web + "/library/suppliers/Supplier_S1/items/Door_I1", null))));
            var download = new Download(web + "/door.rfa");
            await Task.Run(() =>
            {
                browser.RequestHandler.OnBeforeBrowse(browser, null, null, new Request(web + "/library/suppliers/Supplier_S1"), true, false);
                browser.DownloadHandler.OnBeforeDownload(browser, null, new DownloadItem { SuggestedFileName = "door.rfa" }, download);
                browser.DownloadHandler.OnDownloadUpdated(browser, null, new DownloadItem { IsComplete = true, FullPath = download.Path }, null);
            });

            Assert.True(done.Wait(30000));
            Assert.False(download.ShowDialog);
            Assert.True(download.IsDisposed);
            Assert.Equal(Path.Combine(Path.GetTempPath(), "SolriTia", "door.rfa"), inserted.FullFilename);
            Assert.Equal("family", File.ReadAllText(inserted.FullFilename));
            Assert.Equal("Supplier_S1", inserted.SupplierGUID);
            Assert.Equal("I1", inserted.ItemGUID);
            Assert.Equal("Door 900", inserted.TypeName);
            Assert.True(inserted.ReOpenUIAfterInsert);
            PropertyValueInfo info = inserted.PropertyValueInfos["Width"];
            Assert.Equal("900", info.FinalValue);
            Assert.Equal(2, info.PropertyIndex);
            Assert.Equal("Width", info.AutoCADPropertyName);
            Assert.Equal("Bredde", info.RevitPropertyName);
            File.Delete(inserted.FullFilename);

            // With the web service gone, the next attachment is still inserted, without a type name.
            _server.Kill(); _server.WaitForExit(); _server = null;
            done.Reset();
            string attachment = Path.Combine(folder, "door.rfa");
            download = new Download(new Uri(attachment).AbsoluteUri);
            await Task.Run(() =>
            {
                browser.DownloadHandler.OnBeforeDownload(browser, null, new DownloadItem { SuggestedFileName = "door.rfa" }, download);
                browser.DownloadHandler.OnDownloadUpdated(browser, null, new DownloadItem { IsComplete = true, FullPath = download.Path }, null);
            });
            Assert.True(done.Wait(30000));
            Assert.Equal("", inserted.TypeName);
            File.Delete(inserted.FullFilename);
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
