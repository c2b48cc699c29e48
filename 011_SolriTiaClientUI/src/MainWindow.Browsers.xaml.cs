/*
 * Embeds Chromium browsers in the main window: one documents browser that loads the library's HTML
 * interface and exposes two .NET objects to its JavaScript, plus one configurator browser per page
 * id, shown one at a time in a grid. Global CEF start-up is guarded by Cef.IsInitialized, so
 * whichever setup method runs first sets the process-wide CEF settings. Configurator pages can
 * load a handler type from a DLL, kept in BrowserInstanceHandlers and told when its page is shown
 * or hidden. Finished frame loads in the documents browser are reported through
 * ThreadMessageHandler's queue. The localization helpers choose a saved released language, else
 * the supplier default, else the native one.
 */
using VeldeVo;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ElreRia;
using System.Windows.Media.Animation;
using System.Reflection;
using System.Windows.Threading;
using MyLibrary;
using CefSharp;
using CefSharp.WinForms;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns false if CEF fails to start or no __newUI__.html can be found; in the second
        /// case it also closes the window. On success the browser is placed in Border_DetailContent
        /// with two script objects registered before the page can use them.
        /// </summary>
        bool initializeDocumentsBrowser(string defaultaddress)
        {
            CefSharp.WinForms.CefSettings settings = new CefSharp.WinForms.CefSettings()
            {
                PackLoadingDisabled = false,
                LogSeverity = CefSharp.LogSeverity.Disable,
                BrowserSubprocessPath = FileHelpers.PathCombine(AssemblyDirectory, "CefSharp.BrowserSubprocess.exe"),
                LocalesDirPath = FileHelpers.PathCombine(AssemblyDirectory, "locales"),
                ResourcesDirPath = AssemblyDirectory,
                CachePath = Helpers.GetSolriTiaTempFolder()
            };
            // Appends to any existing disable-features value with a comma separator, turning off
            // Chromium's SameSite-by-default cookie rule for pages loaded here.
            settings.CefCommandLineArgs["disable-features"] += ",SameSiteByDefaultCookies";
            CefSharp.Cef.EnableHighDPISupport();
            CefSharpSettings.WcfTimeout = TimeSpan.Zero;
            // CEF can be initialized only once per process, so if createConfiguratorBrowser ran
            // first, the cache, locale and resource paths set above are not applied.
            if (!Cef.IsInitialized && !Cef.Initialize(settings))
            {
                MessageBox.Show("Failed to initialize the document browser component");
                return false;
            }

            if(defaultaddress != "")
            {
                //if localized version of the documents exists, then use it instead of the default
                string tmploc = System.IO.Path.GetFileNameWithoutExtension(defaultaddress);
                // Example: "C:\lib\help.html" with localization "de" gives "help_de.html" in the
                // same folder, used only if that file exists.
                tmploc = tmploc + "_" + _selectedlocalization + System.IO.Path.GetExtension(defaultaddress);
                string tmploclocation = FileHelpers.PathCombine(System.IO.Path.GetDirectoryName(defaultaddress), tmploc);
                if (System.IO.File.Exists(tmploclocation))
                    defaultaddress = tmploclocation;
            }

            // Follows the main supplier row to its HTML file row, then to that file's folder, so
            // the UI page is expected beside the library's HTML file.
            string id = MainSupplierDataset.Files.FindByGUID(MainSupplierDataset.Supplier.FindByGUID(MainSupplierGUID).HTMLFileGUID).FolderGUID;
            string tmplibrarypath = ElreRia.Helpers.GetFullFolderPathOnDisk(MainSupplierDataset, id);
            string fileurl = tmplibrarypath + @"\__newUI__.html";
            if (!File.Exists(fileurl))
            {
                // An empty string from getMyLibTemplateFiles means there is no shared template
                // folder either, so the library cannot be shown.
                if ((tmplibrarypath = ElreRia.Helpers.getMyLibTemplateFiles()) != "")
                    fileurl = Path.Combine(tmplibrarypath, "html", "__newUI__.html");
                else
                {
                    MessageBox.Show("This library version is incompatible with your software version.\nPlease update this library from the SolriTia Library Manager.");
                    this.Close();
                    return false;
                }
            }
            
            wb_documents = new CefSharp.WinForms.ChromiumWebBrowser(fileurl)
            {
            };
            
            // The page is opened from a file URL; these two settings let it read sibling local
            // files and make requests across file origins.
            wb_documents.BrowserSettings.FileAccessFromFileUrls = CefSharp.CefState.Enabled;
            wb_documents.BrowserSettings.UniversalAccessFromFileUrls = CefSharp.CefState.Enabled;

            _objectForScripting = new ObjectForScripting(CadData, _librarysettingsdataset, UserEditedPropertyValues, CadSoftware, SoftwareVersion, _usersettings);
            _objectForScripting.setSupplierGUID(MainSupplierGUID);

            // Both objects are registered with isAsync false, which CefSharp serves through WCF;
            // WcfTimeout was set to zero earlier for that channel.
            CefSharpSettings.WcfEnabled = true;
            // Legacy binding makes the registered objects available on window as soon as the page
            // runs, without the page calling CefSharp.BindObjectAsync.
            wb_documents.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            // Scripts reach ObjectForScripting as dotNetInterface and TemplateNetScripting as
            // templateNet; both are built from the same CAD data, settings and user values.
            wb_documents.JavascriptObjectRepository.Register("dotNetInterface", _objectForScripting, false, BindingOptions.DefaultBinder);
            _templatenetscripting = new TemplateNetScripting(CadData, _librarysettingsdataset, UserEditedPropertyValues, CadSoftware, SoftwareVersion, _usersettings);
            _templatenetscripting.setSupplierGUID(MainSupplierGUID);
            wb_documents.JavascriptObjectRepository.Register("templateNet", _templatenetscripting, false, BindingOptions.DefaultBinder);

            wb_documents.BrowserSettings.Javascript = CefState.Enabled;
            wb_documents.BrowserSettings.JavascriptCloseWindows = CefState.Enabled;
            wb_documents.BrowserSettings.WebGl = CefState.Enabled;

            wb_documents.BrowserSettings.ApplicationCache = CefState.Disabled;


            wb_documents.DownloadHandler = new DownloadHandler();

            // ChromiumWebBrowser is a WinForms control, so it needs a WindowsFormsHost to sit in
            // the WPF element tree.
            System.Windows.Forms.Integration.WindowsFormsHost host1 = new System.Windows.Forms.Integration.WindowsFormsHost();
            host1.Child = wb_documents;
            host1.CommandBindings.Clear();
            this.Border_DetailContent.Children.Add(host1);
            // FrameLoadEnd fires once per frame, iframes included, so a page with frames queues
            // one message per frame.
            wb_documents.FrameLoadEnd += Wb_FrameLoadEnd;

            return true;
        }

        /// <summary>
        /// Loads the DLL, finds the first exported type implementing IPlainBowserInstanceHandler,
        /// creates it, stores it under id, then calls its OnInitialize with the configurator
        /// browser and the documents browser. Returns OnInitialize's string, "" if no type or
        /// method matches, or an error text on any exception.
        /// </summary>
        private string launchPlainBrowserHandler(string id, ChromiumWebBrowser browser, string dllfile)
        {
            string rval = "";
            try
            {
                Assembly DLL = Assembly.UnsafeLoadFrom(dllfile);
                Type[] typelist = DLL.GetExportedTypes();
                Type producttype = null;

                // The inner break only leaves the interface loop; the check after it stops the
                // outer loop at the first matching type.
                foreach (Type type in typelist)
                {
                    Type[] alltypes = type.GetInterfaces();
                    foreach (Type typ in alltypes)
                    {
                        if (typ == typeof(IPlainBowserInstanceHandler))
                        {
                            producttype = type;
                            break;
                        }
                    }
                    if (producttype != null)
                        break;
                }

                MethodInfo methodInfo = null;

                if (producttype != null)
                    methodInfo = producttype.GetMethod("OnInitialize");
                if (methodInfo != null)
                {
                    object[] method_params = new object[2];
                    method_params[0] = browser;
                    method_params[1] = wb_documents;
                    // Activator needs a public parameterless constructor; without one the
                    // exception is turned into the error text below.
                    var obj = Activator.CreateInstance(producttype);
                    // The handler is stored before OnInitialize runs, so it still gets activation
                    // calls if OnInitialize throws; a second call with the same id makes Add
                    // throw.
                    BrowserInstanceHandlers.Add(id, obj as IPlainBowserInstanceHandler);
                    rval = (string)methodInfo.Invoke(obj, method_params);
                }
            }
            catch (Exception ext)
            {
                string info = "";
                Exception innerctx = ext;
                // Collects the message of each exception in the InnerException chain, one per
                // line; a TargetInvocationException wrapping the handler's own exception gives two
                // lines.
                do
                {
                    info += innerctx.Message + "\n";
                    innerctx = innerctx.InnerException;
                }
                while (innerctx != null);

                return ("Error in OnInsertRequested()-method. File: " + dllfile + ", Message: \n" + info);
            }
            return rval;
        }

        /// <summary>
        /// If CEF start-up fails here, only a message is shown and the browser is still created.
        /// The new browser is added to ConfiguratorBrowsers under id, so callers must check that id
        /// is not already present.
        /// </summary>
        CefSharp.WinForms.ChromiumWebBrowser createConfiguratorBrowser(string id, string url)
        {

            CefSharp.WinForms.CefSettings settings = new CefSharp.WinForms.CefSettings()
            {
                PackLoadingDisabled = false,
                LogSeverity = CefSharp.LogSeverity.Disable,
                BrowserSubprocessPath = FileHelpers.PathCombine(AssemblyDirectory, "CefSharp.BrowserSubprocess.exe"),
            };

            if (!Cef.IsInitialized && !Cef.Initialize(settings))
            {
                MessageBox.Show("Failed to initialize the document browser component");
            }
            CefSharp.WinForms.ChromiumWebBrowser browser = new CefSharp.WinForms.ChromiumWebBrowser(url)
            {
            };
            browser.DownloadHandler = new DownloadHandler_Configurator();

            // A handler DLL is loaded only when a page row named id has a non-null, non-empty
            // PlainInstanceHandler, resolved to a file path on disk.
            var result = MainSupplierDataset.Pages.FirstOrDefault(p => p.Name == id);
            if ((result != null) && !result.IsPlainInstanceHandlerNull() && (result.PlainInstanceHandler != ""))
            {

                this.launchPlainBrowserHandler(id, browser, Helpers.GetFullFilePathOnDisk(MainSupplierDataset, result.PlainInstanceHandler));
            }

            this.ConfiguratorBrowsers.Add(id, browser);
            return browser;

         }


        /// <summary>
        /// Creates the browser and its host only on the first call for an id; later calls just
        /// switch visibility. Page margins default to 85, 138, 189, 48 unless LibrarySettings.pages
        /// has an entry for id.
        /// </summary>
        void activateConfiguratorBrowser(string id, string url)
        {
            if (!this.ConfiguratorBrowsers.ContainsKey(id))
            {
                CefSharp.WinForms.ChromiumWebBrowser browser = this.createConfiguratorBrowser(id, url);

                System.Windows.Forms.Integration.WindowsFormsHost host = new System.Windows.Forms.Integration.WindowsFormsHost();
                host.Child = browser;
                host.Tag = id;

                page configpage = new page(85, 138, 189, 48);
                if ((this.LibrarySettings != null) && (this.LibrarySettings.pages.ContainsKey(id)))
                    configpage = this.LibrarySettings.pages[id];
                host.Margin = new Thickness(configpage.marginLeft, configpage.marginTop, configpage.marginRight, configpage.marginBottom);
                Grid_ConfiguratorBrowsers.Children.Add(host);
            }
            foreach (FrameworkElement element in Grid_ConfiguratorBrowsers.Children)
            {
                
                // Hosts are matched by the string Tag set at creation; a non-string Tag reads as
                // null. Every non-matching host with a handler gets OnDeactivated on each call,
                // even if it was already hidden.
                if ((element.Tag as string) == id)
                {
                    element.Visibility = Visibility.Visible;
                    if (this.BrowserInstanceHandlers.ContainsKey(id))
                        this.BrowserInstanceHandlers[id].OnActivated();
                }
                else
                {
                    element.Visibility = Visibility.Hidden;
                    if (this.BrowserInstanceHandlers.ContainsKey(element.Tag as string))
                        this.BrowserInstanceHandlers[element.Tag as string].OnDeactivated();
                }

            }
        }

        void hideConfiguratorBrowsers(string currentpageid)
        {
            // Hides every configurator host and sends OnDeactivated to each one that has a
            // handler.
            foreach (FrameworkElement element in Grid_ConfiguratorBrowsers.Children)
            {
                element.Visibility = Visibility.Hidden;
                if (this.BrowserInstanceHandlers.ContainsKey(element.Tag as string))
                    this.BrowserInstanceHandlers[element.Tag as string].OnDeactivated();
            }

        }


        void createGroupSelectionItems(SupplierDataset.SupplierRow supplierrow)
        {
            // The default "All areas" text is written back into the supplier row, so later reads
            // see it as set.
            if (supplierrow.IsFilteringOFFTextNull() || supplierrow.FilteringOFFText == "")
                supplierrow.FilteringOFFText = "All areas";
            getLocalizedText(supplierrow.FilteringOFFText);
        }

        void translateGroupSelectionItems()
        {
            // Returns early with no supplier rows; otherwise only the first row is used.
            if (MainSupplierDataset.Supplier.Count == 0)
                return;
            SupplierDataset.SupplierRow supplierrow = MainSupplierDataset.Supplier[0];
            if (supplierrow.IsFilteringOFFTextNull() || supplierrow.FilteringOFFText == "")
                supplierrow.FilteringOFFText = "All areas";
            getLocalizedText(supplierrow.FilteringOFFText);
        }

        /// <summary>
        /// Tags a LibraryHTMLLoaded action with this window's instance GUID and only enqueues it;
        /// CefSharp raises this event on its own thread, not the WPF UI thread.
        /// </summary>
        void Wb_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            ElreRia.ActionInformation ai = new ElreRia.ActionInformation(FrameWindowInstanceGUID, ElreRia.ActionInformation.Actions.LibraryHTMLLoaded);

            ThreadMessageHandler.MessageQueue.Enqueue(ai);

        }

        void wb_FrameLoadEnd2(object sender, FrameLoadEndEventArgs e)
        {
        }

        double getScreenDPI()
        {
            return 0;
        }

        /// <summary>
        /// Uses the first library row for the main supplier. A saved localization is returned only
        /// if the supplier window's dataset lists it as released; otherwise the default is
        /// returned. For example, a saved "fr" whose row has IsReleased false falls back to
        /// getDefaultLocalization.
        /// </summary>
        string getSelectedLocalization()
        {
            var sw = GetSupplierWindow(MainSupplierGUID);

            foreach (LibrarySettings.LibrariesRow lrow in _librarysettingsdataset.Libraries)
                if (lrow.SupplierGUID == MainSupplierGUID)
                {
                    if (lrow.IsLocalizationNull() == false && lrow.Localization != "")//check if localization is saved to config file
                    {
                        //once supplier is known check if language is available in the current supplier
                        bool found_loc = false;
                        foreach (SupplierDataset.LocalizationsRow localizationrow in sw._supplierdataset.Localizations)
                        {
                            if (localizationrow.Name == lrow.Localization && !localizationrow.IsIsReleasedNull() && localizationrow.IsReleased == true)//check preferred localization
                            {
                                found_loc = true;
                                break;
                            }
                        }
                        if (found_loc)
                            return lrow.Localization;
                        //if not, get the default localization
                        else
                            return getDefaultLocalization();
                    }
                    else
                        break;
                }
            return getDefaultLocalization();
        }


        string getNativeLocalization()
        {
            // Returns the first localization flagged native, or "" when none is.
            foreach (SupplierDataset.LocalizationsRow localizationrow in MainSupplierDataset.Localizations)
                if (localizationrow.IsNative == true)
                    return localizationrow.Name;
            return "";
        }

        string getDefaultLocalization()
        {
            // Returns the first localization marked as default; without one it falls back to the
            // native localization, and then to "".
            foreach (SupplierDataset.LocalizationsRow localizationrow in MainSupplierDataset.Localizations)
                if (localizationrow.IsDefaultLanguageNull() == false)
                    if (localizationrow.DefaultLanguage == true)
                        return localizationrow.Name;
            return getNativeLocalization();
        }
    }
}
