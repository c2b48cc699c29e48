/*
 * Drives a taskbar notification icon that watches for supplier library and software updates and
 * offers them through balloon tips. OnStartup repairs missing settings files, creates four
 * dispatcher timers and then calls updateSettingsFlags, which must run after the timers exist
 * because it toggles them. It also starts UpdateChecker.exe unless the skip argument is passed.
 * The check timers turn local files into the static UpdateIsAvailable and
 * SoftwareUpdateIsAvailable flags, and the one-minute timer turns those flags into at most one
 * balloon each, storing the wanted action in notifyIcon.Tag. A balloon click reads that tag to
 * open the library manager, the standalone browser or UpdateSoftware, which downloads a build into
 * the temp folder and launches it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;

using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Windows.Threading;
using ElreRia;
using VeldeVo;
using System.Windows.Interop;
using System.Globalization;
using Hardcodet.Wpf.TaskbarNotification;

namespace SolriTia.Desktop
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Tray icon taken from the NotifyIcon resource; its Tag holds the action a balloon click
        /// should run, and it is disposed in OnExit.
        /// </summary>
        private TaskbarIcon notifyIcon;

        /// <summary>
        /// User preferences copied from the settings file by updateSettingsFlags every minute; a
        /// null field in the file leaves the current value, so these initial values act as
        /// defaults.
        /// </summary>
        public static bool InformAboutLibraryUpdates = true;
        public static bool InformAboutSoftwareUpdates = true;
        /// <summary>
        /// When true, updateSettingsFlags disables the version download timer and both update check
        /// timers, leaving only the one-minute settings timer running.
        /// </summary>
        public static bool UseCentralizedDataStorage = false;

        /// <summary>
        /// Set by the check timers and read by the one-minute timer; once a flag is true, its check
        /// tick returns early and no longer updates it.
        /// </summary>
        public static bool UpdateIsAvailable = false;
        public static bool SoftwareUpdateIsAvailable = false;

        public bool IsLtRunning;

        /// <summary>
        /// Intervals set in OnStartup: version download every 1 h 30 min, settings refresh every
        /// minute, library check every 10 minutes and software check every 300 s, which is 5
        /// minutes.
        /// </summary>
        DispatcherTimer timer_getversionsfromserver;
        DispatcherTimer timer_updatevariables;
        DispatcherTimer timer_checkforlibraryupdates;
        DispatcherTimer timer_checkforsoftwareupdate;

        /// <summary>
        /// Keep each kind of balloon to a single showing per process run, even while the matching
        /// flag stays true.
        /// </summary>
        bool libraryNotificationDone = false;
        bool softwareNotificationDone = false;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Runs first so that updateSettingsFlags below finds a user settings file to read.
            CheckXmlFiles();

            // The running instance counts itself, so more than one process with this name means
            // another copy is already running and this one shuts down.
            if (Process.GetProcessesByName("SolriTia.Desktop").Length > 1)
            {
                this.Shutdown();
            }

            notifyIcon = (TaskbarIcon)FindResource("NotifyIcon");

            timer_getversionsfromserver = new DispatcherTimer();
            timer_getversionsfromserver.Tick += timer_getversionsfromserver_Tick;
            timer_getversionsfromserver.Interval = new TimeSpan(1, 30, 0);
            timer_getversionsfromserver.Start();

            timer_updatevariables = new DispatcherTimer();
            timer_updatevariables.Tick += timer_updatevariables_Tick;
            timer_updatevariables.Interval = new TimeSpan(0, 1, 0);
            timer_updatevariables.Start();

            timer_checkforlibraryupdates = new DispatcherTimer();
            timer_checkforlibraryupdates.Tick += timer_checkforlibraryupdates_Tick;
            timer_checkforlibraryupdates.Interval = new TimeSpan(0, 10, 0);
            timer_checkforlibraryupdates.Start();

            timer_checkforsoftwareupdate = new DispatcherTimer();
            timer_checkforsoftwareupdate.Tick += timer_checkforsoftwareupdate_Tick;
            timer_checkforsoftwareupdate.Interval = new TimeSpan(0, 0, 300);
            timer_checkforsoftwareupdate.Start();
            // Must follow the timer creation: it sets IsEnabled on three of the timers and would
            // throw a NullReferenceException on the unset fields if called earlier.
            updateSettingsFlags();

            notifyIcon.TrayBalloonTipClicked += notifyIcon_TrayBalloonTipClicked;
            notifyIcon.TrayBalloonTipShown += notifyIcon_TrayBalloonTipShown;

            // check for updates on executable run
            bool skipupdatecheckeronstartup = false;
            // Any argument exactly equal to skipupdatecheckeronstartup suppresses the immediate
            // library check; the comparison is case-sensitive.
            foreach (var arg in e.Args)
            {
                if (arg == "skipupdatecheckeronstartup")
                {
                    skipupdatecheckeronstartup = true;
                    break;
                }
            }

            if (!skipupdatecheckeronstartup)
            {
                try
                {
                    // Starts the checker beside this executable with the libraries argument; a
                    // missing file or start failure is swallowed so startup continues.
                    Process.Start(FileHelpers.PathCombine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "UpdateChecker.exe"), "libraries");
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Counts clicks on the current balloon; it is reset when a balloon appears so only the
        /// first click acts.
        /// </summary>
        int numberofclicks = 0;

        void notifyIcon_TrayBalloonTipShown(object sender, RoutedEventArgs e)
        {
            // Balloon has appeared
            numberofclicks = 0;
        }

        void notifyIcon_TrayBalloonTipClicked(object sender, RoutedEventArgs e)
        {
            // Ignores repeat clicks until TrayBalloonTipShown resets the counter for the next
            // balloon.
            if (numberofclicks > 0) return;

            // The tag is whatever was stored when the balloon was shown; the update timer stores
            // libraryupdates or softwareupdate, and an unrecognised or null tag matches no case
            // but still counts the click.
            string tag = (string)notifyIcon.Tag;          
            switch (tag)
            {
                case "insertblocks":
                    App.BrowseLibraries();
                    break;
                case "libraryupdates":
                    OpenLibraryManager();
                    break;
                case "softwareupdate":
                    this.UpdateSoftware();
                    break;
                case "newlibrary":
                    OpenLibraryManager();
                    break;
            }
            numberofclicks++;
        }

        /// <summary>
        /// Executable path relative to the build folder, read from the matching deployment entry;
        /// empty means no launch target was found.
        /// </summary>
        private string LaunchProgram = "";
        /// <summary>
        /// Fetches the current build number, reads that build's file list and launch entry from the
        /// server's deployments.xml, downloads each listed file into the temp folder and starts the
        /// launch program. Failures found before downloading show the same error box, close the
        /// progress window and return before anything is launched.
        /// </summary>
        public void UpdateSoftware()
        {
            windowDownloading = new DownloadingSoftwareUpdates();
            windowDownloading.Show();
            
            string solritiaTarget = "solritia";
            // A 32-bit OS gets builds from the solritiax86 folder on the server, otherwise from
            // solritia.
            if (!Environment.Is64BitOperatingSystem)
            {
                solritiaTarget = "solritiax86";
            }

            string url = Helpers.GetWebAddress(Helpers.WebMethods.LatestSoftwareVersion);
            // Stops early when no server address is available or the version file can't be
            // fetched, since the build number below comes from that file.
            if (url == "" || !SolriTia.ClientUI.UpdateManager.GetSoftwareVersionFileFromServer())
            {
                MessageBox.Show("Could not load the new version", "SolriTia", MessageBoxButton.OK, MessageBoxImage.Error);
                windowDownloading.Close();
                return;
            }
            string buildnumber = SolriTia.ClientUI.UpdateManager.GetSoftwareVersionFromFile().ToString();

            // load file names
            try
            {
                HttpWebRequest webrequest_newversions = (HttpWebRequest)WebRequest.Create(url + "/" + solritiaTarget + "/deployments.xml");
                webrequest_newversions.Timeout = 60000;
                HttpWebResponse response = (HttpWebResponse)webrequest_newversions.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    StreamReader stream = new StreamReader(response.GetResponseStream());
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external DTDs and entities referenced by the server
                    // response are not fetched while loading.
                    doc.XmlResolver = null;
                    doc.Load(stream);

                    XmlElement l_Deployments = (XmlElement)(doc.SelectSingleNode("solritia/deployments"));
                    if (l_Deployments != null)
                    {
                        foreach (XmlNode l_Child in l_Deployments.ChildNodes)
                        {
                            // Only a deployment whose buildnumber text equals the fetched build is
                            // used; if several match, later matches overwrite the file list and
                            // launch entry of earlier ones.
                            if (l_Child.SelectSingleNode("buildnumber").InnerText == buildnumber)
                            {
                                XmlNode l_Files = l_Child.SelectSingleNode("files");
                                Files = new List<string>();
                                // A matching entry without a files node leaves an empty list,
                                // which still passes the check below and downloads nothing.
                                if (l_Files != null)
                                {
                                    foreach (XmlNode l_File in l_Files.ChildNodes)
                                    {
                                        Files.Add(l_File.InnerText);
                                    }
                                }
                                XmlNode l_Launch = l_Child.SelectSingleNode("launch");
                                if (l_Launch != null)
                                {
                                    LaunchProgram = l_Launch.InnerText;
                                }
                            }
                        }
                    }
                    response.Close();
                }
            }
            catch (Exception)
            {
            }            

            // Network and XML errors were swallowed above, so they surface here as a missing file
            // list or an empty launch entry and end the update with an error box.
            if (Files == null || LaunchProgram == "")
            {
                MessageBox.Show("Could not load the new version", "SolriTia", MessageBoxButton.OK, MessageBoxImage.Error);
                windowDownloading.Close();
                return;
            }

            // determine working folder and check if required version is already present,
            // if not download it

            string sourcepath = Path.GetTempPath();

            if (!sourcepath.EndsWith("\\"))
            {
                sourcepath = sourcepath + "\\";
            }
            
            // Example: a temp path of C:\Temp and build 1234 give C:\Temp\solritia\1234; the
            // trailing backslash is added first so the folder names are never run together.
            sourcepath = sourcepath + "solritia\\" + buildnumber;

            // Rejects the whole update if the launch path or any file entry resolves outside the
            // build folder, for instance an entry starting with ..\.
            if (!IsInsideFolder(sourcepath, LaunchProgram) || Files.Any(f => !IsInsideFolder(sourcepath, f)))
            {
                MessageBox.Show("Could not load the new version", "SolriTia", MessageBoxButton.OK, MessageBoxImage.Error);
                windowDownloading.Close();
                return;
            }

            FileDownloader filedownloader = new FileDownloader(SolriTiaVersion.GetVersionString());
            filedownloader.OnFileDownloadStatusChanged += filedownloader_OnFileDownloadStatusChanged;

            foreach (string filetodownload in Files)
            {
                // Backslashes become slashes for the URL and slashes become backslashes for the
                // local path, so entry bin\app.dll downloads from .../deployments/1234/bin/app.dll
                // into C:\Temp\solritia\1234\bin\app.dll.
                filedownloader.DownloadFileDirectly(url + "/" + solritiaTarget + "/deployments/" + buildnumber + "/" + filetodownload.Replace("\\", "/"), (sourcepath + "\\" + filetodownload).Replace("/", "\\"));
            }

            // close status window
            windowDownloading.Close();

            // launch solritia
            Process.Start("\"" + sourcepath + "\\" + LaunchProgram.Replace("/", "\\") + "\"");
        }

        /// <summary>
        /// Resolves folder and folder\relativePath to absolute paths and checks, ignoring case,
        /// that the second starts with the first plus a trailing backslash. For folder
        /// C:\Temp\solritia\1234, bin\a.dll resolves inside and returns true, while ..\12345\a.dll
        /// resolves to C:\Temp\solritia\12345\a.dll and returns false because the added backslash
        /// stops 12345 from matching the prefix 1234. Invalid path characters make GetFullPath
        /// throw, which returns false.
        /// </summary>
        private static bool IsInsideFolder(string folder, string relativePath)
        {
            try
            {
                string baseFull = Path.GetFullPath(folder).TrimEnd('\\') + "\\";
                string full = Path.GetFullPath((folder + "\\" + relativePath).Replace("/", "\\"));
                return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Processes pending window messages each time the downloader reports status, letting the
        /// progress window repaint while the download loop runs on the UI thread.
        /// </summary>
        private void filedownloader_OnFileDownloadStatusChanged(object sender, FileDownloader.FileDownloadStatusEventArgs e)
        {
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Starts SolriTia.StandAlone.exe from the application folder, or shows the full path it
        /// looked for when that file is missing.
        /// </summary>
        public static void BrowseLibraries()
        {
            string exeFilePath = FileHelpers.PathCombine(Helpers.AssemblyDirectory, "SolriTia.StandAlone.exe");
            if (File.Exists(exeFilePath))
            {
                Process.Start(exeFilePath);
            }
            else
            {
                MessageBox.Show("Could not find " + exeFilePath, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Brings the first running process named SolriTia to the foreground if there is one.
        /// Otherwise it starts SolriTia Manager.exe from the SolriTia.Application subfolder, using
        /// that subfolder as the working directory that relative paths in the started program
        /// resolve against.
        /// </summary>
        public static void OpenLibraryManager()
        {
            Process[] appprocess = Process.GetProcessesByName("SolriTia");
            if (appprocess.Length != 0)
            {
                SetForegroundWindow(appprocess[0].MainWindowHandle);
            }
            else
            {
            string appDir = Helpers.AssemblyDirectory;

            string exeFilePath = FileHelpers.PathCombine(appDir, "\\SolriTia.Application\\SolriTia Manager.exe");
            if (File.Exists(exeFilePath))
            {
                Process process = new Process();
                ProcessStartInfo psi = new ProcessStartInfo(exeFilePath);
                psi.WorkingDirectory = FileHelpers.PathCombine(appDir, "\\SolriTia.Application");
                Process.Start(psi);
            }
            else
            {
                MessageBox.Show("Could not find " + exeFilePath, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
                
            }
        }

        /// <summary>
        /// Turns the assembly's file URI into a Windows path: escapes such as %20 become spaces and
        /// forward slashes become backslashes, and with onlyfolder true the file name is dropped.
        /// </summary>
        public static string GetExecutingAssemblyFilepath(bool onlyfolder)
        {
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            string path = Uri.UnescapeDataString(uri.Path);
            path = path.Replace('/', '\\');
            if (onlyfolder)
            {
                return Path.GetDirectoryName(path);
            }
            return path;
        }

        /// <summary>
        /// Runs the external checker twice, once with libraries and once with software; start
        /// failures are ignored and tried again on the next tick.
        /// </summary>
        private void timer_getversionsfromserver_Tick(object sender, EventArgs e)
        {
            try
            {
                string path = FileHelpers.PathCombine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "UpdateChecker.exe");
                Process.Start(path, "libraries");
                Process.Start(path, "software");
            }
            catch
            {
            }


        }

        /// <summary>
        /// Refreshes the settings first so that a preference switched off in the file suppresses
        /// the balloon on this same tick. If both updates are pending on one tick, the software
        /// balloon is shown second and its tag is the one a click will use.
        /// </summary>
        private void timer_updatevariables_Tick(object sender, EventArgs e)
        {
            updateSettingsFlags();


            if (InformAboutLibraryUpdates && UpdateIsAvailable && !libraryNotificationDone)
            {
                notifyIcon.Tag = "libraryupdates";
                notifyIcon.ShowBalloonTip("SolriTia updates", "There are new supplier library updates available. Click here to manage libraries", Hardcodet.Wpf.TaskbarNotification.BalloonIcon.Info);
                libraryNotificationDone = true;
            }
            if (InformAboutSoftwareUpdates && SoftwareUpdateIsAvailable && !softwareNotificationDone)
            {
                notifyIcon.Tag = "softwareupdate";
                notifyIcon.ShowBalloonTip("SolriTia updates", "There is a new SolriTia software version available. Click here to update.", Hardcodet.Wpf.TaskbarNotification.BalloonIcon.Info);
                softwareNotificationDone = true;
            }

        }

        /// <summary>
        /// Compares each installed, released supplier's date in the main dataset with the date in
        /// that supplier's own dataset file, and sets UpdateIsAvailable when any installed copy is
        /// older or can't be read.
        /// </summary>
        private void timer_checkforlibraryupdates_Tick(object sender, EventArgs e)
        {

            if (!InformAboutLibraryUpdates) return;
            if (UpdateIsAvailable) return;

            bool updateAvailable = false;
            
            // first check dates in local files
            try
            {
                string solritiaDatasetPath = Helpers.GetSolriTiaDatasetPath();
                string installedSuppliersDatasetPath = Helpers.GetInstalledSuppliersDatasetPath();

                if (File.Exists(solritiaDatasetPath) && File.Exists(installedSuppliersDatasetPath))
                {
                    var dataset = new SolriTiaDataset();
                    dataset.SafeReadXml(solritiaDatasetPath);
                    Dictionary<string, DateTime> suppliersDates = new Dictionary<string, DateTime>();
                    foreach (var row in dataset.Suppliers)
                    {
                        // Only released suppliers with a date are recorded; a GUID that appears
                        // twice makes Add throw, which ends the scan through the outer catch.
                        if (!row.IsDatabaseDateNull() && !row.IsIsReleasedNull() && row.IsReleased)
                        {
                            // Parsed with the invariant culture so the result doesn't depend on
                            // the machine's regional settings.
                            suppliersDates.Add(row.GUID, DateTime.Parse(row.DatabaseDate, CultureInfo.InvariantCulture, DateTimeStyles.None));
                        }
                    }
                    var dataset_installed = new InstalledSuppliersDataset();
                    dataset_installed.SafeReadXml(installedSuppliersDatasetPath);
                    foreach (var row in dataset_installed.InstalledSuppliers)
                    {
                        string guid = row.SupplierGUID;
                        // Installed suppliers that aren't released in the main dataset, or whose
                        // dataset file is missing, don't count as needing an update.
                        if (suppliersDates.ContainsKey(guid))
                        {
                            string datasetFile = Helpers.GetSupplierDatasetPath(guid);
                            if (File.Exists(datasetFile))
                            {
                                try
                                {
                                    SupplierDataset ds_supplier = new SupplierDataset();
                                    ds_supplier.SafeReadXml(datasetFile);
                                    // An empty supplier table or a missing date counts as
                                    // outdated, since there is nothing to compare.
                                    if (ds_supplier.Supplier.Count == 0)
                                    {
                                        updateAvailable = true;
                                        continue;
                                    }
                                    SupplierDataset.SupplierRow supplierRow = ds_supplier.Supplier[0];
                                    if (supplierRow.IsDatabaseDateNull())
                                    {
                                        updateAvailable = true;
                                        continue;
                                    }
                                    DateTime supplierdate = DateTime.Parse(supplierRow.DatabaseDate, CultureInfo.InvariantCulture, DateTimeStyles.None);
                                    // Only a strictly newer release date counts; equal dates mean
                                    // the installed copy is current.
                                    if (suppliersDates[guid] > supplierdate)
                                    {
                                        updateAvailable = true;
                                    }
                                }
                                catch
                                {
                                    updateAvailable = true; //dataset conversion error or something else - it needs updating
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
            }

            // An exception outside the per-supplier try ends the scan early and stores whatever
            // result had been reached so far.
            UpdateIsAvailable = updateAvailable;
        }

        /// <summary>
        /// Reads the build number from LatestSoftwareVersion.xml in the public data folder and
        /// flags an update when it is higher than the running version; a missing file, missing node
        /// or unparsable value leaves the flag unchanged.
        /// </summary>
        private void timer_checkforsoftwareupdate_Tick(object sender, EventArgs e)
        {
            if (!InformAboutSoftwareUpdates) return;
            if (SoftwareUpdateIsAvailable) return;

            string filePath = FileHelpers.PathCombine(Helpers.GetPublicSolritiaDataFolderPath(), "LatestSoftwareVersion.xml");
            if (System.IO.File.Exists(filePath))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(filePath);
                    XmlElement ele = (XmlElement)(doc.SelectSingleNode("versioninfo/latestversion/buildnumber"));
                    // Version compares component by component as numbers, so 2.4.10 counts as
                    // newer than 2.4.9, unlike a plain string comparison.
                    Version serverversion = Version.Parse(ele.InnerText);
                    Version localversion = SolriTiaVersion.GetVersion();
                    if (serverversion > localversion)
                    {
                        SoftwareUpdateIsAvailable = true;
                    }
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Creates the installed-suppliers file empty and the user settings file with one default
        /// Singles row when either is missing; existing files are left as they are.
        /// </summary>
        public static void CheckXmlFiles()
        {
            // check the xml files and repair them if needed
            string settingsxmlpath = ElreRia.Helpers.GetInstalledSuppliersDatasetPath();
            if (!File.Exists(settingsxmlpath))
            {
                InstalledSuppliersDataset ds = new InstalledSuppliersDataset();
                ds.WriteXml(settingsxmlpath);
            }

            settingsxmlpath = ElreRia.Helpers.GetUserSettingsDatasetPath();
            if (!File.Exists(settingsxmlpath))
            {
                UserSettings ds = new UserSettings();
                // updateSettingsFlags adds the same default row in memory when the settings file
                // has no rows.
                ds.Singles.AddSinglesRow(true, true, false, "", "", "", true, true, true, true, false, ElreRia.Helpers.GetArchiCADSolriTiaFolderPath(), "");

                ds.WriteXml(settingsxmlpath);
            }
        }

        /// <summary>
        /// Re-reads the user settings file on each call. A file without rows falls back to a
        /// default row that is not written back, and null fields keep the current static values.
        /// </summary>
        private void updateSettingsFlags()
        {
            string settingsxmlpath = ElreRia.Helpers.GetUserSettingsDatasetPath();
            UserSettings ds = new UserSettings();
            ds.SafeReadXml(settingsxmlpath, ReadXmlExtension.Mode.Ignore);
            if (ds.Singles.Count() == 0)
            {
                ds.Singles.AddSinglesRow(true, true, false, "", "", "", true, true, true, true, false, ElreRia.Helpers.GetArchiCADSolriTiaFolderPath(), "");
            }
            if (!(ds.Singles[0].IsInformAboutLibraryUpdatesAutomaticallyNull()))
            {
                InformAboutLibraryUpdates = ds.Singles[0].InformAboutLibraryUpdatesAutomatically;
            }
            if (!ds.Singles[0].IsInformAboutSoftwareUpdatesAutomaticallyNull())
            {
                InformAboutSoftwareUpdates = ds.Singles[0].InformAboutSoftwareUpdatesAutomatically;
            }

            // The one-minute timer is left running, so a later change to UseCentralizedDataStorage
            // is applied again on its next tick.
            timer_checkforlibraryupdates.IsEnabled = !UseCentralizedDataStorage;
            timer_checkforsoftwareupdate.IsEnabled = !UseCentralizedDataStorage;
            timer_getversionsfromserver.IsEnabled = !UseCentralizedDataStorage;

        }

        protected override void OnExit(ExitEventArgs e)
        {
            notifyIcon.Dispose(); //the icon would clean up automatically, but this is cleaner
            base.OnExit(e);
        }

        /// <summary>
        /// File list of the selected deployment, filled by UpdateSoftware and checked for null
        /// before downloading.
        /// </summary>
        List<string> Files;

        /// <summary>
        /// Progress window shown during UpdateSoftware, closed before each early return and before
        /// the new build is launched.
        /// </summary>
        DownloadingSoftwareUpdates windowDownloading;
    }
}
