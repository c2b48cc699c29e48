/*
 * A command-line helper that refreshes local product files from the vendor's web servers, choosing
 * its job from the first argument. Main first sets the default web proxy from the user settings
 * and then runs one of three commands. "software" downloads the latest version info, "libraries"
 * checks the local library dataset against a published MD5 hash and downloads it again if needed,
 * and "datafiles" runs the data-file update. The "libraries" command always ends with the
 * data-file update as well, which writes its result to the console.
 */
using log4net;
using SolriTia.UserManager;
using System;
using Helpers = ElreRia.Helpers;
using FileHelpers = VeldeVo.FileHelpers;
using FileDownloader = VeldeVo.FileDownloader;
using ProdLibVersion = VeldeVo.SolriTiaVersion;
using RegistryHelpers = VeldeVo.RegistryHelpers;
using System.IO;
using ElreRia;

namespace UpdateChecker
{
    internal static class Program
    {
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        [STAThread]
        public static void Main(string[] args)
        {

            try
            {
                // The proxy is set before any command runs, so every download step that follows
                // can use it; if the lookup throws, no command runs.
                System.Net.WebRequest.DefaultWebProxy = UserManagerHelpers.GetWebProxyFromSettings();
                if (args.Length > 0)
                {
                    // Only the first argument is read, and lowercasing it makes the match
                    // case-insensitive; a missing or unknown argument does nothing and the program
                    // exits.
                    var arg = args[0].ToLower();
                    switch (arg)
                    {
                        case "libraries":
                            getLibraryVersionsFile();
                            break;
                        case "software":
                            getSoftwareVersionFile();
                            break;
                        case "datafiles":
                            updateDataFiles();
                            break;
                        default:
                            break;
                    }
                }

            }
            catch
            {
                // The command methods catch their own exceptions, so this handler mostly sees
                // failures from the proxy setup.
                _log.Error("Failed to update files");
            }

        }

        private static void getSoftwareVersionFile()
        {
            try
            {
                var webaddress = Helpers.GetWebAddress(Helpers.WebMethods.LatestSoftwareVersion);
                // If no address is configured for this method, nothing is downloaded.
                if (webaddress == "")
                {
                    return;
                }
                var softwareFile = FileHelpers.PathCombine(Helpers.GetPublicSolritiaDataFolderPath(), "LatestSoftwareVersion.xml");
                var downloaderName = "solritia";
                // On a 32-bit OS the version info comes from the solritiax86 folder instead of
                // solritia.
                if (!System.Environment.Is64BitOperatingSystem)
                {
                    downloaderName = "solritiax86";
                }
                FileDownloader downloader = new FileDownloader(ProdLibVersion.GetVersionString());
                // On a 64-bit OS the file is fetched from <address>/solritia/versioninfo.xml and
                // saved as LatestSoftwareVersion.xml in the public data folder.
                downloader.DownloadFileDirectly(webaddress + "/" + downloaderName + "/" + "versioninfo.xml", softwareFile);
            }
            catch
            { }
        }
        private static void getLibraryVersionsFile()
        {
            try
            {
                Helpers.GetAddressFile();
                bool workFolder = false;
                // Only a stored value of 1 turns on the working-folder download; if the value is
                // not an int, the cast throws and the whole library check is skipped.
                if ((int) RegistryHelpers.ReadRegistryValue("hkey_local_machine\\SOFTWARE\\SolriTia\\SolriTia", "download_workingfolder", 0) == 1)
                {
                    workFolder = true;
                }
                var userlevel = "";
                UserManagerHelpers.GetCurrentUser(out userlevel);
                bool needRedownload = false;
                var infoaddress = Helpers.GetSolriTiaDatasetPath();
                // A missing dataset always triggers a download; otherwise any mismatch between the
                // local file's MD5 and the published hash text triggers one.
                if (!File.Exists(infoaddress))
                {
                    needRedownload = true;
                }
                else
                {
                    // The registry value downloads_server (beside data_path) points the hash file at
                    // another server, e.g. the web service's replacement on this machine.
                    var downloadsServer = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\SOFTWARE\SolriTia\SolriTia", "downloads_server", "https://www.vendor-downloads.example") as string;
                    var md5OnWeb = FileDownloader.DownloadFileContentAsString(downloadsServer + "/downloads/prodlib/prodlibdatahash.txt");
                    var md5InPlace = FileHelpers.GetMD5HashFromFile(infoaddress);
                    if (md5InPlace != md5OnWeb)
                    {
                        needRedownload = true;
                    }
                }
                if (needRedownload)
                {
                    // Each of up to five attempts downloads the file and then parses it, and the
                    // loop stops at the first attempt that parses; if all five fail, execution
                    // continues silently.
                    for (int i = 0; i < 5; i++)
                    {
                        Helpers.GetDatabaseFile("SolriTia", "SolriTia", workFolder, true, userlevel, null, "");
                        // Each attempt uses a fresh dataset, so a failed parse leaves nothing
                        // behind for the next one.
                        var dataset = new ElreRia.SolriTiaDataset();

                        try
                        {
                            dataset.SafeReadXml(infoaddress);
                            break;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
            }
            catch
            { }
            // This call sits outside the try, so the data-file update runs even when the library
            // check fails.
            updateDataFiles();
        }

        private static void updateDataFiles()
        {
            try
            {
                Console.Write(SolriTia.ClientUI.UpdateManager.updateDataFiles().ToString());
            }
            catch
            {
                // A caller reading standard output always gets a value, with the literal False
                // standing for a failed update.
                Console.Write("False");
            }
        }
    }
}
