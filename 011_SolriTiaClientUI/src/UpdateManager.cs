/*
 * Keeps locally installed data in step with an update server: supplier library files, shared web
 * UI files, classification data, material files and the software setup. The shared-data refreshers
 * each fetch a hash listing, compute SHA-256 for the local files, and download only missing or
 * mismatched files, skipping any path that resolves outside its target folder.
 * UpdateSupplierDatabase first updates a BuildUp library the supplier depends on, asks before
 * installing a new supplier, runs a pre-check on the files and downloads those whose MD5 differs.
 * It then records the supplier in the installed-suppliers dataset and runs updateDataFiles, unless
 * the call was a dependent update. The version methods compare a server version file with the
 * running build, and DownloadAndInstallLatestSetup fetches one deployment's files to a temp folder
 * and starts its launcher.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using SolriTia.UserManager;
using log4net;
using VeldeVo;
using ElreRia;
using System.Linq;
using SolriTia.ClientUI;
using DaldeVo;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using MyLibrary;

namespace SolriTia.ClientUI
{
    /// <summary>
    /// Instance members hold per-update state: the cancel flag, the downloader and the calling
    /// host. The shared-data, version and registration methods are static and need no instance.
    /// </summary>
    public class UpdateManager
    {
        /// <summary>
        /// Logger named after this class; only updateWebUIFolder and downloadWebUIFile write to it.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        // The registry value update_url (beside data_path) points the updater at another server,
        // e.g. http://127.0.0.1:8765/ for the web service's replacement.
        public static string UPDATE_URL = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\SOFTWARE\SolriTia\SolriTia", "update_url", "https://updates.example/php/updater/") as string;
        /// <summary>
        /// Reset to false at the start of each UpdateSupplierDatabase call and set to true only
        /// when the user cancels from the progress bar. After a false return, callers can use it to
        /// tell a cancel from other failures.
        /// </summary>
        public bool libraryUpdateCancelled;
        /// <summary>
        /// Created anew by each UpdateSupplierDatabase call and used for its per-file downloads;
        /// the version and setup methods build their own downloaders.
        /// </summary>
        private FileDownloader filedownloader;

        /// <summary>
        /// Read only when the lock pre-check reports wrong checksums, to choose the close-and-retry
        /// advice. The default OUTSIDE gets the generic message.
        /// </summary>
        public ConstsAndEnums.CADSoftware runFrom = ConstsAndEnums.CADSoftware.OUTSIDE;

        /// <summary>
        /// Sets the process-wide default proxy from user settings. Every later WebRequest and
        /// WebClient in this class, including those in the static methods, then uses it; static
        /// calls made before any instance exists use whatever default proxy was already set.
        /// </summary>
        public UpdateManager()
        {
            WebRequest.DefaultWebProxy = UserManagerHelpers.GetWebProxyFromSettings();
        }

        /// <summary>
        /// One JSON entry from the server, filled by JavaScriptSerializer through matching property
        /// names. The hash is compared with ordinal equality against a lowercase hex digest without
        /// dashes, so only a hash in that form can match.
        /// </summary>
        class FileIntegrityInfo
        {
            public string path { get; set; }
            public string hash { get; set; }
        }

        /// <summary>
        /// Listing returned for the web UI and material updates; the update loops walk its files
        /// list.
        /// </summary>
        class FileCollectionIntegrityInfo
        {
            public string masterHash { get; set; }
            public List<FileIntegrityInfo> files { get; set; }
        }

        /// <summary>
        /// Resolves both paths, collapsing any .. segments, and checks case-insensitively that the
        /// target starts with the base plus a trailing backslash. The appended separator stops a
        /// sibling such as C:\Data2 from matching base C:\Data. For example, C:\Data\..\Windows\x
        /// resolves to C:\Windows\x and gives false, so callers skip server-supplied entries that
        /// would land outside the target folder.
        /// </summary>
        private static bool IsPathInFolder(string baseFolder, string path)
        {
            string fullBase = System.IO.Path.GetFullPath(baseFolder + "\\");
            return System.IO.Path.GetFullPath(path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Fetches the web UI listing for this build and brings each listed file under the public
        /// data folder up to date. Returns false when the listing request fails, or at the first
        /// file download that fails, and leaves files downloaded before that point in place.
        /// </summary>
        private static bool updateWebUIFolder()
        {
            string version = SolriTiaVersion.GetVersionString();
            // The running version goes into the query, so the listing that comes back is the one
            // for this build.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(UPDATE_URL + "standalone_file_updater_version/getwebuifolderinfo.php?version=" + version);
            // Timeout is in milliseconds, so the request gives up after 15 seconds.
            request.Timeout = 15000;
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                string responseFromServer = ex.Message;
                _log.Error("Could not download version info: " + responseFromServer);
                return false;
            }
            string responseFromServer2 = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
            response.Close(); // frees the connection for the downloads below (Mono keeps it until then)
            
            FileCollectionIntegrityInfo collectionInfo = new JavaScriptSerializer().Deserialize<FileCollectionIntegrityInfo>(responseFromServer2);

            // One WebClient and one SHA256 instance are reused for every file in the listing.
            WebClient Client = new WebClient();
            System.Security.Cryptography.SHA256 mySHA256 = System.Security.Cryptography.SHA256.Create();
            string folderOnDisk = Helpers.GetPublicSolritiaDataFolderPath();
            // When the webUI folder already exists, each local file is hashed and only missing or
            // mismatched files are fetched. Otherwise every listed file is downloaded without
            // hashing.
            if(System.IO.Directory.Exists(folderOnDisk + "\\webUI"))
            {
                foreach(FileIntegrityInfo file in collectionInfo.files)
                {
                    bool downloadFile = true;

                    // The first backslash-separated segment of the server path is dropped and the
                    // rest goes under the data folder. For example, A\js\app.js maps to <data
                    // folder>\js\app.js.
                    string relativeFilePath = string.Join("\\", file.path.Split('\\').Skip(1));
                    string pathOnDisk = folderOnDisk + "\\" + relativeFilePath;
                    // Skipping an entry rather than failing lets the rest of the listing update
                    // even when one entry resolves outside the folder.
                    if (!IsPathInFolder(folderOnDisk, pathOnDisk))
                    {
                        continue;
                    }

                    if (File.Exists(pathOnDisk))
                    {
                        // The file is hashed from its start and closed before any download can
                        // overwrite it.
                        System.IO.FileStream localFile = new System.IO.FileStream(pathOnDisk, System.IO.FileMode.Open);
                        localFile.Position = 0;
                        byte[] hashValue = mySHA256.ComputeHash(localFile);
                        localFile.Close();

                        // The digest is turned into lowercase hex without dashes to match the
                        // server's form. For example, bytes 0A FF give "0A-FF" from BitConverter,
                        // which becomes "0aff".
                        if(BitConverter.ToString(hashValue).Replace("-", String.Empty).ToLower() == file.hash)
                        {
                            downloadFile = false;
                        }
                    }

                    if (downloadFile)
                    {
                        // The full server path, not the trimmed one, is escaped into the query, so
                        // its backslashes travel as %5C.
                        string downloadUrl = UPDATE_URL + "standalone_file_updater_version/getfile.php?filepath=" + Uri.EscapeDataString(file.path);
                        // Creates any missing parent folders so that DownloadFile can write the
                        // file; DownloadFile overwrites an existing file.
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(pathOnDisk));
                        // One failed file ends the web UI update with false, and updateDataFiles
                        // then stops before classifications and materials.
                        if (!downloadWebUIFile(Client, downloadUrl, pathOnDisk))
                            return false;
                    }
                }
            }
            else
            {
                // First install of the folder: no hashing, and every entry that stays inside the
                // data folder is fetched.
                foreach(FileIntegrityInfo file in collectionInfo.files)
                {
                    string downloadUrl = UPDATE_URL + "standalone_file_updater_version/getfile.php?filepath=" + Uri.EscapeDataString(file.path);
                    string relativeFilePath = string.Join("\\", file.path.Split('\\').Skip(1));
                    string pathOnDisk = folderOnDisk + "\\" + relativeFilePath;
                    if (!IsPathInFolder(folderOnDisk, pathOnDisk))
                    {
                        continue;
                    }
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(pathOnDisk));
                    if (!downloadWebUIFile(Client, downloadUrl, pathOnDisk))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only a WebException is turned into a logged false; any other exception from DownloadFile
        /// propagates to the caller.
        /// </summary>
        private static bool downloadWebUIFile(WebClient client, string downloadUrl, string pathOnDisk)
        {
            try
            {
                client.DownloadFile(downloadUrl, pathOnDisk);
                return true;
            }
            catch (WebException ex)
            {
                _log.Error("Could not download webUI file: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Compares the SHA-256 of the single ClassificationData.xml in the public data folder with
        /// the hash the server reports, and downloads a new copy when the two differ or the file is
        /// missing. Returns false only when the hash request fails. An exception from the download
        /// itself is not caught here and propagates to the caller.
        /// </summary>
        private static bool updateClassifications()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(UPDATE_URL + "standalone_classifications_updater/getclassificationhash.php");
            request.Timeout = 15000;
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch(WebException)
            {
                return false;
            }
            string responseFromServer = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
            response.Close(); // frees the connection for the downloads below (Mono keeps it until then)

            // The reply is a single JSON object with the same shape as one listing entry.
            FileIntegrityInfo info = new JavaScriptSerializer().Deserialize<FileIntegrityInfo>(responseFromServer);

            WebClient Client = new WebClient();

            System.Security.Cryptography.SHA256 mySHA256 = System.Security.Cryptography.SHA256.Create();

            string folderOnDisk = Helpers.GetPublicSolritiaDataFolderPath();

            bool downloadFile = true;
            

            string pathOnDisk = folderOnDisk + "\\ClassificationData.xml";

            // With no local file, downloadFile stays true and a copy is always fetched.
            if (File.Exists(pathOnDisk))
            {
                System.IO.FileStream localFile = new System.IO.FileStream(pathOnDisk, System.IO.FileMode.Open);
                localFile.Position = 0;
                byte[] hashValue = mySHA256.ComputeHash(localFile);
                localFile.Close();


                string LocalFileHash = BitConverter.ToString(hashValue).Replace("-", String.Empty).ToLower();
                string hashFromServer = info.hash;


                // Equal hashes leave the local file untouched.
                if (LocalFileHash == hashFromServer)
                {
                    downloadFile = false;
                }
            }

            if (downloadFile)
            {
                string downloadUrl = UPDATE_URL + "standalone_classifications_updater/getclassifications.php";
                // Creates the data folder on first use so that the download has somewhere to
                // write.
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(pathOnDisk));
                Client.DownloadFile(downloadUrl, pathOnDisk);
            }
            return true;
        }

        /// <summary>
        /// Follows the same hash-compare flow as updateWebUIFolder, but resolves paths under the
        /// parent of the materials Products folder. Returns false only when the listing request
        /// fails. A failed file download is caught, the loop moves on to the next file, and the
        /// method still returns true.
        /// </summary>
        private static bool updateMaterials()
        {
            // Both endpoints share UPDATE_URL. The version is appended to the check URL, and each
            // escaped listing path is appended to the file URL.
            string updateCheckUrl = UPDATE_URL + "standalone_materials_updater_version/getmaterialsinfo.php?version=";
            string updateFileUrl = UPDATE_URL + "standalone_materials_updater_version/getfile.php?filepath=";
            string version = SolriTiaVersion.GetVersionString();
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(updateCheckUrl + version);
            request.Timeout = 15000;
            HttpWebResponse response;
            // Unlike the web UI listing, any exception from this request gives false, and nothing
            // is logged.
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (Exception ex)
            {
                string responseFromServer = ex.Message;
                return false;
            }
            string responseFromServer2 = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
            response.Close(); // frees the connection for the downloads below (Mono keeps it until then)

            FileCollectionIntegrityInfo collectionInfo = new JavaScriptSerializer().Deserialize<FileCollectionIntegrityInfo>(responseFromServer2);

            WebClient Client = new WebClient();
            System.Security.Cryptography.SHA256 mySHA256 = System.Security.Cryptography.SHA256.Create();
            string folderOnDisk = Helpers.GetMaterialsPath(Helpers.MaterialsPaths.Products, true);
            // Targets are built under the parent, so a trimmed listing path has to name the
            // subfolder itself. For example, parent P and trimmed path Products\x.xml give
            // P\Products\x.xml.
            string folderParent = System.IO.Path.GetDirectoryName(folderOnDisk);

            // The existence of the Products folder, not of its parent, decides between
            // hash-checking and downloading everything.
            if(System.IO.Directory.Exists(folderOnDisk))
            {
                foreach(FileIntegrityInfo file in collectionInfo.files)
                {
                    bool downloadFile = true;
                    string relativeFilePath = string.Join("\\", file.path.Split('\\').Skip(1));
                    string pathOnDisk = folderParent + "\\" + relativeFilePath;
                    // The check is made against the parent, so entries for sibling folders next to
                    // Products are also accepted.
                    if (!IsPathInFolder(folderParent, pathOnDisk))
                    {
                        continue;
                    }

                    if (File.Exists(pathOnDisk))
                    {
                        System.IO.FileStream localFile = new System.IO.FileStream(pathOnDisk, System.IO.FileMode.Open);
                        localFile.Position = 0;
                        byte[] hashValue = mySHA256.ComputeHash(localFile);
                        localFile.Close();

                        if(BitConverter.ToString(hashValue).Replace("-", String.Empty).ToLower() == file.hash)
                        {
                            downloadFile = false;
                        }
                    }

                    if (downloadFile)
                    {
                        string downloadUrl = updateFileUrl + Uri.EscapeDataString(file.path);
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(pathOnDisk));
                        // Failures are caught per file, so one bad file does not stop the rest of
                        // the listing.
                        try
                        {
                            Client.DownloadFile(downloadUrl, pathOnDisk);
                        }
                        catch(Exception ex)
                        {
                            string s = ex.Message;
                        }
                    }
                }
            }
            else
            {
                // First install: every entry that stays under the parent folder is downloaded,
                // with per-file failures caught.
                foreach(FileIntegrityInfo file in collectionInfo.files)
                {
                    string downloadUrl = updateFileUrl + Uri.EscapeDataString(file.path);
                    string relativeFilePath = string.Join("\\", file.path.Split('\\').Skip(1));
                    string pathOnDisk = folderParent + "\\" + relativeFilePath;
                    if (!IsPathInFolder(folderParent, pathOnDisk))
                    {
                        continue;
                    }
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(pathOnDisk));
                    try
                    {
                        Client.DownloadFile(downloadUrl, pathOnDisk);
                    }
                    catch(Exception ex)
                    {
                        string s = ex.Message;
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Updates library datafiles from central web server repository.
        /// </summary>
        /// <param name="supplierguid"></param>
        /// <param name="suppliername"></param>
        /// <param name="dependentUpdate">If true, update will not update common data files (like webUI folder) or dll:s. This is to prevent infinite loop of updates</param>
        /// <returns></returns>
        public bool UpdateSupplierDatabase(string supplierguid, string suppliername, bool dependentUpdate = false, bool silentMode = false)
        {
            // Cleared on entry so that a cancel from an earlier call on this instance does not
            // carry over into this one.
            libraryUpdateCancelled = false;

            // The GUID check comes first because IsBuildUpEnabledSupplier is true for the BuildUp
            // GUID itself; without it, the BuildUp update would recurse into itself.
            if(supplierguid != SystemExtension.BuildUpSupplierGUID)
            {
                if(IsBuildUpEnabledSupplier(supplierguid))
                {
                    // The dependency is updated with dependentUpdate true, so only the outer call
                    // refreshes the shared data files, and silentMode is passed along. A failed
                    // dependency fails the whole call. The recursive call runs on this same
                    // instance, so it sets filedownloader and libraryUpdateCancelled before the
                    // outer update replaces them.
                    if(UpdateSupplierDatabase(SystemExtension.BuildUpSupplierGUID, "BuildUp", true, silentMode) == false)
                    {
                        return false;
                    }
                }
            }
            // Every return from this point on closes the progress bar first.
            ProgressBar PB = new ProgressBar();
            PB.setTopLabel("Updating library " + suppliername, true);

            // A fresh downloader for each call, created with this build's version string.
            filedownloader = new FileDownloader(SolriTiaVersion.GetVersionString());

            PB.text("Updating library metadata", true);
            
            bool installingsupplier = false;

            //check if we try to download a supplier that user does not have yet
            string supplierfile = Helpers.GetSupplierDatasetPath(supplierguid);
            // A missing local supplier dataset means this is a first install, which needs the
            // user's consent.
            if (!System.IO.File.Exists(supplierfile))
            {
                installingsupplier = true;
                // The progress bar is hidden while the modal consent dialog is open and shown
                // again after it closes.
                PB.Hide();
                //generate an information dialog to ask confirmation for the user to install a new supplier
                InstallSupplierDatabase UI = new InstallSupplierDatabase(supplierguid);
                UI.ShowDialog();
                PB.Show();
                PB.text("Updating library metadata", true);

                // If the user declines, the method returns false before anything is registered,
                // downloaded or recorded.
                if (!UI.UserAgreed) 
                {
                    PB.close();
                    return false; //do nothing if user wants to cancel installation
                }
            }


            bool buildWorkingFolder = false;
            // A registry value of 1 adds useworkingfolder=true to each file URL below; the default
            // of 0 is used when the value is absent.
            if ((int)RegistryHelpers.ReadRegistryValue("hkey_local_machine\\SOFTWARE\\SolriTia\\SolriTia", "download_workingfolder", 0) == 1) // User wants to update the working folder
            {
                buildWorkingFolder = true;
            }

            // A new install is registered with the server under the signed-in user's URL-encoded
            // email. The registration result does not affect the rest of the update.
            if (installingsupplier)
            {
                //register new user-supplier databse in server
                UpdateManager.registerUserDatabase(WebHelpers.URLEncode(ClientLogInController.GetUserEmail(), false, false), supplierguid);
                // The bar stays hidden until the pre-check passes and is shown again before the
                // per-file loop.
                PB.Hide();
            }

            string orguserName = "";
            // The current user name is passed to the pre-check below.
            UserManagerHelpers.GetCurrentUser(out orguserName);

            // The cancel exception thrown in the loop, and any exception other than the
            // pre-check's own type, reach the outer catch, which closes the bar and returns false.
            try
            {

                try
                {
                    //check that files are downloadable. Just checks that they dont throw exceptions in FileStream (are not locked).
                    ElreRia.Helpers.DownloadSupplierDatabaseCheckFilesNotLocked(supplierguid, buildWorkingFolder, true, orguserName, PB);
                }
                catch(ElreRia.Helpers.DownloadSupplierDatabaseException ex)
                {
                    // The error text is the exception message, followed by advice for wrong
                    // checksums. Each of the three listed CAD host values gets "Close <host name>
                    // and update...", and any other runFrom value gets the generic line.
                    PB.Close();
                    string msg = ex.Message + "\n";
                    if (ex.Cause == Helpers.DownloadSupplierDatabaseException.ECause.Checksums_are_wrong)
                    {
                        switch (runFrom)
                        {
                            case ConstsAndEnums.CADSoftware.AUTOCAD:
                            case ConstsAndEnums.CADSoftware.INVENTOR:
                            case ConstsAndEnums.CADSoftware.REVIT:
                                msg += "Close " + runFrom.ToString() + " and update the library from SolriTia Manager.";
                                break;
                            default:
                                msg += "Please close and update from SolriTia Manager.";
                                break;
                        }
                    }
                    // silentMode suppresses only this message; the error boxes further down are
                    // shown regardless.
                    if(silentMode == false)
                    {
                        System.Windows.MessageBox.Show(msg, "Update was unsuccessful", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }

                    return false;
                }


                // Platforms excluded for this supplier; files of matching types are skipped in the
                // loop.
                List<string> excludedParameterSets = Helpers.GetExcludedPlatforms(supplierguid);
                
                // Open UI window again. This is EVIL
                PB.Show();

                PB.label("Downloading:", true);

                SupplierDataset supplierData = new SupplierDataset();
                // The rows of the dataset's Files table drive the loop, and each row carries a
                // file GUID and an expected MD5.
                supplierData.SafeReadXml(supplierfile, ElreRia.ReadXmlExtension.Mode.MStreamEncoded);

                string download_path = Helpers.GetWebAddress(Helpers.WebMethods.DownloadSupplier);
                // An empty address stops the update before any file is downloaded.
                if (download_path == "")
                {
                    PB.close();
                    System.Windows.MessageBox.Show("Could not connect to SolriTia web server. Check your connection", "No connection", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
                int count = 0;
                foreach (SupplierDataset.FilesRow row in supplierData.Files)
                {

                    bool shouldDownload = false;

                    count++;

                    // count is 1-based, so the last row reports Files.Count of Files.Count.
                    PB.tick(count, supplierData.Files.Count, false, true);

                    // Cancel is checked once per row, before that row is downloaded. The exception
                    // goes to the outer catch, which returns false while libraryUpdateCancelled
                    // stays true.
                    if (PB.cancelled)
                    {
                        libraryUpdateCancelled = true;
                        PB.Close();
                        throw new Exception("Update was cancelled by user");
                    }
                    string ondiskpath = Helpers.GetFullFilePathOnDisk(supplierData, row.GUID);

                    // A missing file, or one whose MD5 differs from the row's, is downloaded; a
                    // file with an equal hash is left alone.
                    if (!File.Exists(ondiskpath))
                    {
                        shouldDownload = true;
                    }
                    else
                    {
                        string hash = FileHelpers.GetMD5HashFromFile(ondiskpath);

                        if (row.MD5Hash != hash)
                        {
                            shouldDownload = true;
                        }
                    }

                    // Exclusion is evaluated only for files already marked for download, and only
                    // when something is excluded.
                    if(shouldDownload && excludedParameterSets.Count > 0)
                    {
                        //dont download anything that is defined in the excludedParameterSets list.
                        SupplierDataset.AttachmentsRow attach = supplierData.Attachments.FirstOrDefault(attachmentRow => attachmentRow.FileGUID.Equals(row.GUID));
                        // The type comes from the first attachment row for this file GUID. With no
                        // attachment or an empty type, the file is downloaded anyway.
                        string fileType = attach?.FileTypeGUID;
                        if(!String.IsNullOrEmpty(fileType))
                        {
                            // Each excluded marker maps to a set of file types, and the loop stops
                            // once one marker has excluded the file. For example, with only
                            // _pdfRow excluded, a Filetype_pdf file is skipped while a
                            // Filetype_dwg file is still fetched.
                            foreach(string exPara in excludedParameterSets)
                            {
                                if(!shouldDownload)
                                {
                                    break;
                                }
                                if(exPara == "_acadRow")
                                {
                                    if (fileType == "Filetype_dwg" || fileType == ("Filetype_dxf"))
                                    {
                                        shouldDownload = false;
                                    }
                                }
                                else if(exPara == "_revitRow")
                                {
                                    // _revitRow matches by prefix, so any type that starts with
                                    // one of these three prefixes is excluded. The other markers
                                    // need exact matches.
                                    if (fileType.StartsWith("Filetype_rfa") || fileType.StartsWith("Filetype_rvt") || fileType.StartsWith("Filetype_revit"))
                                    {
                                        shouldDownload = false;
                                    }
                                }
                                else if(exPara == "_pdfRow")
                                {
                                    if (fileType == "Filetype_pdf")
                                    {
                                        shouldDownload = false;
                                    }
                                }
                                else if(exPara == "_sketchupRow")
                                {
                                    if (fileType == "Filetype_skp")
                                    {
                                        shouldDownload = false;
                                    }
                                }
                                else if(exPara == "_teklaRow")
                                {
                                    if(fileType == "Filetype_teklaitemuel" || fileType == "Filetype_teklaprofile")
                                    {
                                        shouldDownload = false;
                                    }
                                }
                            }
                        }
                    }



                    if (shouldDownload)
                    {
                        // The server selects the file by supplier GUID and file GUID, and the
                        // working-folder flag is added only when the registry setting is on.
                        string url = download_path + "?supplierguid=" + supplierguid + "&fileguid=" + row.GUID;
                        if (buildWorkingFolder)
                        {
                            url += "&useworkingfolder=true";
                        }
                        
                        bool downloadOk = false;
                        
                        // A file gets up to five attempts; for example, a file that fails twice
                        // and then succeeds takes three calls.
                        for (int retry = 0; retry < 5; retry++)
                        {
                            downloadOk = filedownloader.DownloadFile(url, ondiskpath, false, "", null, "");
                            if (downloadOk)
                                break;
                        }

                        // After five failures the update stops. Files already downloaded stay in
                        // place, and the installed-suppliers dataset is not written.
                        if (!downloadOk)
                        {
                            PB.close();
                            System.Windows.MessageBox.Show("File download was unsuccessful", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            return false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The supplier name is shown in a WinForms box whose owner is a new TopMost form,
                // which keeps the box above other windows.
                PB.close();
                System.Windows.Forms.MessageBox.Show(new Form { TopMost = true }, "Error downloading database: " + suppliername);
                return false;
            }


            //write installed suppliers dataset
            string datasetpath = Helpers.GetInstalledSuppliersDatasetPath();

            // The installed-suppliers dataset is read, changed and written back only after every
            // file step has succeeded.
            InstalledSuppliersDataset installedSuppliers = new InstalledSuppliersDataset();
            installedSuppliers.SafeReadXml(datasetpath, ElreRia.ReadXmlExtension.Mode.MStreamEncoded);

            bool installedsupplierexists = false;

            foreach(InstalledSuppliersDataset.InstalledSuppliersRow row in installedSuppliers.InstalledSuppliers)
            {
                // Rows with a null SupplierGUID are skipped, because reading a null column of a
                // typed DataSet throws.
                if (row.IsSupplierGUIDNull())
                    continue;

                // Only the first matching row is flagged IsNewUI; a supplier with no row gets a
                // new one with a fresh GUID below.
                if (row.SupplierGUID == supplierguid)
                {
                    installedsupplierexists = true;
                    row.IsNewUI = true;
                    break;
                }

            }
            if (!installedsupplierexists)
            {
                installedSuppliers.InstalledSuppliers.AddInstalledSuppliersRow(Helpers.CreateGUID(), supplierguid, 0, "", 0, true, "", "");
            }


            installedSuppliers.WriteXml(datasetpath);

            // The outermost call refreshes the shared data files, and its result does not change
            // this method's return value.
            if(!dependentUpdate)
                updateDataFiles();
            PB.close();
            return true;
        }

        /// <summary>
        /// Check if some other supplier has a dependancy.
        /// Currently only BuildUp can be a dependancy like this. Check if supplier guid has the buildup file.
        /// If supplier is instlled it will be in DefaultConfigurations.xml that we check here.
        /// </summary>
        /// <param name="supplierGuid"></param>
        /// <returns></returns>
        public static bool IsBuildUpEnabledSupplier(string supplierGuid)
        {
            // The BuildUp library counts as enabled for itself, which is why
            // UpdateSupplierDatabase checks the GUID before recursing.
            if(supplierGuid == SystemExtension.BuildUpSupplierGUID)
            {
                return true;
            }
            // Any other supplier is enabled when its installed files contain
            // BuildUp\DefaultConfigurations.xml, so a supplier that is not installed yet reads as
            // not enabled.
            string buildUpFile = Path.Combine(Helpers.GetSupplierFilesPath(supplierGuid), "BuildUp", "DefaultConfigurations.xml");
            if(File.Exists(buildUpFile))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refreshes the web UI files, the classifications and the materials in that order,
        /// stopping at the first step that returns false. A testmode.txt file in the public data
        /// folder turns the whole refresh off and makes the method return false.
        /// </summary>
        public static bool updateDataFiles()
        {
            if (File.Exists(VeldeVo.FileHelpers.PathCombine(Helpers.GetPublicDataFolderPath("SolriTia", "SolriTia"), "testmode.txt")))
            {
                return false;
            }
            if (!UpdateManager.updateWebUIFolder())
            {
                return false;
            }
            if (!UpdateManager.updateClassifications())
            {
                return false;
            }
            if (!UpdateManager.updateMaterials())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the build number from the cached LatestSoftwareVersion.xml. A missing file,
        /// unreadable XML, missing node or unparseable number all give 0.0, which is never greater
        /// than any Version, so a failed read never reports an update.
        /// </summary>
        public static Version GetSoftwareVersionFromFile()
        {
            try
            {
                string filepath = FileHelpers.PathCombine(Helpers.GetPublicSolritiaDataFolderPath(), "LatestSoftwareVersion.xml");
                if(System.IO.File.Exists(filepath))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(filepath);

                    string bNumber = doc.SelectSingleNode("versioninfo/latestversion/buildnumber").InnerText;
                    try
                    {
                        return Version.Parse(bNumber);
                    }
                    catch
                    {
                        return new Version(0, 0);
                    }
                }else
                {
                    return new Version(0, 0);
                }
            }
            catch
            {
                return new Version(0, 0);
            }
        }

        /// <summary>
        /// Downloads versioninfo.xml for this OS's bitness into LatestSoftwareVersion.xml and
        /// returns whether that download succeeded. An empty server address or any exception gives
        /// false.
        /// </summary>
        public static bool GetSoftwareVersionFileFromServer()
        {
            try
            {

                string apiadr = Helpers.GetWebAddress(Helpers.WebMethods.LatestSoftwareVersion);
                if (apiadr == "")
                {
                    return false;
                }
                string destPath = FileHelpers.PathCombine(Helpers.GetPublicSolritiaDataFolderPath(), "LatestSoftwareVersion.xml");

                // 32-bit Windows reads from the solritiax86 folder on the server; any other OS
                // reads from solritia.
                string dir = "solritia";
                if (!Environment.Is64BitOperatingSystem)
                {
                    dir = "solritiax86";
                }

                string userName = "";
                UserManagerHelpers.GetCurrentUser(out userName);
                FileDownloader fd = new FileDownloader(SolriTiaVersion.GetVersionString());
                if (fd.DownloadFileDirectly(apiadr + "/" + dir + "/versioninfo.xml", destPath)) return true;

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Optionally shows a dialog while it fetches versioninfo.xml from the solritia folder,
        /// whatever the OS bitness, and compares its build number with currentversion. Returns true
        /// only when the server version parses and is strictly greater; every failure returns
        /// false. If the download fails but an earlier LatestSoftwareVersion.xml exists, that
        /// earlier file is compared instead.
        /// </summary>
        public static bool CheckForSoftwareUpdates(bool opendialog, Version currentversion)
        {
            
            
            CheckForUpdates UI = null;
            if (opendialog)
            {
                UI = new CheckForUpdates();
                UI.Show();
            }
            bool update = false;
            try
            {
                
                string apiadr = Helpers.GetWebAddress(Helpers.WebMethods.LatestSoftwareVersion);
                if (apiadr == "")
                {
                    if (UI != null)
                        UI.Close();
                    return false;
                }
                string destPath = FileHelpers.PathCombine(Helpers.GetPublicSolritiaDataFolderPath(), "LatestSoftwareVersion.xml");

                string userName = "";
                UserManagerHelpers.GetCurrentUser(out userName);
                FileDownloader fd = new FileDownloader(SolriTiaVersion.GetVersionString());
                fd.DownloadFileDirectly(apiadr + "/solritia/versioninfo.xml", destPath);
                if (System.IO.File.Exists(destPath))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(destPath);

                    string serverversion = doc.SelectSingleNode("versioninfo/latestversion/buildnumber").InnerText;
                    try
                    {
                        Version serverV = System.Version.Parse(serverversion);
                        Version softwareV = currentversion;
                        // For example, server 2.1.0 against current 2.0.5 gives true, while equal
                        // versions give false.
                        if (serverV > softwareV)
                        {
                            update = true;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception)
            {

            }
            // The dialog is closed here on every path except the early return, which closes it
            // itself.
            if (UI != null) 
                UI.Close();
            return update;
        }

        /// <summary>
        /// The main window's answer to the bridge's requestLibraryVersionCheck or requestSoftwareVersionCheck,
        /// which its pollLibraryVersion / pollSoftwareVersion hand to the page: a library has an update when
        /// the SolriTia dataset dates it later than its installed database; the software, when the latest
        /// build on the server is newer than this one.
        /// </summary>
        public static void CheckVersion(ObjectForScripting bridge, SolriTiaDataset solritiadataset, ActionInformation info)
        {
            // For the library check, info.Data holds the supplier GUID. An update is reported only
            // when the supplier row exists and has a DatabaseDate, and that date, parsed with the
            // invariant culture, is later than the installed dataset's date.
            if (info.Action == ActionInformation.Actions.CheckLibraryVersion)
            {
                SolriTiaDataset.SuppliersRow supplier = solritiadataset.Suppliers.FindByGUID(info.Data);
                bool libraryUpdate = supplier != null && !supplier.IsDatabaseDateNull()
                    && DateTime.Parse(supplier.DatabaseDate, CultureInfo.InvariantCulture) > Helpers.GetDatabaseDateFast(Helpers.GetSupplierDatasetPath(info.Data));
                bridge.libraryUpdateAvailable = libraryUpdate ? ObjectForScripting.BoolRequestStatus.True : ObjectForScripting.BoolRequestStatus.False;
            }
            else
            {
                // Any other action is treated as a software check. && short-circuits, so when the
                // version file cannot be fetched, no cached file is read and the answer is False.
                bool softwareUpdate = GetSoftwareVersionFileFromServer() && GetSoftwareVersionFromFile() > SolriTiaVersion.GetVersion();
                bridge.softwareUpdateAvailable = softwareUpdate ? ObjectForScripting.BoolRequestStatus.True : ObjectForScripting.BoolRequestStatus.False;
            }
        }

        /// <summary>
        /// Sends the email and supplier GUID as query values to the registration address and
        /// returns true once any response arrives. The status code is read but does not change the
        /// result. Any error gives false, including a non-success status, which GetResponse throws
        /// as a WebException. useremail is expected to be URL-encoded already, as
        /// UpdateSupplierDatabase passes it.
        /// </summary>
        public static bool registerUserDatabase(string useremail, string supplierguid)
        {
            string apiadr = Helpers.GetWebAddress(Helpers.WebMethods.RegisterUser);
            if (apiadr == "")
            {
                return false;
            }


            try
            {
                // Timeout of 60 seconds, four times the data-file requests.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(apiadr + "?email=" + useremail + "&supplier=" + supplierguid);
                request.Timeout = 60000;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                HttpStatusCode status = response.StatusCode;
                response.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds this build's entry in deployments.xml for the OS bitness, downloads each listed
        /// file into %TEMP%\solritia\&lt;build&gt;, and starts the entry's launcher without waiting
        /// for it. Stops with a message when the server cannot be reached or no deployment matches.
        /// It also stops when the launcher path leaves the temp folder or the launcher is smaller
        /// than 10485760 bytes.
        /// </summary>
        public void DownloadAndInstallLatestSetup()
        {
            // Opens "Please wait while SolriTia is downloading" dialog
            DownloadingWindow UI = new DownloadingWindow();
            UI.Show();
            List<string> fileList = null; //Lista over filer som skall laddas ner
            string launcherPath = "";
            string serverAddress = Helpers.GetWebAddress(Helpers.WebMethods.LatestSoftwareVersion);
            // || short-circuits, so the version file is not fetched when there is no address.
            if (serverAddress == "" || !GetSoftwareVersionFileFromServer())
            {
                MsgBox.Show("Could not update the software", "Connection problem", "Help online|" + Helpers.GetSolriTiaPageURL(null, Helpers.PageURLs.DownloadingProductsHelp));
                UI.Close();
                return;
            }

            // The build number comes from Version.ToString and must equal a deployment's
            // buildnumber text exactly. For example, 3.02.1 in the version file becomes 3.2.1 and
            // would not match a deployment written as 3.02.1.
            string buildnumber = GetSoftwareVersionFromFile().ToString();



            string dir = "solritia";
            if (!Environment.Is64BitOperatingSystem)
            {
                dir = "solritiax86";
            }

            //Hämtar alla filer för setupbuilden som skall laddas ner
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serverAddress + "/" + dir + "/deployments.xml");
                request.Timeout = 60000;
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    StreamReader reader = new StreamReader(response.GetResponseStream());
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);

                    XmlElement el = (XmlElement)doc.SelectSingleNode("solritia/deployments");
                    if (el != null)
                    {
                        // fileList is recreated for every deployment with a matching build number,
                        // so the last matching entry's files are the ones downloaded.
                        foreach (XmlNode deployment_node in el.ChildNodes)
                        {
                            if (deployment_node.SelectSingleNode("buildnumber").InnerText == buildnumber)
                            {
                                XmlNode filelist = deployment_node.SelectSingleNode("files");
                                fileList = new List<string>();
                                if (filelist != null)
                                {
                                    foreach (XmlNode file_node in filelist.ChildNodes)
                                    {
                                        //Lägg till filen i listan över saker som skall laddas ner
                                        fileList.Add(file_node.InnerText);
                                    }
                                }
                                //Plocka reda på hur setupen skall starta
                                XmlNode launcher_node = deployment_node.SelectSingleNode("launch");
                                if (launcher_node != null)
                                {
                                    launcherPath = launcher_node.InnerText;
                                }
                            }
                        }
                    }
                    response.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged here; the check below treats the resulting missing list
                // or launcher as a failure.
                CommonHelpers.WriteLogLine(ex.Message, true);
            }


            if (fileList == null || launcherPath == "") // Helt kurat - så kör vi inte
            {
                System.Windows.MessageBox.Show("Could not load the new version", "SolriTia", MessageBoxButton.OK, MessageBoxImage.Hand);
                UI.Close();
                return;
            }
            //Vi kan börja med att ladda hem filerna till temp-mappen i windows
            string tempdir = System.IO.Path.GetTempPath();
            // Ensures exactly one separator before the subfolder, so C:\Temp and C:\Temp\ both
            // give C:\Temp\solritia\<build>.
            if (!tempdir.EndsWith("\\"))
            {
                tempdir += "\\";
            }
            tempdir = tempdir + "solritia\\" + buildnumber; //Ska vi vara på det säkra sidan döper vi den unik


            FileDownloader fd = new FileDownloader(SolriTiaVersion.GetVersionString());

            // Status events pump the WinForms message loop, which lets the dialog repaint during
            // the synchronous downloads.
            fd.OnFileDownloadStatusChanged += filedownloader_OnFileDownloadStatusChanged;

            foreach (string item in fileList)
            {
                // Server items use slashes, which become backslashes on disk and slashes again in
                // the URL. For example, bin/setup.exe is saved as <tempdir>\bin\setup.exe and
                // fetched from .../deployments/<build>/bin/setup.exe.
                string itemPathOnDisk = (tempdir + "\\" + item).Replace("/", "\\");
                if (!IsPathInFolder(tempdir, itemPathOnDisk))
                {
                    continue;
                }
                fd.DownloadFileDirectly(serverAddress + "/" + dir + "/deployments/" + buildnumber + "/" + item.Replace("\\", "/"), itemPathOnDisk);
            }
            UI.Close();

            //Nu börjar vi med att starta filen, men först sätter vi ihop launcher strängen
            string launcher = "\"" + tempdir + "\\" + launcherPath.Replace("/", "\\") + "\"";


            //Kolla felsäkerheten lite savl
            string launcherPathFull = tempdir + "\\" + launcherPath.Replace("/", "\\");
            // The launcher must also resolve inside the temp build folder; otherwise nothing is
            // started.
            if (!IsPathInFolder(tempdir, launcherPathFull))
            {
                System.Windows.MessageBox.Show("Could not load the new version", "SolriTia", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(launcherPathFull);
                // If the file cannot be inspected, the exception is caught and the launch goes
                // ahead.
                if (fi.Length < 10485760)
                {
                    System.Windows.MessageBox.Show("Could not load the new version", "SolriTia", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }
            catch
            {

            }

            // The path is wrapped in quotes, and the method returns as soon as the process has
            // been started.
            System.Diagnostics.Process.Start(launcher);
        }

        /// <summary>
        /// Updates a supplier's custom library copy through MyLib. This happens only when a custom
        /// installed-suppliers dataset exists, centralized data path mode is off, and the dataset
        /// has a row for the supplier; otherwise the method does nothing.
        /// </summary>
        public void UpdateMyLibSupplierDatabase(string supplierGUID)
        {
            new SolriTiaDataset();
            InstalledSuppliersDataset installedSuppliers = new InstalledSuppliersDataset();

            bool useCentralizedDataPath = false;

            ClientSettings settings = new ClientSettings();
            string settingsPath = ElreRia.Helpers.GetClientSettingsDatasetPath();
            if (File.Exists(settingsPath))
            {
                settings.SafeReadXml(settingsPath, ElreRia.ReadXmlExtension.Mode.MStreamEncoded);
                // Only the first Singles row is read. The null check comes first because reading a
                // null typed column throws, and only a stored true turns centralized mode on.
                useCentralizedDataPath = !settings.Singles[0].IsUseCentralizedDataPathNull() && settings.Singles[0].UseCentralizedDataPath;
            }

            string pathInstalledSuppliersCustom = ElreRia.Helpers.GetCustomInstalledSuppliersDatasetPath(true);
            if (File.Exists(pathInstalledSuppliersCustom) && !useCentralizedDataPath) //MyLib does not work with station mode (YET)
            {
                installedSuppliers.SafeReadXml(pathInstalledSuppliersCustom, ElreRia.ReadXmlExtension.Mode.FileStream);
                var suppliers = installedSuppliers.InstalledSuppliers.Cast<InstalledSuppliersDataset.InstalledSuppliersRow>()
                    .Where(supplier => supplier.SupplierGUID.Equals(supplierGUID));
                if (suppliers.Any())
                {
                    // When several rows share the GUID, the first row's CustomLibraryPath is used
                    // as the destination.
                    string destination = suppliers.First().CustomLibraryPath;

                    MyLib ML = new MyLib();

                    ML.UpdateLibrary("", destination, supplierGUID);
                }
            }
        }

        #region filedownloader func
        /// <summary>
        /// Attached in DownloadAndInstallLatestSetup; it ignores the event data and only processes
        /// pending window messages.
        /// </summary>
        private void filedownloader_OnFileDownloadStatusChanged(object sender, FileDownloader.FileDownloadStatusEventArgs e)
        {

            System.Windows.Forms.Application.DoEvents();
        }
        #endregion
    }
}
