/*
 * Builds a Revit ribbon tab of library buttons from XML datasets and keeps it in step with those
 * files while Revit runs. OnStartup creates the tab, the fixed buttons, one button per
 * Revit-enabled installed library, an element updater and a dockable panel, and it starts the file
 * watchers last. Watcher callbacks only queue ActionInformation items in ProcessActions.
 * application_Idling takes one item per idle call and handles it where the Revit API may be used.
 * That handler also finishes a pending insert by passing the ids gathered from DocumentChanged to
 * the current command instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using ElreRia;
using DaldeVo;
using VelleTra;
using MessageBox = System.Windows.MessageBox;
using Color = Autodesk.Revit.DB.Color;
using Element = Autodesk.Revit.DB.Element;
using Family = Autodesk.Revit.DB.Family;
using Path = System.IO.Path;
using RibbonPanel = Autodesk.Revit.UI.RibbonPanel;
using StackPanel = Autodesk.Revit.UI.RibbonPanel;
using TextBox = Autodesk.Revit.UI.TextBox;
using CADPlatforms = VeldeVo.ConstsAndEnums.CADSoftware;

namespace BriteRia
{
    /// <summary>
    /// Revit calls OnStartup when it loads this IExternalApplication and OnShutdown when it closes.
    /// Most members are public and static, so other classes can read them without an instance.
    /// </summary>
    class ApplicationClass : IExternalApplication
    {
        /// <summary>
        /// Every panel in this class is created on this tab. OnStartup creates the tab before any
        /// panel, because CreateRibbonPanel needs the tab to exist.
        /// </summary>
        private string _tabName = "SolriTia";

        /// <summary>
        /// OnStartup sets this to the host's VersionNumber. It is replaced by SubVersionNumber when
        /// the host offers that property and it returns a value.
        /// </summary>
        public static string CADVersion = "";
        public static IntPtr _mainWndHandle = new IntPtr();

        public static bool _DockableManagerRegistered = false;
        /// <summary>
        /// Reset to null on every Idling call.
        /// </summary>
        public static ICollection<ElementId> _CreateSimilarSelection = null;

        /// <summary>
        /// Taken from the sender on every Idling call, so it stays null until Revit first raises
        /// Idling.
        /// </summary>
        public static UIApplication _uiapp;

        /// <summary>
        /// Set by RegisterDockableManager once Revit has initialized. The update_suppliers action
        /// checks it for null before refreshing the panel.
        /// </summary>
        public static ManagerPanel_Shared MainDockableWindow = null;

        UIControlledApplication _application;

        /// <summary>
        /// The watchers are kept in fields so the change callbacks can detach their Changed
        /// handlers and application_Idling can attach them again. fileWatcherSettings is set to
        /// null once CreateSuppliersButtons has taken in a settings change.
        /// </summary>
        FileSystemWatcher fileWatcherSuppliers;
        FileSystemWatcher fileWatcherMyLibraries;
        FileSystemWatcher fileWatcherSettings;

        /// <summary>
        /// Both dataset files in the public data folder report to OnDatasetChanged, and the user
        /// settings file reports to OnDatasetSettingsChanged. This is called at the end of
        /// OnStartup, so the first CreateSuppliersButtons pass runs with every watcher field still
        /// null.
        /// </summary>
        public void InitFileWatchers()
        {          

            fileWatcherSuppliers = AddFileWatcher(Helpers.GetPublicSolritiaDataFolderPath(), Path.GetFileName(Helpers.GetInstalledSuppliersDatasetPath()), this.OnDatasetChanged);
            fileWatcherMyLibraries = AddFileWatcher(Helpers.GetPublicSolritiaDataFolderPath(), Path.GetFileName(Helpers.GetCustomInstalledSuppliersDatasetPath(false)), this.OnDatasetChanged);
            fileWatcherSettings = AddFileWatcher(Path.GetDirectoryName(Helpers.GetUserSettingsDatasetPath()),  Path.GetFileName(Helpers.GetUserSettingsDatasetPath()), this.OnDatasetSettingsChanged);          
        }

        /// <summary>
        /// Filter is a single file name, so each watcher reports changes to that one file only.
        /// Watcher events arrive on a thread-pool thread rather than Revit's thread. For that
        /// reason the callbacks wired here only enqueue work. One save can raise several events.
        /// </summary>
        private FileSystemWatcher AddFileWatcher(string filePath, string fileName, Action<object, FileSystemEventArgs> changedAction){
            FileSystemWatcher _watcher = new FileSystemWatcher
            {
                Path = filePath,
                Filter = fileName,
                NotifyFilter = NotifyFilters.LastWrite
            };
            _watcher.Changed += new FileSystemEventHandler(changedAction);
            _watcher.Created += new FileSystemEventHandler(changedAction);
            _watcher.Deleted += new FileSystemEventHandler(changedAction);
            _watcher.EnableRaisingEvents = true;
            return _watcher;
        }

        /// <summary>
        /// Prefers AsValueString, which is the value formatted for display. It falls back to
        /// AsString when that returns null, as it does for plain text parameters.
        /// </summary>
        public static string paramValue(Parameter p)
        {
            return p.AsValueString() == null ? p.AsString() : p.AsValueString();
        }

        /// <summary>
        /// A one-shot Idling handler. It detaches itself first, so it runs once, and then keeps the
        /// sender as _uiapp.
        /// </summary>
        private void OnIdling(object sender, IdlingEventArgs e)
        {
            _application.Idling -= OnIdling;
            _uiapp = sender as UIApplication;
        }

        /// <summary>
        /// CodeBase is a file URI, and LocalPath turns it into the file system path of this add-in
        /// assembly. Every PushButtonData in this class passes this path, so Revit loads each
        /// button's command class from this assembly.
        /// </summary>
        public static string AssemblyFile
        {
            get {
                Uri uriCodeBase = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                return uriCodeBase.LocalPath;
            }
        }

        /// <summary>
        /// The last PushButtonData argument is the full name of the command class that Revit runs
        /// when the button is pressed. That class must exist in this assembly.
        /// </summary>
        public static void CreateLibraryManagerButton(RibbonPanel panel, ResourceManager resMan, ContextualHelp help)
        {
            var assemblyfile = AssemblyFile;
            PushButton pushButton = panel.AddItem(new PushButtonData("Library Manager", "Manage", assemblyfile, "BriteRia.LibraryManagerCommandClass")) as PushButton;
            ImageSource source = UIHelpers.ImageToImageSource(resMan.GetObject("solritia_icon_gears_32") as Bitmap);
            pushButton.LargeImage = source;
            pushButton.ToolTip = "Install, update or remove libraries";
            pushButton.SetContextualHelp(help);
        }

        /// <summary>
        /// Unlike the other fixed buttons, the image, tooltip and help are set on the
        /// PushButtonData before AddItem. This button toggles the pane that RegisterDockableManager
        /// registers.
        /// </summary>
        public static void CreateDockableLibraryManagerButton(RibbonPanel panel, ResourceManager resMan, ContextualHelp help)
        {
            ImageSource source = UIHelpers.ImageToImageSource(resMan.GetObject("solritia_panel") as Bitmap);
            var assemblyfile = AssemblyFile;
            PushButtonData pButtonData3 = new PushButtonData("Show/Hide SolriTia Panel", "SolriTia Panel", assemblyfile,
                "BriteRia.ShowHideDockableWindow");
            pButtonData3.LargeImage = source;
            pButtonData3.ToolTip = "Show/Hide SolriTia Panel";
            pButtonData3.SetContextualHelp(help);
            panel.AddItem(pButtonData3);
        }

        /// <summary>
        /// The shared panel is kept in MainDockableWindow so application_Idling can refresh it
        /// later. Revit knows the pane by this fixed GUID, so a different GUID would register a
        /// different pane.
        /// </summary>
        public static void RegisterDockableManager(UIApplication app)
        {
            DockablePaneProviderData data = new DockablePaneProviderData();
            MainDockableWindow = new ManagerPanel_Shared(app);
            DockablePaneId dockableManagerId = new DockablePaneId(new Guid("{D67C470F-57A2-464F-9EE6-2317EE1DD814}"));

            app.RegisterDockablePane(dockableManagerId, "SolriTia Panel", MainDockableWindow);
        }

        /// <summary>
        /// The button's name, text and tooltip come from the WebLibInCad feature entry of the app
        /// settings rather than from constants.
        /// </summary>
        public static void CreateOnlineSearchButton(RibbonPanel panel, ResourceManager resMan, ContextualHelp help)
        {
            var webLibInCad_ = SolriTiaAppSettings.Get().features.WebLibInCad;
            var assemblyfile = AssemblyFile;
            PushButton pushButton = panel.AddItem(new PushButtonData(webLibInCad_.name, webLibInCad_.name, assemblyfile, "BriteRia.WebLibCommandClass")) as PushButton;
            ImageSource source = UIHelpers.ImageToImageSource(resMan.GetObject("solritia_online_search") as Bitmap);    
            pushButton.LargeImage = source;
            pushButton.ToolTip = webLibInCad_.description;
            pushButton.SetContextualHelp(help);
        }
        /// <summary>
        /// Maps a supplier GUID to the group panel that shows its button. Several GUIDs can share
        /// one panel, which is why readers take Values.Distinct(). The map is filled only during
        /// the startup pass.
        /// </summary>
        Dictionary<string, RibbonPanel> ribbonPanels_GroupMembers = new Dictionary<string, RibbonPanel>();
        RibbonPanel _ribbonPanel_LibraryManager;
        /// <summary>
        /// Set when an installed supplier has the GUID Supplier_BuildUp. OnStartup then adds the
        /// annotate button. It is only reached when the Libraries panel exists.
        /// </summary>
        bool isBuildUpInstalled;
        /// <summary>
        /// Both panels are created on demand during the startup pass and stay null if nothing
        /// qualifies then. Later refreshes pass a null app, so they never create these panels.
        /// </summary>
        RibbonPanel ribbonPanel_Companies = null;
        RibbonPanel ribbonPanel_CustomSuppliers = null;

        /// <summary>
        /// A group panel shows this many buttons. Before the next one is added, a slide-out is
        /// opened, so the sixth and later buttons go into it.
        /// </summary>
        private int maxVisible = 5;

        UserSettings userSettings;

        /// <summary>
        /// Work handed over to Revit's thread. File watcher callbacks and other code add items, and
        /// application_Idling removes one item per call.
        /// </summary>
        public static Queue<ActionInformation> ProcessActions = new Queue<ActionInformation>();

        /// <summary>
        /// Set by the RestartUI action just before it posts the supplier's command.
        /// </summary>
        public static ElreRia.RestartUIEventArgs AfterRestartUI = null;

        /// <summary>
        /// Adds buttons for newly installed libraries, shows buttons that are installed again, and
        /// hides the rest. With app set, at startup, it can create panels and read the user's group
        /// settings. With app null, on a refresh from Idling, it only changes panels that already
        /// exist. It returns false when the main datasets fail to read, or when a settings change
        /// needs a restart.
        /// </summary>
        private bool CreateSuppliersButtons(UIControlledApplication app, RibbonPanel preInstalledLibPanel, bool settingsXMLUpdate = false)
        {
            bool success = true;
            // Create previously listed command-namespace as a RibbonPanel
            if (app != null)
                app.Idling -= application_Idling;
            var assemblyfile = AssemblyFile;

            // Holds the buttons already on the Libraries panel and the group panels. Each button
            // matched below is removed from this list, and whatever is left at the end is hidden.
            List<RibbonItem> existingItems = new List<RibbonItem>();
            if (ribbonPanel_Companies != null)
            {
                existingItems.AddRange(ribbonPanel_Companies.GetItems());
            }

            foreach (RibbonPanel ribbonPanel_GroupMembers in ribbonPanels_GroupMembers.Values.Distinct())
            {
                existingItems.AddRange(ribbonPanel_GroupMembers.GetItems());
            }

            // Custom library buttons are only checked by name, so they are not added twice. They
            // are never hidden.
            IList<RibbonItem> existingItemsCustomLib = new List<RibbonItem>();
            if (ribbonPanel_CustomSuppliers != null)
            {
                existingItemsCustomLib = ribbonPanel_CustomSuppliers.GetItems();
            }

            var PD = new SolriTiaDataset();
            var ISD = new InstalledSuppliersDataset();

            var datasetpath = Helpers.GetSolriTiaDatasetPath();
            var installedsuppliersdatasetpath = Helpers.GetInstalledSuppliersDatasetPath();

            // If either file is missing, both datasets stay empty, so no supplier buttons are
            // added and startup creates no Libraries panel. A read error returns false before any
            // panel is changed.
            if (File.Exists(installedsuppliersdatasetpath) && File.Exists(datasetpath))
            {
                try
                {
                    ReadXmlExtension.SafeReadXml(PD, datasetpath, ReadXmlExtension.Mode.All);
                    ReadXmlExtension.SafeReadXml(ISD, installedsuppliersdatasetpath, ReadXmlExtension.Mode.All);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return false;
                }
            }

            //Support for the use of group panels in Revit
            HashSet<string> revitEnabledSuppliers = new HashSet<string>();
            // Keeps the GUIDs of suppliers whose CADPlatforms bit mask has the Revit flag set. A
            // supplier with a null CADPlatforms value is left out.
            PD.Suppliers.Where(x=>!x.IsCADPlatformsNull() && (x.CADPlatforms & (int)CADPlatforms.Revit) > 0).ToList().ForEach(x=> revitEnabledSuppliers.Add(x.GUID));

            // This branch runs only on a refresh caused by the settings file, after the watchers
            // exist. Group panels are built only at startup, so the pass returns false and the
            // caller asks for a restart. Clearing the watcher field keeps later refreshes out of
            // this branch. AcceptChanges marks the settings loaded earlier as unchanged.
            if (userSettings != null && fileWatcherSettings != null && settingsXMLUpdate)
            {
                success = false;
                fileWatcherSettings = null;
                userSettings.AcceptChanges();
            }
            else
            {
                // Group panels are created only at startup, when app is not null. Each
                // Revit-enabled supplier GUID in a group maps to that group's panel; a GUID listed
                // in two groups stays in the first.
                if (app != null)
                {
                    var settingspath = Helpers.GetUserSettingsDatasetPath();
                    userSettings = new UserSettings();

                    if (File.Exists(settingspath))
                    {
                        try
                        {
                            ReadXmlExtension.SafeReadXml(userSettings, settingspath, ReadXmlExtension.Mode.All);

                            int count = 1;
                            for (int i = 0; i < userSettings.Groups.Count; i++)
                            {
                                // A group keeps only its Revit-enabled members, and a group
                                // without any gets no panel. Any error while reading or creating
                                // panels is swallowed, which ends group creation and keeps the
                                // panels made so far.
                                List<UserSettings.SupplierGUIDRow> filterMember = userSettings.Groups[i].GetSupplierGUIDRows().Where(x => revitEnabledSuppliers.Contains(x.SupplierGUID_Column.ToString())).ToList();                  

                                if (filterMember != null && filterMember.Count > 0)
                                {                               
                                    RibbonPanel newPanel = app.CreateRibbonPanel(_tabName, userSettings.Groups[i].Name);
                                    if (newPanel != null)
                                    {
                                        count++;
                                        filterMember.ForEach(x =>
                                        {
                                            if (!ribbonPanels_GroupMembers.ContainsKey(x.SupplierGUID_Column.ToString()))
                                                ribbonPanels_GroupMembers.Add(x.SupplierGUID_Column.ToString(), newPanel);
                                        });
                                    }
                                }
                            }
                        }
                        catch (Exception ex) { }
                    }
                }
            }

            // At startup the Libraries panel is created only when at least one supplier is
            // installed.
            if (ribbonPanel_Companies == null)
            {
                if (ISD.InstalledSuppliers.Count > 0 && app != null)
                    ribbonPanel_Companies = app.CreateRibbonPanel(_tabName, "Libraries");
            }
            try
            {

                // Passing false selects the local custom dataset paths. The centralized ones,
                // selected with true, are read further down when the client settings ask for them.
                var customdatasetpath = Helpers.GetCustomInstalledSuppliersDatasetPath(false);
                var custompdpath = Helpers.GetCustomSolriTiaDatasetPath(false);

                var PDcustom = new InstalledSuppliersDataset();
                var Pcustom = new SolriTiaDataset();
                int countcustomlibsCADSpecific = 0;
                if (File.Exists(customdatasetpath) && File.Exists(custompdpath))
                {
                    ReadXmlExtension.SafeReadXml(Pcustom, custompdpath, ReadXmlExtension.Mode.Conservative);
                    ReadXmlExtension.SafeReadXml(PDcustom, customdatasetpath, ReadXmlExtension.Mode.Conservative);

                    if (ribbonPanel_CustomSuppliers == null)
                    {
                        if (PDcustom.InstalledSuppliers.Count > 0 && app != null)
                            ribbonPanel_CustomSuppliers = app.CreateRibbonPanel(_tabName, "My libraries");
                    }

                    //Set the order of the columns
                    var sortedPDcustom = PDcustom.InstalledSuppliers.ToList();
                    // Custom buttons follow InstalledSuppliersRowIndexComparer, which keeps the
                    // stored order. The Libraries buttons below are sorted by name instead.
                    sortedPDcustom.Sort(new InstalledSuppliersRowIndexComparer());

                    //Add the lib that are installed and supported by the current CAD platform
                    foreach (var PDcustomrow in sortedPDcustom)
                    {
                        // The supplier row is matched by GUID, and only the first match is used.
                        var foundrows = Pcustom.Suppliers.Cast<SolriTiaDataset.SuppliersRow>().Where(suppliersrow => suppliersrow.GUID == PDcustomrow.SupplierGUID);
                        if (foundrows.Count() > 0)
                        {
                            var foundsuppliersrow = foundrows.First();
                            
                            if (!foundsuppliersrow.IsCADPlatformsNull() && (foundsuppliersrow.CADPlatforms & (int)CADPlatforms.Revit) > 0)
                            {
                                if (existingItemsCustomLib.FirstOrDefault(x => x.Name == foundsuppliersrow.Name) == null)    //Only add the button if it is not already there.
                                {
                                    countcustomlibsCADSpecific++;
                                    // The index argument is 0 here, so the command class is
                                    // "BriteRia.CommandClassCL" followed by row.Index.
                                    AddNewButton(foundsuppliersrow, ribbonPanel_CustomSuppliers, assemblyfile, "https://www.objectcatalog.example", "BriteRia.CommandClassCL", 0);
                                }
                            }
                        }
                    }
                }
                else
                {
                    ReadXmlExtension.SafeReadXml(Pcustom, custompdpath, ReadXmlExtension.Mode.Conservative);
                    ReadXmlExtension.SafeReadXml(PDcustom, customdatasetpath, ReadXmlExtension.Mode.Conservative);
                }

                var clientsettings = new ClientSettings();
                var clientsettingspath = Helpers.GetClientSettingsDatasetPath();
                if (File.Exists(clientsettingspath))
                {
                    try
                    {
                        ReadXmlExtension.SafeReadXml(clientsettings, clientsettingspath, ReadXmlExtension.Mode.All);
                        // Only the first Singles row is read. When UseCentralizedDataPath is set,
                        // a second set of custom libraries from the centralized location is added
                        // to the same My libraries panel. Errors in this block only skip those
                        // buttons.
                        if (clientsettings.Singles[0].UseCentralizedDataPath)
                        {
                            customdatasetpath = Helpers.GetCustomInstalledSuppliersDatasetPath(true);
                            custompdpath = Helpers.GetCustomSolriTiaDatasetPath(true);

                            var PDcustom2 = new InstalledSuppliersDataset();
                            var Pcustom2 = new SolriTiaDataset();

                            if (File.Exists(customdatasetpath) && File.Exists(custompdpath))
                            {
                                ReadXmlExtension.SafeReadXml(Pcustom2, custompdpath, ReadXmlExtension.Mode.Conservative);
                                ReadXmlExtension.SafeReadXml(PDcustom2, customdatasetpath, ReadXmlExtension.Mode.Conservative);

                                if (ribbonPanel_CustomSuppliers == null)
                                {
                                    if (PDcustom2.InstalledSuppliers.Count > 0 && app != null)
                                        ribbonPanel_CustomSuppliers = app.CreateRibbonPanel(_tabName, "My libraries");
                                }

                                //Set the order of the columns
                                var sortedPDcustom2 = PDcustom2.InstalledSuppliers.ToList();
                                sortedPDcustom2.Sort(new InstalledSuppliersRowIndexComparer());

                                //Add the lib that are installed and supported by the current CAD platform
                                foreach (var PDcustomrow in sortedPDcustom2)
                                {
                                    var foundrows = Pcustom2.Suppliers.Cast<SolriTiaDataset.SuppliersRow>().Where(suppliersrow => suppliersrow.GUID == PDcustomrow.SupplierGUID);
                                    if (foundrows.Count() > 0)
                                    {
                                        var foundsuppliersrow = foundrows.First();

                                        if (!foundsuppliersrow.IsCADPlatformsNull() && (foundsuppliersrow.CADPlatforms & (int)CADPlatforms.Revit) > 0)
                                        {
                                            if (existingItemsCustomLib.FirstOrDefault(x => x.Name == foundsuppliersrow.Name) == null)    //Only add the button if it is not already there.
                                            {
                                                // Centralized custom libraries are offset by the
                                                // number of local ones, as the command reads them
                                                // back, so their command class names do not
                                                // collide. For example, with 3 local libraries, a
                                                // row with Index 2 uses CommandClassCL5.
                                                AddNewButton(foundsuppliersrow, ribbonPanel_CustomSuppliers, assemblyfile, "https://www.objectcatalog.example", "BriteRia.CommandClassCL", Pcustom.Suppliers.Count);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                ReadXmlExtension.SafeReadXml(Pcustom2, custompdpath, ReadXmlExtension.Mode.Conservative);
                                ReadXmlExtension.SafeReadXml(PDcustom2, customdatasetpath, ReadXmlExtension.Mode.Conservative);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }

            // With no Libraries panel, the pass stops here. Idling is attached again and success
            // is returned, and no supplier buttons are added and isBuildUpInstalled is not set.
            if (ribbonPanel_Companies == null)
            {
                if (app != null)
                    app.Idling += new EventHandler<IdlingEventArgs>(application_Idling);
                return success;
            }

            // Supplier rows are collected for every installed GUID and then sorted by Name. For
            // example, installed suppliers B and A give the buttons A and then B.
            var sortedPDs = new List<SolriTiaDataset.SuppliersRow>();

            foreach (var ISDrow in ISD.InstalledSuppliers)
            {
                foreach (var PDrow in PD.Suppliers)
                {
                    if (PDrow.GUID == ISDrow.SupplierGUID)
                        sortedPDs.Add(PDrow);
                }

                if (ISDrow.SupplierGUID == "Supplier_BuildUp")
                {
                    isBuildUpInstalled = true;
                }
            }

            sortedPDs.Sort((emp1, emp2) => emp1.Name.CompareTo(emp2.Name));

            foreach (var PDrow in sortedPDs)
            {
                //Support for the use of group panels in Revit
                if (revitEnabledSuppliers.Contains(PDrow.GUID))
                {
                    // A pre-installed supplier goes to preInstalledLibPanel, which is the main
                    // panel at startup. On a refresh that panel is null, so AddNewButton adds
                    // nothing for it. A grouped supplier goes to its group panel, and every other
                    // supplier goes to the Libraries panel. The slide-out check is made only for
                    // group panels.
                    bool isPreInstalled = !PDrow.IsPreInstalledNull() && PDrow.PreInstalled;
                    RibbonPanel specificGroupPanel = null;
                    if (isPreInstalled)
                    {
                        specificGroupPanel = preInstalledLibPanel;
                    }
                    else if (!ribbonPanels_GroupMembers.TryGetValue(PDrow.GUID, out specificGroupPanel))
                    {
                        specificGroupPanel = ribbonPanel_Companies;
                    }
                    else if(specificGroupPanel.GetItems().Count == maxVisible)
                    {
                        specificGroupPanel.AddSlideOut();
                    }

                    // Buttons are matched by name, which AddNewButton sets to the supplier name.
                    // Pre-installed buttons on the main panel are not in existingItems, so they
                    // are never hidden here.
                    RibbonItem existingitem = existingItems.FirstOrDefault(x => x.Name == PDrow.Name);

                    if (existingitem == null)
                    {
                        AddNewButton(PDrow, specificGroupPanel, assemblyfile, "https://www.objectcatalog.example/support", "BriteRia.CommandClass");
                    }
                    else 
                    {
                        // Removing the button from the list keeps the loop below from hiding it
                        // again.
                        existingitem.Visible = true;
                        existingItems.Remove(existingitem);
                    }
                }
            }
            // A panel is shown only while it holds at least one item.
            ribbonPanel_Companies.Visible = ribbonPanel_Companies.GetItems().Count > 0;

            foreach (RibbonPanel groupPanel in ribbonPanels_GroupMembers.Values)
            {
                groupPanel.Visible = groupPanel.GetItems().Count > 0;
            }

            // Buttons left in the list belong to suppliers that are no longer installed or no
            // longer enabled for Revit. They are hidden rather than removed, so a later pass can
            // show them again.
            foreach (RibbonItem item in existingItems)  //Hide all extra buttons.
            {
                item.Visible = false;
            }
            if (app != null)
                app.Idling += new EventHandler<IdlingEventArgs>(application_Idling);
            return success;
        }

        /// <summary>
        /// Does nothing when either the row or the panel is null. The small supplier logo, found by
        /// GUID, becomes the large button image.
        /// </summary>
        private void AddNewButton(SolriTiaDataset.SuppliersRow row, RibbonPanel panel, string assemblyfile, string helpUrl, string commandClassName, int index = 0)
        {
            if (row == null || panel == null)
                return;

            try
            {
                ImageSource source = UIHelpers.ImageToImageSource(Helpers.GetSupplierSmallLogoImage(row.GUID));
                // The command class name is commandClassName with the number index + row.Index
                // appended, for example "BriteRia.CommandClass" with Index 7 becomes CommandClass7.
                // A class with that name has to exist in the assembly, or the button fails when
                // pressed. Spaces in the name are turned into line breaks so long names wrap on
                // the large button.
                PushButton pushButton = panel.AddItem(new PushButtonData(row.Name, row.Name.Replace(" ", "\n"), assemblyfile, commandClassName + (index + row.Index).ToString())) as PushButton;

                pushButton.LargeImage = source;
                pushButton.ToolTip = row.Name + " BIM-object library";
                
                // SupplierHyperlink can hold several parts separated by '|', and only the last
                // part becomes the help link. For example, "x|y" gives "y". A value with no '|' is
                // used whole. When the field is null or blank, the helpUrl passed in is used.
                if (!row.IsSupplierHyperlinkNull() && row.SupplierHyperlink.Trim() != "")
                {
                    var hyperlinkpart = row.SupplierHyperlink.Split('|');
                    helpUrl = hyperlinkpart[hyperlinkpart.Length-1];
                }
                ContextualHelp help = new ContextualHelp(ContextualHelpType.Url, helpUrl);
                pushButton.SetContextualHelp(help);
            }
            catch (Exception ex)
            {
                // Any failure leaves the button missing or only partly set up, and nothing is
                // reported.
                var err = ex.Message;
            }
        }

        /// <summary>
        /// When the Title property changes, this builds a text of the selected elements. Each entry
        /// has the element's name and type, then its own parameters, then a FISPS line, then the
        /// parameters of its FamilySymbol. Each selected element is expected to be a
        /// FamilyInstance, because the result of the as cast is used without a null check.
        /// </summary>
        private void PanelEvent(object sender, PropertyChangedEventArgs e)
        {
            Document doc = _uiapp.ActiveUIDocument.Document;
            if (e.PropertyName == "Title")
            {
                ICollection<ElementId> ids = _uiapp.ActiveUIDocument.Selection.GetElementIds();
                string txt = "";
                foreach (ElementId id in ids)
                {
                    Element e2 = doc.GetElement(id);
                    txt += e2.Name;
                    txt += " ";
                    txt += e2.GetType() + "\n";
                    FamilyInstance a = e2 as FamilyInstance;
                    ParameterSet pset = a.Parameters;
                    ParameterSet pset2 = (a.Symbol as Autodesk.Revit.DB.FamilySymbol).Parameters;

                    foreach (Parameter p in pset)
                    {
                        if (p.HasValue) { txt += p.Definition.Name + " = " + paramValue(p) + "\n"; }
                    }
                    txt += "\nFISPS\n\n";
                    foreach (Parameter p in pset2)
                    {
                        if (p.HasValue) { txt += p.Definition.Name + " = " + paramValue(p) + "\n"; }
                        if (p.Definition.Name == "SolriTiaID")
                        {
                            var s = paramValue(p);
                        }
                    }
                }
            }
        }

        //The idling state is where we want to check for new messages as this is the first time Revit has some time to do something after us starting to listen.
        private void application_Idling(object sender, IdlingEventArgs e)
        {
            // For Idling events the sender is the UIApplication, so _uiapp stays current for code
            // that runs outside an API call.
            _uiapp = sender as UIApplication;
            _CreateSimilarSelection = null;

            // Finishes a pending insert. It stops collecting added ids, passes the collected ids
            // and the request to the command, and then clears the list for the next insert.
            if (AbstractCommandClass._currentCommandClassInstance != null && AbstractCommandClass._currentCommandClassInstance._insertInProgress != null)
            {
                AbstractCommandClass._currentCommandClassInstance.UIApp.Application.DocumentChanged -= new EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs>(applicationOnDocumentChanged);
                AbstractCommandClass._currentCommandClassInstance.AfterInsertRequested(_addedElementsIds, AbstractCommandClass._currentCommandClassInstance._insertInProgress);
                _addedElementsIds.Clear();
                
                // Read before _insertInProgress is cleared below.
                bool reopenui = AbstractCommandClass._currentCommandClassInstance._insertInProgress.ReOpenUIAfterInsert;

                AbstractCommandClass._currentCommandClassInstance._insertInProgress = null;

                // A web library command reopens its own window or closes its IPC instance. Any
                // other command uses the main-window IPC wrapper, sending set_Qs_focus to bring
                // the window back or closing the last instance.
                if (AbstractCommandClass._currentCommandClassInstance is WebLibCommandClass)
                {
                    if (reopenui)
                    {
                        ((WebLibCommandClass)AbstractCommandClass._currentCommandClassInstance).ShowWebLib();
                    }
                    else
                    {
                        SolriTia.IPCCommon.IPCWrapper_WebLib.CloseLastInstance();
                    }
                }
                else
                {
                    if (reopenui)
                    {
                        SolriTia.IPCCommon.IPCWrapper_MainWindow.EnqueueAction(new ElreRia.ActionInformation(null, ActionInformation.Actions.set_Qs_focus));
                    }
                    else
                    {
                        SolriTia.IPCCommon.IPCWrapper_MainWindow.CloseLastInstance();
                    }
                }

            }

            UIApplication app = sender as UIApplication;

            // Only one action is handled per Idling call, and the rest wait for later Idling
            // events.
            if (ProcessActions.Count > 0)
            {

                ActionInformation process = ProcessActions.Dequeue();

                switch (process.Action)
                {
                    // Data holds an integer element id. The element is looked up, and nothing more
                    // is done with it.
                    case ActionInformation.Actions.update_fisp_info:
                        {
                            Document doc = app.ActiveUIDocument.Document;
                            int id = Int32.Parse(process.Data);
                            FamilyInstance fi = (FamilyInstance)doc.GetElement(new ElementId(id));

                        }
                        break;
                    // The change callback detached these Changed handlers, and they are attached
                    // again before the rebuild, so a write during the rebuild queues another
                    // update. A Data value of "settings" marks a change to the settings file.
                    case ActionInformation.Actions.update_suppliers:
                        if (fileWatcherSettings != null) { fileWatcherSettings.Changed += new FileSystemEventHandler(this.OnDatasetSettingsChanged); }
                        fileWatcherSuppliers.Changed += new FileSystemEventHandler(this.OnDatasetChanged);
                        fileWatcherMyLibraries.Changed += new FileSystemEventHandler(this.OnDatasetChanged);

                        var Success = CreateSuppliersButtons(null, null, process.Data == "settings" ? true : false);
                        if (!Success)
                        {
                            System.Windows.MessageBox.Show("SolriTia-ribbon content has changed. You must restart Revit to make the changes take effect.", "SolriTia", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }

                        if (MainDockableWindow != null)
                        {
                            MainDockableWindow.RefreshContent(!Success || fileWatcherSettings == null); //if settings.xml has been saved by library plugin but unchanged and not reloaded, any other changes has been undone, we need to reload datagridviewrows again in that case.
                        }
                        break;
                    // Forwarded to the current command instance, and ignored when there is none.
                    case ActionInformation.Actions.InsertRequest:
                        if (AbstractCommandClass._currentCommandClassInstance != null)
                            AbstractCommandClass._currentCommandClassInstance.OnInsertRequested(process.InsertRequestEventArgs);
                        break;
                    // Only an EditCommandClass instance handles edit requests, and any other
                    // instance drops them.
                    case ActionInformation.Actions.EditRequest:      
                        if (AbstractCommandClass._currentCommandClassInstance is EditCommandClass)
                            ((EditCommandClass)AbstractCommandClass._currentCommandClassInstance).window_OnEditRequested(null, process.InsertRequestEventArgs);
                        break;
                    // Needs both a supplier name and a GUID. The arguments are kept in
                    // AfterRestartUI, and then the supplier's Revit command id is looked up and
                    // posted. Revit runs a posted command after the current API call returns.
                    // Errors are swallowed.
                    case ActionInformation.Actions.RestartUI:
                        {
                            try
                            {
                                string supplierName = process.RestartUIEventArgs?.SupplierName;
                                string supplierGUID = process.RestartUIEventArgs?.SupplierGUID;
                                if (supplierGUID != null && supplierName != null)
                                {
                                    AfterRestartUI = process.RestartUIEventArgs;
                                    RevitCommandId revitCommandId = RevitCommandId.LookupCommandId(AbstractCommandClassForSupplier.GetRevitCommandId(supplierGUID, supplierName));

                                    if (app != null && revitCommandId != null)
                                        app.PostCommand(revitCommandId);
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                            break;
                        }
                    case ActionInformation.Actions.Modeltransfer_Request:
                        AbstractCommandClass._currentCommandClassInstance.OnCADEXtensionRequested(null, process.CADRequestEventArgs);
                        break;
                    // DataDict maps element id strings to SchemaBase objects, and all of them are
                    // saved in one transaction. Entries with an invalid id, a value that is not a
                    // SchemaBase or a missing element are skipped. An exception before Commit
                    // leaves the using block, and disposing the uncommitted transaction rolls back
                    // every save in it.
                    case ActionInformation.Actions.Store_fisp:
                        {
                            try
                            {
                                if (process.DataDict.Count > 0)
                                {
                                    Document doc = app.ActiveUIDocument.Document;

                                    using (Autodesk.Revit.DB.Transaction trans = new Transaction(doc, "setting schema"))
                                    {
                                        trans.Start();

                                        foreach (var elementSchemaInfo in process.DataDict)
                                        {
                                            int id = Int32.Parse(elementSchemaInfo.Key);
                                            SchemaBase supplementaryInfo = elementSchemaInfo.Value as SchemaBase;
                                            if (id != ElementId.InvalidElementId.IntegerValue && supplementaryInfo != null)
                                            {
                                                Element element = doc.GetElement(new ElementId(id));
                                                if (element != null)
                                                {
                                                    supplementaryInfo.Save(element);
                                                }
                                            }
                                        }

                                        trans.Commit();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        #region BIM360rebutton-hack
        /// <summary>
        /// Returns a copy, so the caller keeps its list after the shared list is cleared.
        /// </summary>
        public static List<ElementId> GetAddedElementsIds()
        {
            List<ElementId> list = new List<ElementId>();
            if (_addedElementsIds != null)
            {
                foreach (ElementId id in _addedElementsIds)
                {
                    list.Add(id);
                }
            }
            return list;
        }

        public static void ClearAddedElementsIds()
        {
            if (_addedElementsIds != null)
            {
                _addedElementsIds.Clear();
            }
        }

        /// <summary>
        /// Adds the id only once, unlike applicationOnDocumentChanged, which appends without
        /// checking.
        /// </summary>
        public static void NewAddedElementId(ElementId id)
        {
            if (_addedElementsIds != null && !_addedElementsIds.Contains(id))
            {
                _addedElementsIds.Add(id);
            }
        }

        /// <summary>
        /// Shared list of added element ids. It is filled while an insert is pending and emptied in
        /// application_Idling after being passed to the command.
        /// </summary>
        private static List<ElementId> _addedElementsIds = new List<ElementId>();
        public static void applicationOnDocumentChanged(object sender, DocumentChangedEventArgs documentChangedEventArgs)
        {
            _addedElementsIds.AddRange(documentChangedEventArgs.GetAddedElementIds());
        }
        #endregion

        /// <summary>
        /// The folder that holds this add-in assembly, taken from the same CodeBase file URI as
        /// AssemblyFile.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                Uri uriCodeBase = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(uriCodeBase.LocalPath);
            }
        }

        /// <summary>
        /// A new ElementUpdater is created only to get the updater id to unregister. Then the IPC
        /// server processes are stopped, and the remote web library process is killed if one was
        /// started.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            UpdaterRegistry.UnregisterUpdater(new ElementUpdater(application.ActiveAddInId).GetUpdaterId());
            SolriTia.IPCCommon.IPCManager.StopAllServerProcesses();
            WebLibCommandClass._remoteApp?.Kill();
            return Result.Succeeded;
        }

        /// <summary>
        /// The UriBuilder path is still percent-encoded. UnescapeDataString turns sequences such as
        /// %20 back into characters, and forward slashes become backslashes. When onlyfolder is
        /// true, only the directory is returned.
        /// </summary>
        public static string GetExecutingAssemblyFilepath(bool onlyfolder)
        {
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            string path = Uri.UnescapeDataString(uri.Path);
            path = path.Replace('/', '\\');

            if (onlyfolder)
                return Path.GetDirectoryName(path);
            else
                return path;
        }

        /// <summary>
        /// Only fileWatcherSuppliers has its Changed handler detached, whichever watcher raised the
        /// event. The update_suppliers action attaches it again. The ribbon is not touched here,
        /// because this runs off Revit's thread.
        /// </summary>
        private void OnDatasetChanged(object source, FileSystemEventArgs e)
        {
            fileWatcherSuppliers.Changed -= new FileSystemEventHandler(this.OnDatasetChanged);
            ProcessActions.Enqueue(new ActionInformation("", ActionInformation.Actions.update_suppliers));
        }

        /// <summary>
        /// Queues the same update as a dataset change, but with the data "settings". That makes
        /// CreateSuppliersButtons take its restart branch.
        /// </summary>
        private void OnDatasetSettingsChanged(object source, FileSystemEventArgs e)
        {
            if (fileWatcherSettings != null) { fileWatcherSettings.Changed -= new FileSystemEventHandler(this.OnDatasetSettingsChanged); }
            ProcessActions.Enqueue(new ActionInformation("", ActionInformation.Actions.update_suppliers, "settings"));
        }
        
        public Result OnStartup(UIControlledApplication application)
        {
            _application = application;
            CADVersion = application.ControlledApplication.VersionNumber;

            try
            {
                // SubVersionNumber is looked up by reflection, so the code also runs on hosts that
                // lack the property. Any failure keeps VersionNumber.
                PropertyInfo SubVersionNumber = application.ControlledApplication.GetType().GetProperty("SubVersionNumber");
                if (SubVersionNumber != null)
                {
                    object value = SubVersionNumber.GetValue(application.ControlledApplication);

                    if (value != null)
                        CADVersion = value.ToString();
                }
            }
            catch (Exception ex)
            {

            }

            // Attached before the first supplier pass, which detaches it and attaches it again.
            application.Idling += new EventHandler<IdlingEventArgs>(application_Idling);

            // The updater is triggered by additions, deletions and geometry changes of
            // FamilyInstance elements. OnShutdown unregisters it.
            ElementUpdater updater = new ElementUpdater(application.ActiveAddInId);
            UpdaterRegistry.RegisterUpdater(updater);
            ElementClassFilter filter = new ElementClassFilter(typeof(FamilyInstance));
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, Element.GetChangeTypeElementAddition());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, Element.GetChangeTypeElementDeletion());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, Element.GetChangeTypeGeometry());

            var resMan = PrireNo.Properties.Resources.ResourceManager;

            string url = "https://www.objectcatalog.example/support";
            
            var ContextualHelp = new Autodesk.Revit.UI.ContextualHelp(ContextualHelpType.Url, url);
            
            // The main panel has the same name as the tab and holds the fixed buttons and the
            // pre-installed libraries.
            application.CreateRibbonTab(_tabName);
            _ribbonPanel_LibraryManager = application.CreateRibbonPanel(_tabName, _tabName);

            CreateLibraryManagerButton(_ribbonPanel_LibraryManager, resMan, ContextualHelp);
            CreateOnlineSearchButton(_ribbonPanel_LibraryManager, resMan, ContextualHelp);
            CreateDockableLibraryManagerButton(_ribbonPanel_LibraryManager, resMan, ContextualHelp);
            // The panel is registered once Revit has started, with the UIApplication of the started host.
            application.ControlledApplication.ApplicationInitialized += (sender, e) => RegisterDockableManager(new UIApplication((Autodesk.Revit.ApplicationServices.Application)sender));

            // The startup pass passes the application, so panels and group panels can be created.
            // Pre-installed libraries go on the main panel. The return value is ignored.
            CreateSuppliersButtons(application, _ribbonPanel_LibraryManager);           

            // isBuildUpInstalled has just been set by the pass above.
            if (isBuildUpInstalled)
            {
                var ba = AnnotationsUtils.CreateAnnotateButton(resMan);
                _ribbonPanel_LibraryManager.AddItem(ba.CreateButtonData());
                AnnotationsUtils.CreateAnnotateCommand(application, ba);
            }

            EditUtils.CreateEditCommand(application, resMan, ContextualHelp);

            // The handle of Revit's main window is passed to the IPC tools.
            _mainWndHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            SolriTia.IPCCommon.IPCProcessTools.SetClientWindowHwnd(_mainWndHandle);

            // The watchers start last, so file changes made before this point are not noticed.
            InitFileWatchers();

            return Result.Succeeded;
        }
    }
}
