/*
 * Hosts the online library in an embedded Chromium browser and turns downloaded files into insert
 * requests for a CAD host. The constructor initialises CEF once, signs the user in, creates the
 * main browser and wires the four handlers to private callbacks. Each download runs through
 * DownloadStartingAction, which decides from the CAD software and the extension whether the file
 * is insertable, and then DownloadSuccessfullAction, which restores the main browser and calls
 * InsertAttachment. InsertAttachment fetches the item name from the web API, reads property values
 * from the page by script and raises OnInsertRequested. _pdfOpened, _fileCanBeInserted and
 * _supplierGUID are set by one callback and read by a later one.
 */
using CefSharp.WinForms;
using ElreRia;
using SolriTia.Logger;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using VeldeVo;
using System.Dynamic;
using Newtonsoft.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using SolriTia.UserManager;
using CefSharp;
using Newtonsoft.Json.Serialization;

namespace SolriTia.WebLib
{
    /// <summary>
    /// Renames keys while property values from the page are re-serialized, so the JSON handed to
    /// PropertyValueInfo carries FinalValue and PropertyIndex instead of value and indexorder.
    /// </summary>
    public class CustomPropertyValueInfoResolver : DefaultContractResolver
    {
        /// <summary>
        /// A single shared instance lets Json.NET reuse the contracts it caches per resolver.
        /// </summary>
        public static readonly CustomPropertyValueInfoResolver Instance = new CustomPropertyValueInfoResolver();

        /// <summary>
        /// ExpandoObject is serialized as a dictionary, and Json.NET's default dictionary-key
        /// resolution calls this method, so the page's keys are renamed here.
        /// </summary>
        protected override string ResolvePropertyName(string propertyName)
        {
            // Matching is case-insensitive: "Value", "value" and "VALUE" all become "FinalValue".
            // Any other name keeps the default resolution.
            switch( propertyName.ToLower() )
            {
                case "value":
                    return "FinalValue";
                case "indexorder":
                    return "PropertyIndex";
                default:
                    return base.ResolvePropertyName(propertyName);
            }
        }
    }
    public class WebLibForm : Form
    {
        /// <summary>
        /// Browser for the library site. RestoreMainBrowser puts it back into the panel whenever a
        /// popup is dismissed.
        /// </summary>
        private ChromiumWebBrowser _webBrowser;
        /// <summary>
        /// Holds the latest popup browser. Each popup request replaces it with a new instance.
        /// </summary>
        private ChromiumWebBrowser _webBrowser_popup;
        public delegate void OnInsertRequestedEventHandler(object sender, InsertRequestEventArgs e);
        /// <summary>
        /// A private backing event lets the form test for subscribers and raise it directly in
        /// InsertAttachment.
        /// </summary>
        private event OnInsertRequestedEventHandler _onInsertRequested;
        /// <summary>
        /// InsertAttachment fills this in stages: identifiers first, then the type name from the
        /// API, then property values from the page script.
        /// </summary>
        private InsertRequestEventArgs _insertReqArgs;
        public event OnInsertRequestedEventHandler OnInsertRequested
        {
            add { _onInsertRequested += value; }
            remove { _onInsertRequested -= value; }
        }

        public delegate void OnCADExtensionRequestedEventHandler(object sender, CADRequestEventArgs e);
        private event OnCADExtensionRequestedEventHandler _onCADExtensionRequested;
        public event OnCADExtensionRequestedEventHandler OnCADEXtensionRequested
        {
            add { _onCADExtensionRequested += value; }
            remove { _onCADExtensionRequested -= value; }
        }
        /// <summary>
        /// Set in the constructor when the sign-in window is not completed. Program checks it
        /// before running the form.
        /// </summary>
        public bool Cancelled { get; set; }

        /// <summary>
        /// CodeBase is a file URI. LocalPath turns it into a file system path, and GetDirectoryName
        /// drops the assembly's file name. CEF's subprocess, locales and resources are looked up in
        /// this folder.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                return Path.GetDirectoryName(new Uri(codeBase).LocalPath);
            }
        }

        private bool _standaloneUI;
        /// <summary>
        /// True while a PDF is shown. It changes how closing the form and finished downloads
        /// behave.
        /// </summary>
        private bool _pdfOpened;
        /// <summary>
        /// DownloadStartingAction sets this for the current download, and DownloadSuccessfullAction
        /// reads it when that download completes.
        /// </summary>
        private bool _fileCanBeInserted;
        /// <summary>
        /// The last supplier segment reported by the request handler. InsertAttachment uses it to
        /// build the API URL.
        /// </summary>
        private string _supplierGUID = "";
        private string _tempDownloadPath = "";
        /// <summary>
        /// Defaults to true. Only an explicit false in the user settings file changes it.
        /// </summary>
        private bool _reopenUIAfterInsert = true;

        /// <summary>
        /// Program may override this from its argument. With Everything, no download is treated as
        /// insertable.
        /// </summary>
        public ConstsAndEnums.CADSoftware CadSoftware { get; set; } = ConstsAndEnums.CADSoftware.Everything;

        public WebLibForm(bool standalone = false)
        {
            InitializeComponent();

            #region CEF settings

            // Cache, session cookies and preferences are kept in the SolriTia temp folder across
            // runs. A RemoteDebuggingPort of 0 leaves remote debugging off.
            CefSettings settings = new CefSettings()
            {
                PackLoadingDisabled = false,
                LogSeverity = LogSeverity.Disable,
                BrowserSubprocessPath = FileHelpers.PathCombine(AssemblyDirectory, @"CefSharp.BrowserSubprocess.exe"),
                LocalesDirPath = FileHelpers.PathCombine(AssemblyDirectory, @"locales"),
                ResourcesDirPath = AssemblyDirectory,
                CachePath = ElreRia.Helpers.GetSolriTiaTempFolder(),
                PersistSessionCookies = true,
                PersistUserPreferences = true,
                RemoteDebuggingPort = 0
            };
            Cef.EnableHighDPISupport();
            CefSharp.CefSharpSettings.WcfTimeout = TimeSpan.Zero;

            // CEF can be initialised only once per process, so a later form reuses the running
            // instance and these settings are not applied again.
            if (!Cef.IsInitialized)
            {
                if (!Cef.Initialize(settings))
                {
                    MessageBox.Show(@"Failed to initialize the document browser component");
                    // Returning here skips sign-in, browser creation and settings loading.
                    return;
                }
            }

            #endregion

            // The sign-in window appears only when no stored credentials exist and the
            // registration check fails. Cancelled then records whether that window was completed.
            ClientLogInController logInController = new ClientLogInController();
            if (!logInController.AreCredentialsInSecureStore())
            {
                if (!logInController.CheckUserRegistration())
                {
                    //no login => close UI
                    Cancelled = !logInController.ShowAuth0SignInWindow();
                }
            }
            // LogIn runs after those checks whatever their outcome.
            logInController.LogIn();

            _standaloneUI = standalone;
            //make sure download folder exist
            _tempDownloadPath = Path.Combine(Path.GetTempPath(), @"SolriTia");
            if (!Directory.Exists(_tempDownloadPath))
                Directory.CreateDirectory(_tempDownloadPath);

            #region browser init

            // The start address comes from the WebAddress setting. File URL access is disabled,
            // while script, web security and WebGL are enabled.
            _webBrowser = new ChromiumWebBrowser(Properties.Settings.Default.WebAddress + @"/library?cadplatform=1", null)
            {
                BrowserSettings =
                {
                    FileAccessFromFileUrls = CefState.Disabled,
                    UniversalAccessFromFileUrls = CefState.Disabled,
                    Javascript = CefState.Enabled,
                    WebSecurity = CefState.Enabled,
                    RemoteFonts = CefState.Enabled,
                    WebGl = CefState.Enabled,
                    JavascriptCloseWindows = CefState.Enabled,
                    MinimumFontSize = 14,
                    ApplicationCache = CefState.Enabled,
                }
            };

            // The main browser gets all four handlers. Popup browsers created later get only the
            // download and menu handlers.
            _webBrowser.MenuHandler = new CustomMenuHandler();
            var requestHandler = new CustomRequestHandler();
            requestHandler.supplierChangedAction += SupplierChangedAction;
            requestHandler.pdfOpenedAction += PdfOpenedAction;
            _webBrowser.RequestHandler = requestHandler;
            var lifespanHandler = new CustomLifespanHandler();
            lifespanHandler.popupRequestAction += PopupRequestAction;
            _webBrowser.LifeSpanHandler = lifespanHandler;
            var downloadHandler = new CustomDownloadHandler(_tempDownloadPath);
            downloadHandler.downloadSuccessfullAction += DownloadSuccessfullAction;
            downloadHandler.downloadStartingAction += DownloadStartingAction;
            downloadHandler.downloadCancelledAction += DownloadCancelledAction;
            _webBrowser.DownloadHandler = downloadHandler;

            webContainer.ContentPanel.Controls.Add(_webBrowser);

            // The empty popup placeholder makes the panel hold two controls from the start.
            // PopupRequestAction relies on this count when it swaps popups.
            _webBrowser_popup = new ChromiumWebBrowser("", null);
            webContainer.ContentPanel.Controls.Add(_webBrowser_popup);

            #endregion

            #region UI open after insert flag

            var localAppDataSettingsPath = ElreRia.Helpers.GetUserSettingsDatasetPath();
            if (File.Exists(localAppDataSettingsPath))
            {
                UserSettings solriTiaSettings = new UserSettings();
                solriTiaSettings.SafeReadXml(localAppDataSettingsPath);
                if (solriTiaSettings.Singles.Count() > 0)
                {
                    // Only the first row is read. A null ReOpenUIAfterInsert counts as true, so
                    // only a stored false turns reopening off.
                    if (solriTiaSettings.Singles[0].IsReOpenUIAfterInsertNull() || solriTiaSettings.Singles[0].ReOpenUIAfterInsert)
                        _reopenUIAfterInsert = true;
                    else
                        _reopenUIAfterInsert = false;
                }
            }
            #endregion
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            //cancel form closing when user wants to just close pdf popup window
            if (_pdfOpened)
            {
                // Closing while a PDF is shown only clears the flag and navigates the main browser
                // back. The next close goes through normally.
                _pdfOpened = false;
                e.Cancel = true;
                _webBrowser.Back();
                return;
            }

            base.OnFormClosing(e);
            // Environment.Exit ends the whole process, not only this form, once no handler has
            // cancelled the close.
            if (!e.Cancel)
                Environment.Exit(0);
        }

        /// <summary>
        /// Runs on a CEF thread for each popup the main browser tries to open. A new browser is
        /// built for the URL, then on the form's thread it replaces the previous popup and is
        /// placed in front of the main browser. The previous popup is the last control when more
        /// than one is present.
        /// </summary>
        private void PopupRequestAction(string url)
        {
            // For example, ".../doc.pdf?id=1" sets the flag, and any popup URL without "pdf?"
            // clears it.
            _pdfOpened = (url.Contains("pdf?"));
            _webBrowser_popup = new ChromiumWebBrowser(url, null);
            var downloadHandler = new CustomDownloadHandler(_tempDownloadPath);
            downloadHandler.downloadSuccessfullAction += DownloadSuccessfullAction;
            downloadHandler.downloadStartingAction += DownloadStartingAction;
            downloadHandler.downloadCancelledAction += DownloadCancelledAction;
            _webBrowser_popup.DownloadHandler = downloadHandler;
            _webBrowser_popup.MenuHandler = new CustomMenuHandler();
            Invoke(new MethodInvoker(() =>
            {
                if (webContainer.ContentPanel.Controls.Count > 1)
                    webContainer.ContentPanel.Controls.RemoveAt(webContainer.ContentPanel.Controls.Count - 1);
                webContainer.ContentPanel.Controls.Add(_webBrowser_popup);
                _webBrowser_popup.BringToFront();
            }));
        }

        /// <summary>
        /// Logs every finished download. PDF downloads stop after logging. Other downloads restore
        /// the main browser and are inserted only if DownloadStartingAction approved them.
        /// </summary>
        private void DownloadSuccessfullAction(string filePath)
        {
            // Takes the part after the last underscore of the main page's last path segment:
            // ".../items/Item_abc/" gives "abc". Without an underscore, the whole segment is used.
            var supplierItemGUID = _webBrowser.GetBrowser().MainFrame.Url.TrimEnd('/').Split('/').Last().Split('_').Last();
            SolriTia.Logger.Logger.Log(supplierItemGUID, CadSoftware.ToString(), filePath, ConstsAndEnums.StructuralTypes.SingleComponent, false);
            if (!_pdfOpened)
            {
                RestoreMainBrowser();
                if (_fileCanBeInserted)
                    InsertAttachment(filePath, supplierItemGUID);
            }
        }

        private void DownloadCancelledAction(string filePath)
        {
            if (!_pdfOpened)
                RestoreMainBrowser();
        }

        /// <summary>
        /// The result becomes Continue's show-dialog argument: true shows the save dialog, and
        /// false saves straight to the temp folder. PDFs always get the dialog; otherwise only
        /// insertable files skip it.
        /// </summary>
        private bool DownloadStartingAction(string filePath)
        {
            // Reset first so an earlier download cannot leave the flag set.
            _fileCanBeInserted = false;
            Invoke(new MethodInvoker(() =>
            {
                // The wait cursor stays until RestoreMainBrowser resets it.
                Cursor = Cursors.WaitCursor;
            }));
            if (_pdfOpened)
                return _pdfOpened;

            var extension = Path.GetExtension(filePath).ToLower();
            // && binds tighter than ||, so each software is paired with its own extensions. Revit
            // takes ".rfa", Autocad and Unreal take ".dxf" or ".dwg", and Everything takes none.
            // For example, Autocad with "Part.DWG" gives ".dwg", so the method returns false.
            _fileCanBeInserted = CadSoftware == ConstsAndEnums.CADSoftware.Revit && extension == ".rfa"
                || CadSoftware == ConstsAndEnums.CADSoftware.Autocad 
                    && (
                        extension == ".dxf" 
                        || extension == ".dwg"
                    )
                || CadSoftware == ConstsAndEnums.CADSoftware.Unreal 
                    && (
                        extension == ".dxf" 
                        || extension == ".dwg"
                    );
            return !_fileCanBeInserted;
        }

        private void SupplierChangedAction(string supplierGUID)
        {
            _supplierGUID = supplierGUID;
        }

        private void PdfOpenedAction(string url)
        {
            _pdfOpened = true;
        }

        /// <summary>
        /// Clearing the panel removes every popup and leaves only the main browser.
        /// </summary>
        private void RestoreMainBrowser()
        {
            Invoke(new MethodInvoker(() =>
            {
                Cursor = Cursors.Default;
                webContainer.ContentPanel.Controls.Clear();
                webContainer.ContentPanel.Controls.Add(_webBrowser);
            }));
        }

        /// <summary>
        /// Runs after an approved download completes. Network and parsing errors are swallowed, so
        /// the request still goes out, with an empty type name.
        /// </summary>
        private async void InsertAttachment(string fullFileName, string itemGuid)
        {
            _insertReqArgs = new InsertRequestEventArgs();
            _insertReqArgs.FullFilename = fullFileName;
            _insertReqArgs.ItemGUID = itemGuid;
            _insertReqArgs.SupplierGUID = _supplierGUID;
            _insertReqArgs.TypeName = "";
            _insertReqArgs.StructuralType = ConstsAndEnums.StructuralTypes.SingleComponent;
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Properties.Settings.Default.WebAddress);

                HttpResponseMessage response = null;
                try
                {
                    // The supplier part is the last value reported by the request handler, and the
                    // item part is the identifier taken in DownloadSuccessfullAction.
                    response = await client.GetAsync($"api/v1/suppliers/{_insertReqArgs.SupplierGUID}/items/{_insertReqArgs.ItemGUID}");
                }
                catch (HttpRequestException)
                {
                }
                catch (TaskCanceledException)
                {
                }

                if (response != null && response.IsSuccessStatusCode)
                {
                    try
                    {
                        // A parse failure leaves TypeName as "". A body without a Name field sets
                        // it to null.
                        JObject result = JObject.Parse(response.Content.ReadAsStringAsync().Result);
                        _insertReqArgs.TypeName = result["Name"]?.ToString();
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

            // The script call is made on the form's thread. FromCurrentSynchronizationContext,
            // captured there, runs the continuation on that thread too, so the form can be hidden
            // and shown from it.
            Invoke(new MethodInvoker(() =>
            {
                _webBrowser.EvaluateScriptAsync("window.readAllPropertyInputs();").ContinueWith(t =>
                    {
                        if (!t.IsFaulted)
                        {
                            var response = t.Result;
                            // A failed or null script result ends the method without raising the
                            // event.
                            if (response.Success && response.Result != null)
                            {
                                _insertReqArgs.PropertyValueInfos = new System.Collections.Generic.Dictionary<string, PropertyValueInfo>();
                                var customResolver = new JsonSerializerSettings
                                {
                                    ContractResolver = CustomPropertyValueInfoResolver.Instance
                                };
                                // Each entry is one property. Its value is re-serialized through
                                // the renaming resolver and then read as PropertyValueInfo;
                                // entries that cannot be read are skipped.
                                foreach (var pair in (ExpandoObject)response.Result)
                                {
                                    var serializedValue = JsonConvert.SerializeObject(pair.Value, customResolver);
                                    try
                                    {
                                        var propertyInfo = JsonConvert.DeserializeObject<PropertyValueInfo>(serializedValue);
                                        // Empty CAD-specific names fall back to PropertyName. Only
                                        // "" is replaced, not null.
                                        propertyInfo.AutoCADPropertyName = propertyInfo.AutoCADPropertyName == "" ? propertyInfo.PropertyName : propertyInfo.AutoCADPropertyName;
                                        propertyInfo.RevitPropertyName = propertyInfo.RevitPropertyName == "" ? propertyInfo.PropertyName : propertyInfo.RevitPropertyName;

                                        _insertReqArgs.PropertyValueInfos.Add(pair.Key, propertyInfo);
                                    }
                                    catch (Exception ex)
                                    {
                                        //cannot conver to PropertyValueInfo
                                    }
                                }

                                // With no subscriber, as in standalone use, the property values
                                // are read but nothing further happens.
                                if (_onInsertRequested != null)
                                {
                                    Cursor = Cursors.WaitCursor;
                                    // The form stays hidden while the handler runs synchronously.
                                    Hide();
                                    _insertReqArgs.ReOpenUIAfterInsert = _reopenUIAfterInsert;
                                    _onInsertRequested(null, _insertReqArgs);
                                    // After the handler returns, reopening shows the form again
                                    // only for Autocad and Unreal; for other software it stays
                                    // hidden. With reopening off, Close goes through
                                    // OnFormClosing, which exits the process unless a PDF is open.
                                    if (_reopenUIAfterInsert)
                                    {
                                        switch (CadSoftware)
                                        {
                                            case ConstsAndEnums.CADSoftware.Autocad:
                                            case ConstsAndEnums.CADSoftware.Unreal:
                                                Show();
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    else
                                        this.Close();
                                }
                            }
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }));
        }

        /// <summary>
        /// OnShow reports the current visibility on first display and on each later visibility
        /// change, so subscribers can receive true twice when the form first appears.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            OnShow?.Invoke(this, Visible);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            OnShow?.Invoke(this, Visible);
        }

        public event EventHandler<bool> OnShow;

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLibForm));
            this.webContainer = new System.Windows.Forms.ToolStripContainer();
            this.webContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // webContainer
            // 
            this.webContainer.BottomToolStripPanelVisible = false;
            // 
            // webContainer.ContentPanel
            // 
            this.webContainer.ContentPanel.Size = new System.Drawing.Size(1424, 861);
            this.webContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webContainer.LeftToolStripPanelVisible = false;
            this.webContainer.Location = new System.Drawing.Point(0, 0);
            this.webContainer.Name = "webContainer";
            this.webContainer.RightToolStripPanelVisible = false;
            this.webContainer.Size = new System.Drawing.Size(1424, 861);
            this.webContainer.TabIndex = 0;
            this.webContainer.Text = "webContainer";
            this.webContainer.TopToolStripPanelVisible = false;
            // 
            // WebLibForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1424, 861);
            this.Controls.Add(this.webContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "WebLibForm";
            this.webContainer.ResumeLayout(false);
            this.webContainer.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Its content panel holds the browser controls, and all four edge tool strip panels are
        /// hidden.
        /// </summary>
        private ToolStripContainer webContainer;

        #endregion
    }
}
