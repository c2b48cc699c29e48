/*
 * Runs as a command-line helper for installing and uninstalling the SolriTia software. Main reads
 * the first argument as a switch and runs one matching action. The actions cover post-install
 * setup, launching the manager application, registering plug-ins for BricsCAD, ZwCAD, Tekla,
 * SketchUp and Archicad, uninstall cleanup, repairing or updating supplier data, and rewriting
 * plug-in paths. Most actions run inside try blocks that either discard exceptions or log them
 * through WriteInstallLog. The actions share two locations: the public data folder, which
 * GetPublicDataFolderPath finds from the registry or builds next to Public Documents, and
 * AssemblyDirectory, where the bundled files sit. The Tekla and Archicad install and uninstall
 * pairs repeat the same folder search, so each pair works on the same place.
 */
using Microsoft.Win32;
using ElreRia;
using VeldeVo;
using SolriTia.ClientUI;
using SolriTia.UserManager;
using Shell32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;


namespace CalneNor
{
    /// <summary>
    /// All members are static. The process handles one switch per run, and no state is kept between
    /// calls apart from what is written to disk and the registry.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// A single-threaded apartment lets the Shell32 COM objects used for shortcuts and the
        /// WinForms message boxes run on the main thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // With no arguments nothing happens, and the process exits at once.
            if (args.Length != 0)
            {

                // arg2 and arg3 default to empty strings, so the later ToLower and IsNullOrEmpty
                // checks never see null. For example, "/updatesupplier x 12_Acme" gives arg2 = "x"
                // and arg3 = "12_Acme".
                string arg1 = args[0];
                string arg2 = "";
                string arg3 = "";
                if (args.Length > 1)
                {
                    arg2 = args[1];
                }
                if (args.Length > 2)
                {
                    arg3 = args[2];
                }

                // Every comparison trims and lowercases the first argument, so "/IL " matches
                // "/il". Only the first matching branch of this chain runs.
                if (arg1.ToLower().Trim() == "/il")
                {
                    // The whole args array is passed because copyLibraries reads args[1] as the
                    // installer's file path.
                    Program.PostInstallOperations(args);
                }
                else if (arg1.ToLower().Trim() == "/su")
                {
                    try
                    {
                        PostInstallOperationsSkipSilent(); //launch SolriTia after installation is complete
                    }
                    catch
                    {
                    }
                }
                else if (arg1.ToLower().Trim() == "/installbc")
                {
                    try
                    {
                        // The return value is ignored. RegisterBricsCADExtensions logs its own
                        // failures and returns false instead of throwing.
                        RegisterBricsCADExtensions();
                    }
                    catch (Exception)
                    {

                    }
                }
                else if (arg1.ToLower().Trim() == "/installzwcad")
                {
                    try
                    {
                        RegisterZwCADExtensions();
                    }
                    catch (Exception)
                    {

                    }
                }
                else if (arg1.ToLower().Trim() == "/installtekla")
                {
                    try
                    {
                        // InstallTeklaExtension catches its own exceptions and returns false, so a
                        // Tekla version that is not installed does not stop the later versions
                        // from being tried.
                        InstallTeklaExtension("2019.0");
                        InstallTeklaExtension("2019.1");
                        InstallTeklaExtension("2020.0");
                        InstallTeklaExtension("2021.0");
                        InstallTeklaExtension("2022.0");
                        InstallTeklaExtension("2023.0");
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (arg1.ToLower().Trim() == "/installsketchup")
                {
                    try
                    {
                        InstallSketchUpExtension();
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (arg1.ToLower().Trim() == "/installarchicad")
                {
                    try
                    {
                        // InstallArchicadExtension does not catch exceptions itself. If one call
                        // throws, control goes to the catch below, and the versions listed after
                        // it are not tried in this run.
                        InstallArchicadExtension("SolriTia_ArchiCAD26_Extension.apx", "26");
                        InstallArchicadExtension("SolriTia_ArchiCAD25_Extension.apx", "25");
                        InstallArchicadExtension("SolriTia_ArchiCAD24_Extension.apx", "24");
                        InstallArchicadExtension("SolriTia_ArchiCAD23_Extension.apx", "23");
                        InstallArchicadExtension("SolriTia_ArchiCAD22_Extension.apx", "22");
                        InstallArchicadExtension("SolriTia_ArchiCAD21_Extension.apx", "21");
                    }
                    catch (Exception)
                    {
                    }

                }
                else if (arg1.ToLower().Trim() == "/uninstall")
                {
                    try
                    {
                        // Uninstall cleanup removes the CAD plug-in registrations and files first,
                        // then the user data. Any exception that escapes is discarded here.
                        PreUninstallOperations();
                    }
                    catch { }
                }

                else if (arg1.ToLower().Trim() == "/fixinstalledsuppliersdata")
                {
                    try
                    {
                        // CheckXmlFiles runs first, so InstalledSuppliersData.xml exists before
                        // the logo pass reads it. If it throws, the logo pass is skipped and only
                        // the message is logged.
                        CheckXmlFiles();
                        PopulateInstalledSuppliersXMLWithBase64Logos();
                    }
                    catch (Exception ex)
                    {
                        WriteInstallLog("Error in installedsuppliersdata: " + ex.Message, true);
                    }
                }
                else if (arg1.ToLower().Trim() == "/updatebuildup")
                {
                    try
                    {
                        // The boolean result is not used. A run where BuildUp is not installed
                        // ends quietly.
                        UpdateBuildUpIfInstalled();
                    }
                    catch { }
                }
                else if (arg1.ToLower().Trim() == "/updatesupplier" && !String.IsNullOrEmpty(arg3))
                {
                    try
                    {
                        // This switch uses the third argument, not the second, so it needs at
                        // least three arguments. Otherwise no branch in this chain runs.
                        UpdateSupplier(arg3);
                    }
                    catch { }
                }
                else if (arg1.ToLower().Trim() == "/predefinedsupplier" && !String.IsNullOrEmpty(arg2))
                {
                    try
                    {
                        // arg2 is the supplier installer's file name. Its dash-separated parts
                        // become the predefined supplier list.
                        AddPredefinedSupplierFile(arg2);
                    }
                    catch { }
                }
                else if (arg1.ToLower().Trim() == "/configurepluginpaths" && !String.IsNullOrEmpty(arg2))
                {
                    try
                    {
                        // arg2 is the folder that the Revit add-in files are pointed at.
                        ConfigurePluginPaths(arg2);
                    }
                    catch { }
                }
                else if (arg1.ToLower().Trim() == "/configurepackagecontentspaths" && !String.IsNullOrEmpty(arg2))
                {
                    try
                    {
                        // arg2 is the folder whose SolriTia_AcadExtension_2014.dll the AutoCAD
                        // bundle manifest is pointed at.
                        ConfigurePackageContentsPath(arg2);
                    }
                    catch { }
                }
                else if (arg1.ToLower().Trim() == "/clearelectroncache" && !String.IsNullOrEmpty(arg2))
                {
                    try
                    {
                        // A non-empty second argument is required to reach this call, even though
                        // ClearElectronCache itself takes no argument.
                        ClearElectronCache();
                    }
                    catch { }
                }
                // This check is separate from the switch chain above. It runs after whichever
                // branch matched, or after none. A command such as "/updatesupplier
                // /restartstandalone 12_Acme" therefore updates a supplier and then restarts the
                // standalone application with "12_Acme" as its argument.
                if (arg2.ToLower().Trim() == "/restartstandalone" && !String.IsNullOrEmpty(arg3))
                {
                    // The standalone executable is expected next to this program's assembly.
                    string exeFullName = FileHelpers.PathCombine(AssemblyDirectory, "SolriTia.StandAlone.exe");
                    string argument = arg3;
                    if (File.Exists(exeFullName))
                    {
                        // The process is started and not awaited, so this program can exit while
                        // the standalone application keeps running.
                        Process.Start(exeFullName, argument);
                    }
                    else
                    {
                        MessageBox.Show("Could not find " + exeFullName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the "SolriTia Manager\Cache" folder under the current user's roaming AppData,
        /// together with all of its contents. If the folder is missing, nothing is done.
        /// </summary>
        private static void ClearElectronCache()
        {
            string tempfolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SolriTia Manager", "Cache");
            if (Directory.Exists(tempfolder))
            {
                Directory.Delete(tempfolder, true);
            }
        }

        /// <summary>
        /// Right now only the Revit add-in manifests are rewritten to point at dirpath.
        /// </summary>
        private static void ConfigurePluginPaths(string dirpath)
        {
            //RevitAddIns
            changeRevitAddInAssemlyPath(dirpath);
        }


        //RevitAddIns
        private static void changeRevitAddInAssemlyPath(string apppath)
        {
            // Lists each subfolder of ProgramData\Autodesk\Revit\Addins. If that folder is
            // missing, GetDirectories throws, and Main discards the exception.
            string[] revitAddInsDir = Directory.GetDirectories(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk", "Revit", "Addins"));
            for (int i = 0; i < revitAddInsDir.Length; i++)
            {
                // Each folder name is treated as a Revit version. For example, "2021" parses to
                // 2021, while a name such as "Shared" fails TryParse and is skipped.
                string revitversion = Path.GetFileName(revitAddInsDir[i]);
                double revitversionnumber = 0;
                if (double.TryParse(revitversion, out revitversionnumber))
                {
                    // The version ranges are checked in rising order. For example, 2016 takes this
                    // branch, 2018 the next one, 2021 the BriteRia_2019 branch, and 2024 the final
                    // one.
                    if (revitversionnumber < 2017) //This is a deprecated condition, we should have always 2016 extension for older versions than 2017
                    {
                        string filepath = Path.Combine(revitAddInsDir[i], "SolriTia_2015.addin");
                        if (File.Exists(filepath))
                        {
                            // Versions older than 2017 keep the add-in file named
                            // "SolriTia_2015.addin" but point it to the 2016 DLL. The search text
                            // must match the shipped entry exactly, or the file stays as it was.
                            FileStringChange(filepath, @"<Assembly>BriteRia_2016.dll</Assembly>", "<Assembly>" +
                                Path.Combine(apppath, "BriteRia_2016.dll") + "</Assembly>");
                        }
                    }
                    else if (revitversionnumber < 2019)
                    {
                        // Revit 2017 and 2018 use a manifest named SolriTia.addin that refers to
                        // PrireNo.dll by its bare file name.
                        string filepath = Path.Combine(revitAddInsDir[i], "SolriTia.addin");
                        if (File.Exists(filepath))
                        {
                            // The bare DLL name is replaced with the full path under apppath.
                            // After the first run the bare name is gone, so a second run leaves
                            // the file unchanged.
                            FileStringChange(filepath, @"<Assembly>PrireNo.dll</Assembly>", "<Assembly>" +
                                Path.Combine(apppath, "PrireNo.dll") + "</Assembly>");
                        }
                    }
                    else if (revitversionnumber < 2023)
                    {
                        // Revit 2019 through 2022 share the BriteRia_2019.dll assembly.
                        string filepath = Path.Combine(revitAddInsDir[i], "SolriTia.addin");
                        if (File.Exists(filepath))
                        {
                            // The search text is the full default install path. A manifest that
                            // points anywhere else is left unchanged, because FileStringChange
                            // replaces only exact matches.
                            FileStringChange(filepath, @"<Assembly>C:\Program Files\SolriTia\SolriTia\BriteRia_2019.dll</Assembly>", "<Assembly>" +
                                Path.Combine(apppath, "BriteRia_2019.dll") + "</Assembly>");
                        }
                    }
                    else // 2023 or new
                    {
                        string filepath = Path.Combine(revitAddInsDir[i], "SolriTia.addin");
                        if (File.Exists(filepath))
                        {
                            // Revit 2023 and later use BriteRia_2023.dll. Here too, only the
                            // default install path is replaced.
                            FileStringChange(filepath, @"<Assembly>C:\Program Files\SolriTia\SolriTia\BriteRia_2023.dll</Assembly>", "<Assembly>" +
                                Path.Combine(apppath, "BriteRia_2023.dll") + "</Assembly>");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every exact occurrence of searchstring in the file and writes the whole text
        /// back. The file is rewritten even when nothing matched, and any read or write error is
        /// discarded, leaving the file as it was.
        /// </summary>
        private static void FileStringChange(string filepath, string searchstring, string replacestring)
        {
            if (File.Exists(filepath))
            {
                try
                {
                    // The whole file is read into memory, which suits small manifest files like
                    // these.
                    string filetext = File.ReadAllText(filepath);
                    filetext = filetext.Replace(searchstring, replacestring);
                    File.WriteAllText(filepath, filetext);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Only the AutoCAD bundle's PackageContents.xml is rewritten, so that its module entry
        /// points at the DLL under dirpath.
        /// </summary>
        private static void ConfigurePackageContentsPath(string dirpath)
        {
            //Autodesk_AutoCAD_2020.xxx\ApplicationPlugins\SolriTia.bundle\Contents\Windows\SolriTia_AcadExtension_2014.dll
            changePackageContentsModuleName(dirpath);
        }

        /// <summary>
        /// Builds a path relative to the manifest and writes it into the ModuleName attribute.
        /// </summary>
        private static void changePackageContentsModuleName(string apppath)
        {
            // The manifest is expected at
            // ProgramData\Autodesk\ApplicationPlugins\SolriTia.bundle\PackageContents.xml. If it
            // is absent, FileStringChange does nothing.
            string filepath = Path.Combine(new string[] {Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "Autodesk", "ApplicationPlugins", "SolriTia.bundle", "PackageContents.xml"}
                );
            // Both paths become absolute file URIs so that MakeRelativeUri can compute the
            // relative path between them.
            Uri filelocation = new Uri(filepath);
            Uri dllpath = new Uri(Path.Combine(apppath, "SolriTia_AcadExtension_2014.dll"));
            // The new module path is made relative to PackageContents.xml itself. For example, the
            // file C:\ProgramData\Autodesk\ApplicationPlugins\SolriTia.bundle\PackageContents.xml
            // and the DLL C:\Program Files\X\SolriTia_AcadExtension_2014.dll give
            // "../../../../Program Files/X/SolriTia_AcadExtension_2014.dll". The URI escapes
            // spaces as %20, and this turns them back, while the separators stay as forward
            // slashes.
            String relativepath = filelocation.MakeRelativeUri(dllpath).ToString().Replace("%20", " ");
            // Path.Combine with a single element returns that element unchanged, so packagepath
            // equals relativepath.
            string packagepath = Path.Combine(new string[] {relativepath});

            // Only the exact text ModuleName="SolriTia_AcadExtension_2014.dll" is replaced. Once
            // it has been rewritten to a relative path, a later run finds no match.
            FileStringChange(filepath, "ModuleName=\"SolriTia_AcadExtension_2014.dll\"", "ModuleName=\"" + packagepath + "\"");
        }

        /// <summary>
        /// Every install log line goes through CommonHelpers.WriteLogLine. The error flag is passed
        /// on, and the other two arguments are fixed.
        /// </summary>
        private static void WriteInstallLog(string message, bool error = false)
        {
            CommonHelpers.WriteLogLine(message, true, "", error);
        }

        /// <summary>
        /// Copies the two generic file icons from the assembly folder into the public data folder,
        /// overwriting any existing copies. An icon missing from the source is skipped without
        /// error.
        /// </summary>
        private static void copyImages()
        {
            // The public data folder is created if needed, so the File.Copy calls below have a
            // target.
            string publicdatafolder = GetPublicDataFolderPath("SolriTia", "SolriTia");
            if (!Directory.Exists(publicdatafolder))
            {
                Directory.CreateDirectory(publicdatafolder);
            }
            string assemblydir = ElreRia.Helpers.AssemblyDirectory;

            string iconSourcePath = FileHelpers.PathCombine(assemblydir, "GeneralFileIcon.png");
            string iconSourcePath2 = FileHelpers.PathCombine(assemblydir, "GeneralFileIcon64.png");

            if (File.Exists(iconSourcePath))
            {
                File.Copy(iconSourcePath, FileHelpers.PathCombine(publicdatafolder, "GeneralFileIcon.png"), true);
            }
            if (File.Exists(iconSourcePath2))
            {
                File.Copy(iconSourcePath2, FileHelpers.PathCombine(publicdatafolder, "GeneralFileIcon64.png"), true);
            }
        }

        private static void makeDMDFolder()
        {

            // The DMD folder is a sibling of the public data folder. For example, a data folder of
            // C:\ProgramData\SolriTia\SolriTia plus "/../DMD" gives C:\ProgramData\SolriTia\DMD
            // once GetFullPath resolves the "..".
            string publicdmdfolder = FreeCADHelper.fixPath(Path.GetFullPath(FreeCADHelper.fixPath(GetPublicDataFolderPath("SolriTia", "SolriTia")) + "/../DMD")); // fixed for FreeCAD intergration

            // CreateDirectory does nothing if the folder already exists, so repeated installs do
            // not fail here.
            Directory.CreateDirectory(publicdmdfolder);
            string assemblydir = FreeCADHelper.fixPath(ElreRia.Helpers.AssemblyDirectory);

            // The bundled DMDJavascript tree is copied only when it ships with this installation.
            // Otherwise the js subfolder is not touched.
            if (Directory.Exists(assemblydir + "/FreeCAD 0.16/DMDJavascript"))
            {
                Directory.CreateDirectory(publicdmdfolder + "/js");
                string sourcedirectory = assemblydir + "/FreeCAD 0.16/DMDJavascript";
                string targetdirectory = publicdmdfolder + "/js";
                //Now Create all of the directories
                foreach (string dirPath in Directory.GetDirectories(sourcedirectory, "*", SearchOption.AllDirectories))
                {
                    // Each target folder path is made by swapping the source prefix for the target
                    // prefix in the path string. This relies on both paths coming from the same
                    // fixPath form, so the prefix text matches.
                    Directory.CreateDirectory(dirPath.Replace(sourcedirectory, targetdirectory));
                }

                //Copy all the files & Replaces any files with the same name
                foreach (string newPath in Directory.GetFiles(sourcedirectory, "*.*", SearchOption.AllDirectories))
                {
                    // The third argument, true, overwrites any existing files of the same name.
                    File.Copy(newPath, newPath.Replace(sourcedirectory, targetdirectory), true);
                }
            }
            //remove old content from the folder
            DirectoryInfo directorytobecleaned = new DirectoryInfo(@publicdmdfolder);
            // Only files lying directly in the DMD folder are deleted. The js subfolder copied
            // just above sits in a subfolder, so it survives this cleanup.
            directorytobecleaned.GetFiles("*.*").ToList().ForEach(x => File.Delete(x.FullName));
            // The icons go to the public data folder, not to DMD, so the cleanup above does not
            // remove them.
            copyImages();

        }

        /// <summary>
        /// Copies the bundled libraries that sit beside the installer into the public data folder.
        /// </summary>
        private static void copyLibraries(string[] args)
        {
            string installerpath = "";
            // The second argument is the installer's path, and bundled libraries are read from the
            // "SolriTiaLibraries" folder beside it. Without that argument or folder, nothing is
            // copied.
            if (args.Length > 1)
            {
                installerpath = args[1];
            }
            else
            {
                return;  //this should never happen
            }
            // Only the installer's containing folder is used. The installer file itself does not
            // need to exist for the path to be built.
            System.IO.FileInfo installerfile = new FileInfo(@installerpath);
            string sourceappdatafolder = PathCombine(installerfile.Directory.FullName, "SolriTiaLibraries");
            // If the SolriTiaLibraries folder is absent, the method returns without copying
            // anything.
            if (Directory.Exists(sourceappdatafolder))
            {
                copyLibrariesToAppdata(sourceappdatafolder);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Post-install steps run in a fixed order. First the update checker runs, then the DMD
        /// folder is rebuilt, the libraries are copied, the prompt setting is adjusted, desktop
        /// shortcuts are repaired, and old start menu and desktop links are removed.
        /// </summary>
        private static void PostInstallOperations(string[] args)
        {
            //run upadte check exe for library update
            try
            {
                // UpdateChecker.exe is expected next to this program, and "libraries" is passed as
                // its only argument.
                string updatecheckerpath = FileHelpers.PathCombine(AssemblyDirectory, "UpdateChecker.exe");

                Process p = new Process();
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = updatecheckerpath;
                info.Arguments = "libraries";
                p.StartInfo = info;
                p.Start();
                // WaitForExit blocks until the update checker finishes, so the later steps run
                // only after any library update it performs.
                p.WaitForExit();
            }
            catch (Exception ex)
            {
                // A failure to start the checker is shown to the user, and the remaining steps
                // continue.
                MessageBox.Show("Error:" + ex.Message);
            }

            try
            {               
                // Errors while building the DMD folder are discarded, so the library copy still
                // runs.
                makeDMDFolder();

            }
            catch
            {
            }
            // copyLibraries is not wrapped in a try block here or in Main's "/il" branch. An
            // exception there ends the run before the settings and shortcut steps.
            copyLibraries(args);

            //Change settings so that the Libraries Updated prompt is not show in this installation
            string filepath = Helpers.GetUserSettingsDatasetPath();
            if (File.Exists(filepath))
            {
                try
                {
                    UserSettings us = new UserSettings();
                    ReadXmlExtension.SafeReadXml(us, filepath, ReadXmlExtension.Mode.IncludeSchemaErrorCheck);
                    // Only the first Singles row is looked at. An empty table leaves the file
                    // untouched.
                    if (us.Singles.Count() > 0)
                    {
                        // The flag is changed only when it is set and false. It then becomes true
                        // and the file is rewritten. A null or true value leaves the file as it
                        // was.
                        if (!us.Singles[0].IsShowUpdateLibrariesPromptInLibraryManager2Null() && !us.Singles[0].ShowUpdateLibrariesPromptInLibraryManager2)
                        {
                            us.Singles[0].ShowUpdateLibrariesPromptInLibraryManager2 = true;
                            us.WriteXml(filepath);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            //Fix desktop shortcut to point to "SolriTia.StandAlone.exe" (instead of "SolriTia_StandAlone.exe")

            string desktoppath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // Lists the current user's desktop files only. The common desktop is handled by the
            // deletions further down.
            string[] desktopshortcutfiles = Directory.GetFiles(desktoppath);
            for (int i = 0; i < desktopshortcutfiles.Count(); i++)
            {
                string filename = Path.GetFileName(desktopshortcutfiles[i]);
                // A new Shell and folder namespace is created for each file. The item is then
                // looked up by its file name inside that folder.
                Shell shell = new Shell();
                Folder folder = shell.NameSpace(desktoppath);
                // Item returns null for a name the shell folder does not list, and such files are
                // skipped.
                FolderItem folderItem = folder.Items().Item(filename);
                if (folderItem != null)
                {
                    try
                    {
                        // Any failure while reading or saving a shortcut is logged as an error,
                        // and the loop moves on to the next desktop file.
                        ShellLinkObject link = (ShellLinkObject)folderItem.GetLink;
                        // The match is a substring test on the link's current target. A shortcut
                        // to any path containing "SolriTia_StandAlone.exe" is repointed to
                        // "SolriTia.StandAlone.exe" in this assembly's folder.
                        if (link.Target.Path.Contains("SolriTia_StandAlone.exe"))
                        {
                            link.Path = ElreRia.Helpers.AssemblyDirectory + @"\SolriTia.StandAlone.exe";
                            link.Save();
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteInstallLog(ex.Message, true);
                    }
                }
            }

            //remove (old) shortcuts from start menu and desktop
            string roamingstartmenu = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu);
            // These are the all-users start menu and desktop folders. Only links lying directly in
            // them are removed, not links in subfolders.
            string roamingstartmenuBLLlink = FileHelpers.PathCombine(roamingstartmenu, "Browse SolriTia Libraries.lnk");
            if (System.IO.File.Exists(roamingstartmenuBLLlink))
            {
                System.IO.File.Delete(roamingstartmenuBLLlink);
            }
            string roamingstartmenuLMlink = FileHelpers.PathCombine(roamingstartmenu, "Library Manager.lnk");
            if (System.IO.File.Exists(roamingstartmenuLMlink))
            {
                System.IO.File.Delete(roamingstartmenuLMlink);
            }


            // Both link names are removed from the common desktop as well, each only if present.
            string roamingdesktopmenu = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
            string roamingdesktopmenuBLLlink = FileHelpers.PathCombine(roamingdesktopmenu, "Browse SolriTia Libraries.lnk");
            if (System.IO.File.Exists(roamingdesktopmenuBLLlink))
            {
                System.IO.File.Delete(roamingdesktopmenuBLLlink);
            }
            string roamingdesktopmenuLMlink = FileHelpers.PathCombine(roamingdesktopmenu, "Library Manager.lnk");
            if (System.IO.File.Exists(roamingdesktopmenuLMlink))
            {
                System.IO.File.Delete(roamingdesktopmenuLMlink);
            }
        }

        /// <summary>
        /// Starts "SolriTia Manager.exe" from the SolriTia.Application subfolder of the assembly
        /// folder, without waiting for it. If the file is missing, an error box is shown instead.
        /// </summary>
        private static void PostInstallOperationsSkipSilent()
        {
            //open SolriTia after installation complete
            string assemblydir = ElreRia.Helpers.AssemblyDirectory;
            // The relative part starts with a backslash, and joining it onto assemblydir is left
            // to FileHelpers.PathCombine.
            string filepath = FileHelpers.PathCombine(assemblydir, @"\SolriTia.Application\SolriTia Manager.exe");
            if (File.Exists(filepath))
            {
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(filepath);
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                // The working directory is set to the application's own folder, so files it opens
                // by relative path resolve there.
                startInfo.WorkingDirectory = FileHelpers.PathCombine(assemblydir, @"\SolriTia.Application");
                // The static Process.Start launches from startInfo. The Process object created
                // above is not used.
                System.Diagnostics.Process.Start(startInfo);
            }
            else
            {
                MessageBox.Show("Could not find " + filepath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The registry cleanups for BricsCAD and ZwCAD and the Tekla removals catch their own
        /// exceptions. An exception from an Archicad removal skips the later versions and the
        /// RemoveUserData call.
        /// </summary>
        private static void PreUninstallOperations()
        {
            // Both unregister methods return false on failure, and those results are ignored here.
            UnregisterBricsCADExtensions();
            UnregisterZwCADExtensions();
            UnInstallTeklaExtension("2019.0");
            UnInstallTeklaExtension("2019.1");
            UnInstallTeklaExtension("2020.0");
            UnInstallTeklaExtension("2021.0");
            UnInstallTeklaExtension("2022.0");
            UnInstallTeklaExtension("2023.0");
            // Each Archicad version repeats the install-time folder search, so it removes the file
            // from the same place the install put it.
            UnInstallArchicadExtension("SolriTia_ArchiCAD26_Extension.apx", "26");
            UnInstallArchicadExtension("SolriTia_ArchiCAD25_Extension.apx", "25");
            UnInstallArchicadExtension("SolriTia_ArchiCAD24_Extension.apx", "24");
            UnInstallArchicadExtension("SolriTia_ArchiCAD23_Extension.apx", "23");
            UnInstallArchicadExtension("SolriTia_ArchiCAD22_Extension.apx", "22");
            UnInstallArchicadExtension("SolriTia_ArchiCAD21_Extension.apx", "21");
            // User data is removed last, after every plug-in cleanup has run or been skipped.
            SecureStoreHelper.RemoveUserData(false);
        }

        //inject suppliers from Libraries folder(installer) into appdata
        #region File & Directory manipulation methods and properties.

        /// <summary>
        /// Joins two system paths together.
        /// </summary>
        /// <param name="path1">The base path for the result.</param>
        /// <param name="path2">The new stuff to tack onto the end of your system path.</param>
        /// <returns>Returns the combined path information.</returns>
        public static string PathCombine(string path1, string path2)
        {
            // Joins with exactly one backslash at the seam. For example, (@"C:\Data",
            // @"\Suppliers") gives @"C:\Data\Suppliers", and (@"C:\Data\", "x") gives
            // @"C:\Data\x". Only one leading backslash is stripped, and forward slashes are not
            // treated as separators.
            if (!path1.EndsWith(@"\"))
            {
                path1 = path1 + @"\";
            }
            // Without this strip, a path2 starting with a backslash would produce a double
            // separator after the backslash added above.
            if (path2.StartsWith(@"\"))
            {
                path2 = path2.Substring(1);
            }
            // Plain concatenation. A null argument throws at the EndsWith or StartsWith call
            // above.
            return path1 + path2;
        }

        /// <summary>
        /// Brings the installer's library content into the public data folder. It merges the
        /// supplier lists, adds SolriTiaData.xml and testmode.txt only when they are missing, and
        /// copies four folders with overwrite.
        /// </summary>
        private static void copyLibrariesToAppdata(string sourceappdatafolder)
        {
            // Ensures the target data folder exists before any file is copied into it.
            string publicdatafolder = GetPublicDataFolderPath("SolriTia", "SolriTia");
            if (!Directory.Exists(publicdatafolder))
            {
                Directory.CreateDirectory(publicdatafolder);
            }
            //Check if installedsuppliersdata.xml exists
            string sourceinstalledsuppliersxmlpath = PathCombine(sourceappdatafolder, "InstalledSuppliersData.xml");
            // If the installer has no supplier list, the merge is skipped, but the other copies
            // below still run.
            if (System.IO.File.Exists(sourceinstalledsuppliersxmlpath))
            {
                string appdatainstalledsuppliersxmlfile = PathCombine(publicdatafolder, "InstalledSuppliersData.xml");
                if (System.IO.File.Exists(appdatainstalledsuppliersxmlfile))  //this process merges the xmls
                {
                    // When both lists exist, the target file is loaded and extended instead of
                    // replaced, so suppliers installed earlier are kept.
                    XmlDocument sourcexmlDoc = new XmlDocument();
                    sourcexmlDoc.Load(sourceinstalledsuppliersxmlpath);

                    // SelectSingleNode with a bare name, evaluated on the document, selects the
                    // root element only when it is named InstalledSuppliersDataset. A differently
                    // named root yields null.
                    XmlElement sourcexmlroot = (XmlElement)sourcexmlDoc.SelectSingleNode("InstalledSuppliersDataset");

                    XmlDocument corexmlDoc = new XmlDocument();
                    corexmlDoc.Load(appdatainstalledsuppliersxmlfile);

                    XmlElement corexmlroot = (XmlElement)corexmlDoc.SelectSingleNode("InstalledSuppliersDataset");

                    if (sourcexmlroot != null)
                    {

                        foreach (XmlElement xn in sourcexmlroot.ChildNodes)
                        {
                            XmlElement guid = (XmlElement)xn.SelectSingleNode("GUID");
                            // Entries are matched by their trimmed SupplierGUID text. For example,
                            // if the target holds A and B and the source holds B and C, only C is
                            // added.
                            string suppliervalue = ((XmlElement)xn.SelectSingleNode("SupplierGUID")).InnerText.Trim();

                            bool supplierExistsInCore = false;
                            // Every source entry scans the target's entries one by one and stops
                            // at the first match.
                            foreach (XmlElement xmlNode in corexmlroot.ChildNodes)
                            {

                                XmlElement corenode = (XmlElement)xmlNode.SelectSingleNode("SupplierGUID");
                                if (corenode != null)
                                {
                                    if (corenode.InnerText.Trim() == suppliervalue)
                                    {
                                        supplierExistsInCore = true;
                                        break;
                                    }
                                }
                            }

                            // Entries added earlier in this same loop are also scanned, so a
                            // SupplierGUID repeated in the source is added only once.
                            if (!supplierExistsInCore)
                            {
                                // The new entry gets only the GUID and SupplierGUID values. Any
                                // other child elements of the source entry are not copied.
                                XmlElement supplierel = corexmlDoc.CreateElement("InstalledSuppliers");
                                corexmlroot.AppendChild(supplierel);  //adds another entry under the installedsuppliersdataset xml file                       

                                XmlElement guidel = corexmlDoc.CreateElement("GUID");
                                XmlElement supplierguidel = corexmlDoc.CreateElement("SupplierGUID");
                                guidel.InnerText = guid.InnerText;
                                supplierguidel.InnerText = suppliervalue;
                                supplierel.AppendChild(guidel);
                                supplierel.AppendChild(supplierguidel);

                            }
                        }
                    }
                    // The merged file is saved even when nothing was added.
                    corexmlDoc.Save(appdatainstalledsuppliersxmlfile);
                }
                else // appdataisntalledsuppliersxml file not yet exists, source data will be the new installedsuppliers xml
                {
                    // File.Copy here does not overwrite, and the target is known to be absent at
                    // this point.
                    System.IO.File.Copy(sourceinstalledsuppliersxmlpath, appdatainstalledsuppliersxmlfile);
                }
            }
            //Copy installed SolriTiaData file to appdata
            string sourceinstalledsolritiadataxmlpath = PathCombine(sourceappdatafolder, "SolriTiaData.xml");
            string appdatainstalledsolritiadataxmlpath = PathCombine(publicdatafolder, "SolriTiaData.xml");
            // An existing SolriTiaData.xml is kept as it is. When it is absent, the source copy
            // must exist, or File.Copy throws.
            if (!System.IO.File.Exists(appdatainstalledsolritiadataxmlpath))
            {
                System.IO.File.Copy(sourceinstalledsolritiadataxmlpath, appdatainstalledsolritiadataxmlpath);
            }

            //Copy Suppliers Folder to appdata
            string sourcesupplierfolderpath = PathCombine(sourceappdatafolder, @"\Suppliers");
            // The leading backslash on "\Suppliers" is stripped by PathCombine, so this resolves
            // to <data folder>\Suppliers.
            string corefolderpath = PathCombine(publicdatafolder, @"\Suppliers");
            if (Directory.Exists(sourcesupplierfolderpath))
            {
                // Overwrite is true, so installer files replace same-named files in the target,
                // while other files already there stay.
                CopyDirectoryStructure(sourcesupplierfolderpath, corefolderpath, true);
            }

            //Copy WebUI folder
            string sourcewebUIpath = PathCombine(sourceappdatafolder, @"\webUI");
            string webUIfolderpath = PathCombine(publicdatafolder, @"\webUI");
            if (Directory.Exists(sourcewebUIpath))
            {
                CopyDirectoryStructure(sourcewebUIpath, webUIfolderpath, true);
            }

            //Copy Materials folder
            string sourcematerialsfolderpath = PathCombine(sourceappdatafolder, @"\Materials");
            string materialsfolderpath = PathCombine(publicdatafolder, @"\Materials");
            if (Directory.Exists(sourcematerialsfolderpath))
            {
                CopyDirectoryStructure(sourcematerialsfolderpath, materialsfolderpath, true);
            }

            // Copy class images
            string sourceclassimagespath = PathCombine(sourceappdatafolder, @"\ClassificationImages");
            string classimagespath = PathCombine(publicdatafolder, @"\ClassificationImages");
            if (Directory.Exists(sourceclassimagespath))
            {
                CopyDirectoryStructure(sourceclassimagespath, classimagespath, true);
            }

            // testmode.txt file
            string tpath = PathCombine(sourceappdatafolder, @"\testmode.txt");
            // testmode.txt is copied only if the installer folder has one and the target does not
            // already have one.
            if (System.IO.File.Exists(tpath))
            {
                // This target folder comes from Helpers.GetPublicDataFolderPath rather than from
                // this class's method of the same name.
                string dstPath = FileHelpers.PathCombine(Helpers.GetPublicDataFolderPath("SolriTia", "SolriTia"), "testmode.txt");
                if (!File.Exists(dstPath))
                    System.IO.File.Copy(tpath, dstPath);
            }
        }

        /// <summary>
        /// Gets the path to a manufacturer/product itam in the CommonAppData folder.
        /// </summary>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <param name="product">The product.</param>
        /// <returns>The full path to the path requested.</returns>
        public static string GetPublicDataFolderPath(string manufacturer, string product)
        {
            // The registry value app_path wins, data_path is read only when app_path is empty, and
            // the fallback is used only when both are empty. When a registry value is used, it is
            // returned as is and the manufacturer and product arguments are ignored.
            string path = string.Empty;

            // The "as string" cast gives null for a missing or non-string value, and IsNullOrEmpty
            // treats that like an empty one.
            string app_path = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\SOFTWARE\SolriTia\SolriTia", "app_path", "") as string;
            if (String.IsNullOrEmpty(app_path))
                path = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\SOFTWARE\SolriTia\SolriTia", "data_path", "") as string;
            if (!String.IsNullOrEmpty(path))
                app_path = path;
            if (!String.IsNullOrEmpty(app_path))
                return app_path;

            // The fallback sits next to Public Documents. For example, C:\Users\Public\Documents
            // has the parent C:\Users\Public, which gives C:\Users\Public\SolriTia\SolriTia.
            DirectoryInfo di = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments));
            string parentFolder = di.Parent.FullName;
            // The fallback folder is created if needed, so callers can write into it at once. A
            // path taken from the registry is returned without any existence check.
            path = PathCombine(PathCombine(parentFolder, manufacturer), product);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// Recursively copies files and subfolders. With overwrite false, existing target files are
        /// kept. With overwrite true, each one is deleted and then copied fresh.
        /// </summary>
        public static void CopyDirectoryStructure(string sourcePath, string destPath, bool overwrite)
        {
            //If the destination folder don't exist then create it
            if (!Directory.Exists(destPath))
            {
                Directory.CreateDirectory(destPath);
            }

            //Get all files of source directory
            string[] files = Directory.GetFiles(sourcePath);

            //For each file, get the file name, build the new path and copy it to the new location
            foreach (string file in files)
            {
                string name = Path.GetFileName(file);
                string destFile = PathCombine(destPath, name);
                try
                {
                    // A failure on one file is logged, and the copy goes on with the remaining
                    // files. Errors while listing folders are not caught and reach the caller.
                    if (File.Exists(destFile))
                    {
                        if (overwrite)
                        {
                            File.Delete(destFile);
                            File.Copy(file, destFile);
                        }
                    }
                    else
                    {
                        File.Copy(file, destFile);
                    }
                }
                catch (Exception ex)
                {
                    WriteInstallLog("File: " + destFile + ": " + ex.Message, true);
                }
            }

            //For each directory on this level, get the directory name, build the new path and start recursion (this method)
            string[] directories = Directory.GetDirectories(sourcePath);
            // Recursion follows the source tree depth-first, and each subfolder gets the same
            // overwrite setting.
            foreach (string directory in directories)
            {
                string name = Path.GetFileName(directory);
                string dest = PathCombine(destPath, name);
                CopyDirectoryStructure(directory, dest, overwrite);
            }
        }

        #endregion

        #region Properties.
        /// <summary>
        /// Gets the directory of the assembly that this code runs from.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a file URI. LocalPath turns it into a normal path, whose folder is
                // returned.
                return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            }
        }
        #endregion

        //BricsCAD




        private static bool RegisterBricsCADExtensions()
        {
            // Only BricsCAD registry versions 17 through 30 are considered, and versions outside
            // this range are skipped.
            int minimumBricsCADVersion = 17; // 2017
            int maximumBricsCADVersion = 30; // 2030

            try
            {
                WriteInstallLog("Registering BricsCAD extensions.", false);
                // The extension DLLs are looked for in this program's own folder.
                string extensionDir = AssemblyDirectory;

                Dictionary<int, string> bcadExtensions = new Dictionary<int, string>();
                int version;

                // Each matching DLL is keyed by the version number taken from its file name.
                foreach (string dirPath in Directory.GetFiles(extensionDir, "SolriTia_BcadExtension_*.dll"))
                {
                    // Reads the version from the two characters just before ".dll". For example,
                    // "SolriTia_BcadExtension_21.dll" ends in "21.dll", so this yields "21" and
                    // the key is 21. A name that does not end in two digits is skipped, and a
                    // later file with the same two digits overwrites the earlier entry.
                    string filename = dirPath.Substring(dirPath.Length - 6, 2);
                    int ver = 0;
                    if (Int32.TryParse(filename, out ver))
                    {
                        // GetFiles returns full paths, and Path.Combine returns its second
                        // argument when that argument is rooted, so the stored value is the DLL's
                        // full path.
                        bcadExtensions[ver] = Path.Combine(extensionDir, dirPath);
                    }
                }

                // Without any extension DLL there is nothing to register, so the method logs and
                // returns false before touching the registry.
                if (bcadExtensions.Count == 0)
                {
                    WriteInstallLog("BricsCAD extensions not found.", true);
                    return false;
                }

                // The BricsCAD root key is opened read-only. Write access is requested only on the
                // language subkeys below.
                RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey("Software\\Bricsys\\BricsCAD");

                if (softwareKey == null)
                {
                    WriteInstallLog("BricsCAD not found.", true);
                    return false;
                }


                foreach (string dirPath in softwareKey.GetSubKeyNames())
                {
                    // Only keys shaped like "V21x64" count, meaning a leading "V" and a trailing
                    // "x64", in any case, as the registry compares key names.
                    if (!dirPath.StartsWith("V", StringComparison.OrdinalIgnoreCase) || !dirPath.EndsWith("x64", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    version = 0;

                    // Characters 1 and 2 hold the version. For example, "V21x64" gives 21. A key
                    // such as "V9x64" gives "9x", fails parsing and is skipped.
                    if (!Int32.TryParse(dirPath.Substring(1, 2), out version) || version < minimumBricsCADVersion || version > maximumBricsCADVersion)
                    {
                        continue;
                    }

                    //BricsCAD can load legacy plugins for all older versions.
                    //so we simply take the latest available version made for an older version of the application.
                    var availableLowerVersions = bcadExtensions.Where(x => x.Key <= version).OrderBy(x => x.Key);
                    // The DLLs are filtered to those built for this version or older and sorted by
                    // version. For example, with DLLs 19 and 21, V22 gets 21, V20 gets 19, and V18
                    // gets none and is skipped.
                    if (availableLowerVersions.Count() == 0)
                    {
                        continue;
                    }

                    // Last after the ascending sort is the highest eligible DLL version.
                    var availableLowerVersion = availableLowerVersions.Last();

                    //Just make sure we have the latest plugin and not one they screwed up.
                    if (version == 21 && availableLowerVersion.Key < 21)
                    {
                        // BricsCAD V21 is registered only when a DLL built for 21 exists. A
                        // fallback to an older DLL is refused for that version.
                        continue;
                    }

                    // The loader value stored in the registry is the DLL's full path.
                    string loader = availableLowerVersion.Value;

                    var bcadKey = softwareKey.OpenSubKey(dirPath);

                    //Look in subkeys of this version location because there might be multiple language versions installed
                    if (bcadKey != null)
                    {
                        // Each BricsCAD version key can hold several language subkeys, and every
                        // one of them gets its own Applications\SolriTia entry pointing to the
                        // same loader.
                        foreach (string subkeyName in bcadKey.GetSubKeyNames())
                        {
                            // Each language subkey is opened writable, so the Applications and
                            // SolriTia subkeys can be created or updated under it.
                            var langKey = bcadKey.OpenSubKey(subkeyName, true);

                            //creates fields if need be
                            if (langKey != null)
                            {
                                // Opening an existing key is tried first, and CreateSubKey is used
                                // only when the key is missing.
                                var appKey = langKey.OpenSubKey("Applications", true);
                                if (appKey == null)
                                {
                                    appKey = langKey.CreateSubKey("Applications");
                                }

                                if (appKey != null)
                                {
                                    var plKey = appKey.OpenSubKey("SolriTia", true);
                                    if (plKey == null)
                                    {
                                        plKey = appKey.CreateSubKey("SolriTia");
                                    }

                                    if (plKey != null)
                                    {
                                        // Existing values are overwritten, so re-running points
                                        // every language at the currently chosen loader.
                                        plKey.SetValue("Loader", loader);
                                        plKey.SetValue("LoadCtrls", 0x0002);
                                        plKey.SetValue("Description", "SolriTia - The Product Library for Designers");
                                        WriteInstallLog("BricsCAD extension " + loader + " registered for BricsCAD " + dirPath + " lang " + subkeyName, false);
                                    }
                                }
                            }
                        }
                    }
                }
                // True means no exception occurred, even if no version key matched and nothing was
                // written.
                return true;
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                WriteInstallLog("Exception thrown when trying to register BricsCAD extension: " + message, true);
                return false;
            }
        }

        /// <summary>
        /// Removes the Applications\SolriTia subtree for every BricsCAD x64 version 17 or later,
        /// with no upper bound. It returns false only when BricsCAD is absent or an exception
        /// occurs.
        /// </summary>
        private static bool UnregisterBricsCADExtensions()
        {
            try
            {
                // If the BricsCAD root key is missing, there is nothing to remove.
                RegistryKey sKey = Registry.LocalMachine.OpenSubKey("Software\\Bricsys\\BricsCAD");

                if (sKey == null)
                {
                    return false;
                }

                foreach (string dirPath in sKey.GetSubKeyNames())
                {
                    if (!dirPath.StartsWith("V", StringComparison.OrdinalIgnoreCase) || !dirPath.EndsWith("x64", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    int version = 0;
                    // This uses the same key-name rule as registration, except that versions above
                    // 30 are not excluded here.
                    if (!Int32.TryParse(dirPath.Substring(1, 2), out version) || version < 17)
                    {
                        continue;
                    }

                    // The version and language keys are opened read-only. Only Applications needs
                    // write access, for the delete.
                    var bsKey = sKey.OpenSubKey(dirPath);

                    if (bsKey != null)
                    {
                        foreach (var subkeyName in bsKey.GetSubKeyNames())
                        {
                            var skKey = bsKey.OpenSubKey(subkeyName);
                            if (skKey != null)
                            {
                                var rKey = skKey.OpenSubKey("Applications", true);
                                if (rKey != null && rKey.OpenSubKey("SolriTia") != null)
                                {
                                    // The Applications key is opened writable, so the SolriTia
                                    // subtree can be deleted. A version without the entry is
                                    // skipped.
                                    rKey.DeleteSubKeyTree("SolriTia");
                                }
                            }

                        }
                        // The log line is written once per version key, whether or not any
                        // language held a SolriTia entry.
                        WriteInstallLog("BricsCAD extensions unregistered.", false);
                    }
                }
                // True means no exception occurred, even if nothing was deleted.
                return true;
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                WriteInstallLog("Exception thrown when trying to unregister BricsCAD extension: " + message, true);
                return false;
            }
        }

        //ZwCAD

        private static bool RegisterZwCADExtensions()
        {
            // Registers one loader DLL for each installed ZwCAD version and language. An exact
            // version match is preferred over the closest older one.
            try
            {
                WriteInstallLog("Registering ZwCAD extensions.", false);
                string extensionDir = AssemblyDirectory;

                Dictionary<int, string> zwcadExtensions = new Dictionary<int, string>();

                // The DLL names end in a four-digit year. The search uses this program's folder,
                // as with BricsCAD.
                foreach (string dirPath in Directory.GetFiles(extensionDir, "ObteNor_*.dll"))
                {
                    // Reads the version from the four characters just before ".dll". For example,
                    // "ObteNor_2022.dll" yields "2022". Names that do not end in
                    // four digits are ignored.
                    string filename = dirPath.Substring(dirPath.Length - 8, 4);
                    int ver = 0;
                    if (Int32.TryParse(filename, out ver))
                    {
                        // The stored value is the full path, because GetFiles returns rooted
                        // paths.
                        zwcadExtensions[ver] = Path.Combine(extensionDir, dirPath);
                    }
                }

                // Without any DLL the registry is not touched, and the method returns false.
                if (zwcadExtensions.Count == 0)
                {
                    WriteInstallLog("ZwCAD extensions not found.", true);
                    return false;
                }


                // The ZwCAD root key is opened read-only. Write access is requested on the
                // language subkeys.
                RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZWSOFT\ZWCAD");
                if (softwareKey == null)
                {
                    WriteInstallLog("ZwCAD not found.", true);
                    return false;
                }


                foreach (string dirPath in softwareKey.GetSubKeyNames())
                {
                    int version = 0;
                    // Only subkeys whose whole name is an integer count. For example, "2022" is
                    // used, while "2022.1" or "Common" is skipped.
                    if (!Int32.TryParse(dirPath, out version))
                    {
                        continue;
                    }

                    //usually each version requires separate dll or loader, but we use the same one
                    string loader = "";
                    // Example: with DLLs 2020 and 2023, ZwCAD 2023 uses 2023, 2022 falls back to
                    // 2020, and 2019 is logged as missing and skipped.
                    if (!zwcadExtensions.ContainsKey(version))
                    {                        
                        // Keeps the DLLs for this version or older in ascending order, so Last
                        // below gives the closest older one.
                        var availableLowerVersions = zwcadExtensions.Where(x => x.Key <= version).OrderBy(x => x.Key);
                        if (availableLowerVersions.Count() == 0)
                        {
                            WriteInstallLog("ZwCAD extension for ZwCAD "+version.ToString()+" not found.",true);
                            continue;
                        }                        
                        loader = availableLowerVersions.Last().Value;
                    }
                    else
                    {
                        loader = zwcadExtensions[version];
                    }

                    // Each version key may hold several language subkeys, and each one gets its
                    // own registration.
                    var zKey = softwareKey.OpenSubKey(dirPath);
                    if (zKey != null)
                    {
                        foreach (string subkeyName in zKey.GetSubKeyNames())
                        {
                            // The language key is opened writable, so the Applications key beneath
                            // it can be created or modified.
                            var skKey = zKey.OpenSubKey(subkeyName, true);

                            //creates fields if need be
                            if (skKey != null)
                            {
                                // Opening is tried first. CreateSubKey is used when the key is
                                // missing.
                                var rKey = skKey.OpenSubKey("Applications", true);
                                if (rKey == null)
                                {
                                    rKey = skKey.CreateSubKey("Applications");
                                }
                                if (rKey == null)
                                {
                                    WriteInstallLog("No Applications subkey in " + skKey.Name, true);
                                }
                                else
                                {
                                    // CreateSubKey on an existing key opens it writable, so rKey
                                    // is reopened here before the SolriTia subkey is handled.
                                    rKey = skKey.CreateSubKey("Applications");
                                    if (rKey != null)
                                    {
                                        var pKey = rKey.OpenSubKey("SolriTia", true);
                                        if (pKey == null)
                                        {
                                            pKey = rKey.CreateSubKey("SolriTia");
                                        }

                                        if (pKey == null)
                                        {
                                            WriteInstallLog("Could not create SolriTia subkey in " + rKey.Name, true);
                                        }
                                        else
                                        {
                                            // The value kinds are given explicitly, with strings
                                            // for the description and loader and DWORDs for the
                                            // two flags.
                                            pKey.SetValue("DESCRIPTION", "SolriTia - The Product Library for Designers", RegistryValueKind.String);
                                            pKey.SetValue("LOADCTRLS", 0x00000002, RegistryValueKind.DWord);
                                            pKey.SetValue("LOADER", loader, RegistryValueKind.String);
                                            pKey.SetValue("MANAGED", 0x00000001, RegistryValueKind.DWord);

                                            WriteInstallLog("ZwCAD extension " + loader + " registered for ZwCAD " + version + " lang " + subkeyName, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // True means no exception occurred, even when no version key qualified.
                return true;
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                WriteInstallLog("Exception thrown when trying to register ZwCAD extension: " + message, true);
                return false;
            }
        }

        /// <summary>
        /// Removes the Applications\SolriTia subtree under every integer-named ZwCAD version and
        /// language, then deletes the solritia4zwcad.cuix file from the public DMD folder.
        /// </summary>
        private static bool UnregisterZwCADExtensions()
        {
            try
            {
                RegistryKey sKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZWSOFT\ZWCAD");

                if (sKey == null)
                {
                    return false;
                }

                foreach (string dirPath in sKey.GetSubKeyNames())
                {
                    int version = 0;
                    // This uses the same integer-name rule as registration, so it reaches the same
                    // version keys.
                    if (!Int32.TryParse(dirPath, out version))
                    {
                        continue;
                    }

                    var zsKey = sKey.OpenSubKey(dirPath);

                    if (zsKey != null)
                    {
                        foreach (var subkeyName in zsKey.GetSubKeyNames())
                        {
                            var skKey = zsKey.OpenSubKey(subkeyName);
                            if (skKey != null)
                            {
                                // Applications is opened writable so that DeleteSubKeyTree is
                                // allowed. Languages without the SolriTia entry are skipped.
                                var rKey = skKey.OpenSubKey("Applications", true);
                                if (rKey != null && rKey.OpenSubKey("SolriTia") != null)
                                {
                                    rKey.DeleteSubKeyTree("SolriTia");
                                }
                            }

                        }
                        // This is logged once per version key, whether or not any entry was
                        // removed.
                        WriteInstallLog("ZwCAD extensions unregistered.", false);
                    }
                }

                //Remove SolriTia commands from cuix
                string publicdmdfolder = Path.Combine(Helpers.GetPublicDMDFolderPath(), "solritia4zwcad.cuix");
                // The cuix file is deleted only after the registry loop has finished without
                // throwing.
                if (System.IO.File.Exists(publicdmdfolder))
                {
                    System.IO.File.Delete(publicdmdfolder);
                }


                return true;
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                WriteInstallLog("Exception thrown when trying to unregister ZwCAD extension: " + message, true);
                return false;
            }
        }

        //TEKLA

        static string GetTeklaPluginsDir(string version)
        {
            // Newer Tekla versions keep plug-ins under the environment folder, and older ones
            // under the main install folder. The folder must exist, or an exception is thrown,
            // which both the install and uninstall callers catch and log.
            string teklaPluginsDir = "";

            // The version is parsed with the invariant culture, so "2022.0" reads as 2022 in any
            // locale. "2021.0" is not greater than 2021 and takes the older layout.
            if (Double.Parse(version, System.Globalization.CultureInfo.InvariantCulture) > 2021)
            {
                //this is dynamic in TS2022 and might be any other TS12xxx.x folder, so we need to search a bit harder
                teklaPluginsDir = Path.Combine(getTeklaDir(version, true), version + @"\Environments\common\extensions");
                // If the EnvDir-based folder is missing, MainDir is tried with the same relative
                // path. When getTeklaDir returns null, Path.Combine throws ArgumentNullException
                // before this check.
                if (!Directory.Exists(teklaPluginsDir))
                    teklaPluginsDir = Path.Combine(getTeklaDir(version, false), version + @"\Environments\common\extensions");
            }
            else
            {
                // Example: "2019.1" with MainDir C:\TeklaStructures gives
                // C:\TeklaStructures\2019.1\nt\bin\plugins.
                teklaPluginsDir = Path.Combine(getTeklaDir(version, false), version + @"\nt\bin\plugins");
            }

            // The empty-string checks in the callers do not see this case. A missing folder
            // reaches them as an exception instead.
            if (!Directory.Exists(teklaPluginsDir))
                throw new Exception("Tekla plugins directory doesn't exist: " + teklaPluginsDir);

            return teklaPluginsDir;
        }

        /// <summary>
        /// Reads the Tekla setup value for one version from HKLM\Software\Trimble\Tekla
        /// Structures\&lt;version&gt;\setup. It returns null as soon as any key along that path is
        /// missing.
        /// </summary>
        static string getTeklaDir(string version, bool envDir)
        {
            RegistryKey root = Registry.LocalMachine.OpenSubKey(@"Software\Trimble\Tekla Structures");
            if (root == null) return null;
            RegistryKey key = root.OpenSubKey(version);
            if (key == null) return null;
            RegistryKey key1 = key.OpenSubKey("setup");
            if (key1 == null) return null;

            // envDir selects between the two setup values, EnvDir and MainDir.
            string key_label = "MainDir";
            if (envDir) key_label = "EnvDir";

            // If the value is absent, GetValue returns null and ToString throws. The Tekla callers
            // catch this.
            return key1.GetValue(key_label).ToString();
        }

        /// <summary>
        /// Gives the folder for the plug-in toolbar bitmaps. Its existence is not checked, so a
        /// missing folder surfaces when the File.Copy in InstallTeklaExtension fails.
        /// </summary>
        static string GetTeklaBitmapsDir(string version)
        {
            string bitmapsDir = "";
            // This uses the same invariant-culture cut-off as GetTeklaPluginsDir, so versions
            // after 2021 look under EnvDir.
            if (Double.Parse(version, System.Globalization.CultureInfo.InvariantCulture) > 2021)
            {
                //<Tekla Structures Install Folder>\\Bitmaps  
                bitmapsDir = PathCombine(getTeklaDir(version, true), version + @"\Bitmaps");
            }
            else
            {
                // Older versions keep bitmaps under ProgramData, for example
                // ProgramData\Trimble\Tekla Structures\2019.0\Bitmaps.
                bitmapsDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                bitmapsDir += @"\Trimble\Tekla Structures\" + version + @"\Bitmaps";
            }

            return bitmapsDir;
        }

        /// <summary>
        /// The model and drawing plug-ins use separate bitmap names. The drawing name contains a
        /// space.
        /// </summary>
        static string GetTeklaPluginBitmapName(bool modelPlugin)
        {
            if (modelPlugin)
            {
                return "et_element_SolriTia.bmp";
            }
            return "et_element_SolriTia Drawing.bmp";
        }


        // SKETCHUP

        private static List<string> GetSketchUpVersions()
        {
            // Keeps only the subfolders of the SketchUp app data folder whose names start with
            // "SketchUp" under a case-sensitive test, such as "SketchUp 2021".
            return Directory.GetDirectories(Helpers.GetSketchupAppDataFolder()).ToList().Where(d => new DirectoryInfo(d).Name.StartsWith("SketchUp")).ToList();
        }

        /// <summary>
        /// Copies solritia.rb into the Plugins folder of each found SketchUp version. It returns
        /// false only when no version folder exists.
        /// </summary>
        static bool InstallSketchUpExtension()
        {
            //The main ruby file which is included in our package
            string plugSrc = Path.Combine(Helpers.AssemblyDirectory, "solritia.rb");

            // If the SketchUp app data folder itself is missing, GetDirectories throws, and Main
            // discards the exception.
            List<string> sketchupversions = GetSketchUpVersions();

            if (!sketchupversions.Any())
            {
                return false;
            }

            // The target for each version is <version folder>\SketchUp\Plugins\solritia.rb.
            foreach (var item in sketchupversions)
            {                
                //we always copy the ruby file even if we don't have that folder, so check and create it
                FileInfo plugfile = new FileInfo(Path.Combine(item, @"SketchUp\\Plugins\\solritia.rb"));
                // The old copy is deleted first, because File.Copy below does not overwrite.
                if (plugfile.Exists)
                {
                    plugfile.Delete();
                }
                // CreateDirectory makes any missing folders on the way to Plugins and does nothing
                // if they already exist.
                System.IO.Directory.CreateDirectory(plugfile.DirectoryName);

                // A failed copy is ignored, and the method still returns true for this run.
                try
                {
                    File.Copy(plugSrc, plugfile.FullName);
                }
                catch (Exception)
                {
                }
            }

            return true;
        }

        /// <summary>
        /// Finds the Archicad install folder from the registry, works out which top-level subfolder
        /// holds its .apx add-ons, and copies the bundled add-on into a ProdLib folder under it,
        /// replacing any earlier copy.
        /// </summary>
        static bool InstallArchicadExtension(string filename, string targetversion)  //which version of the addon filename?
        {
            // The 64-bit shell command key is tried first. The DefaultIcon key is the fallback.
            DirectoryInfo archicadinstalldir = getArchiCADInstallationFolder(targetversion);
            if (archicadinstalldir == null)
            {
                archicadinstalldir = getArchiCADInstallationFolderV23(targetversion);
            }

            if (archicadinstalldir != null)
            {
                // If no .apx file exists anywhere under the install folder, nothing is installed
                // and false is returned.
                var fileinfos = archicadinstalldir.GetFiles("*.apx", SearchOption.AllDirectories);
                if (fileinfos.Length == 0)
                {
                    return false; //No plugins installed so don't install new plugins
                }
                List<DirectoryInfo> apxinfos = new List<DirectoryInfo>();
                // For each .apx file, its folder is walked upward until the parent is the install
                // folder. The last folder reached is recorded as the top-level subfolder.
                foreach (FileInfo dirinfo in fileinfos)
                {
                    // Example: for C:\AC26\Add-Ons\Foo\x.apx, Foo's parent Add-Ons is not C:\AC26,
                    // so Add-Ons becomes selected. Its parent is C:\AC26, so Add-Ons is recorded.
                    DirectoryInfo currentdirinfo = dirinfo.Directory;
                    DirectoryInfo selecteddirinfo = currentdirinfo;
                    int i = 0;
                    // The climb is limited to 101 steps.
                    do
                    {
                        i++;
                        currentdirinfo = currentdirinfo.Parent;
                        if (currentdirinfo.FullName == archicadinstalldir.FullName)
                        {
                            apxinfos.Add(selecteddirinfo);
                            break;
                        }
                        selecteddirinfo = currentdirinfo;
                    } while (i <= 100);
                }

                // The recorded folders are grouped by name, so each group holds one entry for each
                // .apx file found under that top-level folder.
                Dictionary<string, List<DirectoryInfo>> namedirectorytorootdirlist = new Dictionary<string, List<DirectoryInfo>>();
                foreach (DirectoryInfo dirinfo in apxinfos)
                {
                    if (!namedirectorytorootdirlist.ContainsKey(dirinfo.Name))
                    {
                        namedirectorytorootdirlist.Add(dirinfo.Name, new List<DirectoryInfo>());
                    }
                    namedirectorytorootdirlist[dirinfo.Name].Add(dirinfo);
                }

                // The groups are moved into a list so that DirectoryListComparer can order them.
                List<List<DirectoryInfo>> directorylistlist = new List<List<DirectoryInfo>>();
                foreach (var list in namedirectorytorootdirlist)
                {
                    directorylistlist.Add(list.Value);
                }

                // After sorting, the first folder of the first group is the one chosen, and the
                // add-on is placed in its ProdLib subfolder.
                directorylistlist.Sort(new DirectoryListComparer());

                // The add-on goes into a "SolriTia" subfolder of the first folder in the first
                // group after sorting. Uninstalling repeats the same search, so both find the same
                // place.
                string installationdir = directorylistlist.First().First().FullName + @"\ProdLib";
                if (!System.IO.Directory.Exists(installationdir))
                {
                    System.IO.Directory.CreateDirectory(installationdir);
                }
                string apxfilepath = Path.Combine(installationdir, filename);
                // An existing add-on file is removed first, because the copy below does not
                // overwrite. If that delete fails, the error is shown and false is returned.
                if (System.IO.File.Exists(apxfilepath))
                {
                    try
                    {
                        System.IO.File.Delete(apxfilepath);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        return false;

                    }
                }
                // If the bundled .apx for this version is not shipped, nothing is copied, yet true
                // is still returned.
                string newfilepath = Path.Combine(AssemblyDirectory, filename);
                if (System.IO.File.Exists(newfilepath))
                {
                    System.IO.File.Copy(newfilepath, apxfilepath);
                }

            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Repeats the install-time folder search and then deletes this version's .apx from the
        /// chosen ProdLib folder. Errors are not caught here.
        /// </summary>
        static void UnInstallArchicadExtension(string filename, string targetversion)  //which version of the addon filename?
        {
            DirectoryInfo archicadinstalldir = getArchiCADInstallationFolder(targetversion);
            if (archicadinstalldir == null)
            {
                archicadinstalldir = getArchiCADInstallationFolderV23(targetversion);
            }

            if (archicadinstalldir != null)
            {
                // With no .apx files under the install folder, there is nothing to remove.
                var fileinfos = archicadinstalldir.GetFiles("*.apx", SearchOption.AllDirectories);
                if (fileinfos.Length == 0)
                {
                    return; //No plugins installed nothing to uninstall
                }
                // This grouping matches InstallArchicadExtension step for step, so the same
                // top-level folder is chosen.
                List<DirectoryInfo> apxinfos = new List<DirectoryInfo>();
                foreach (FileInfo dirinfo in fileinfos)
                {
                    DirectoryInfo currentdirinfo = dirinfo.Directory;
                    DirectoryInfo selecteddirinfo = currentdirinfo;
                    int i = 0;
                    do
                    {
                        i++;
                        currentdirinfo = currentdirinfo.Parent;
                        if (currentdirinfo.FullName == archicadinstalldir.FullName)
                        {
                            apxinfos.Add(selecteddirinfo);
                            break;
                        }
                        selecteddirinfo = currentdirinfo;
                    } while (i <= 100);
                }

                Dictionary<string, List<DirectoryInfo>> namedirectorytorootdirlist = new Dictionary<string, List<DirectoryInfo>>();
                foreach (DirectoryInfo dirinfo in apxinfos)
                {
                    if (!namedirectorytorootdirlist.ContainsKey(dirinfo.Name))
                    {
                        namedirectorytorootdirlist.Add(dirinfo.Name, new List<DirectoryInfo>());
                    }
                    namedirectorytorootdirlist[dirinfo.Name].Add(dirinfo);
                }

                List<List<DirectoryInfo>> directorylistlist = new List<List<DirectoryInfo>>();
                foreach (var list in namedirectorytorootdirlist)
                {
                    directorylistlist.Add(list.Value);
                }

                // DirectoryListComparer decides which group comes first here, just as it does
                // during install.
                directorylistlist.Sort(new DirectoryListComparer());

                // The ProdLib folder name must match the one used by InstallArchicadExtension, or
                // the file is not found.
                string installationdir = directorylistlist.First().First().FullName + @"\ProdLib";
                if (!System.IO.Directory.Exists(installationdir))
                {
                    // Without the SolriTia folder there is nothing to remove. The folder itself is
                    // always kept.
                    return;//No file to uninstall
                }
                // Only this version's file is deleted. The ProdLib folder and any other files in
                // it remain.
                string apxfilepath = Path.Combine(installationdir, filename);
                if (System.IO.File.Exists(apxfilepath))
                {
                    System.IO.File.Delete(apxfilepath);
                }
            }
        }


        /// <summary>
        /// Copies four DLLs into a SolriTia subfolder of the Tekla plug-ins folder, then the model
        /// and drawing bitmaps into the Bitmaps folder. It returns false and logs when anything
        /// throws.
        /// </summary>
        static bool InstallTeklaExtension(string version)
        {
            try
            {
                // A Tekla version that is not installed makes this throw, and the catch below
                // turns that into a logged false.
                string pluginsdir = GetTeklaPluginsDir(version);

                if (String.IsNullOrEmpty(pluginsdir))
                {
                    return false;
                }
                string productDir = Path.Combine(pluginsdir, "SolriTia");
                string assemblydir = Helpers.AssemblyDirectory;

                // The plug-in DLL is copied together with the libraries it loads from the same
                // folder.
                string[] filenames = { "log4net.dll", "ElreRia.dll", "VeldeVo.dll", "SolriTiaForTeklaPlugin.dll" };
                if (!Directory.Exists(productDir))
                {
                    System.IO.Directory.CreateDirectory(productDir);
                }

                foreach (string filename in filenames)
                {
                    string sourcepath = Path.Combine(assemblydir, filename);
                    string destpath = Path.Combine(productDir, filename);
                    // Each file is deleted before copying, because File.Copy here does not
                    // overwrite. A missing source file throws and leaves the copy incomplete.
                    if (System.IO.File.Exists(destpath))
                    {
                        System.IO.File.Delete(destpath);
                    }
                    System.IO.File.Copy(sourcepath, destpath);
                }

                //copy bitmaps
                string modelIconSourcePath = Path.Combine(assemblydir, "tekla_model_plugin.bmp");
                // The bitmaps are renamed on copy to the names Tekla expects for the model and
                // drawing plug-ins.
                string modelIconDestPath = Path.Combine(GetTeklaBitmapsDir(version), GetTeklaPluginBitmapName(true));
                if (File.Exists(modelIconDestPath))
                {
                    File.Delete(modelIconDestPath);
                }
                System.IO.File.Copy(modelIconSourcePath, modelIconDestPath);

                string drawingIconSourcePath = Path.Combine(assemblydir, "tekla_drawing_plugin.bmp");
                string drawingIconDestPath = Path.Combine(GetTeklaBitmapsDir(version), GetTeklaPluginBitmapName(false));
                if (File.Exists(drawingIconDestPath))
                {
                    File.Delete(drawingIconDestPath);
                }
                System.IO.File.Copy(drawingIconSourcePath, drawingIconDestPath);
            }
            catch (Exception ex)
            {
                // Only the message is logged. Files copied before the failure stay in place.
                string message = ex.Message;
                WriteInstallLog("Exception thrown when installing Tekla extension: " + message, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes the SolriTia plug-in folder and both bitmaps for one Tekla version. It returns
        /// true only if the plug-in folder existed.
        /// </summary>
        static bool UnInstallTeklaExtension(string version)
        {
            try
            {
                string pluginsdir = GetTeklaPluginsDir(version);

                if (String.IsNullOrEmpty(pluginsdir))
                    return false;

                string productDir = Path.Combine(pluginsdir, "SolriTia");
                bool somethingUninstalled = false;
                // The folder and everything in it are removed.
                if (Directory.Exists(productDir))
                {
                    Directory.Delete(productDir, true);
                    somethingUninstalled = true;
                }

                // The bitmaps are removed even when the plug-in folder was already gone, but that
                // case still returns false.
                string modelIcon = Path.Combine(GetTeklaBitmapsDir(version), GetTeklaPluginBitmapName(true));
                if (File.Exists(modelIcon))
                {
                    File.Delete(modelIcon);
                }

                string drawingIcon = Path.Combine(GetTeklaBitmapsDir(version), GetTeklaPluginBitmapName(false));
                if (File.Exists(drawingIcon))
                {
                    File.Delete(drawingIcon);
                }

                // This value reports whether the plug-in folder was found. The bitmap deletions do
                // not affect it.
                return somethingUninstalled;
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                WriteInstallLog("Exception thrown when uninstalling Tekla extension: " + message, true);
                return false;
            }
        }

        /// <summary>
        /// Updates the BuildUp supplier only when its supplier folder exists. Otherwise it returns
        /// false without contacting UpdateManager.
        /// </summary>
        static bool UpdateBuildUpIfInstalled()
        {
            //checks by whether BuildUp exist in installed suppliers
            if (!Directory.Exists(Helpers.GetSupplierFolderPath(SystemExtension.BuildUpSupplierGUID)))
                return false;

            // The GUID comes from SystemExtension, so the folder check above and the update use
            // the same identifier.
            string supplierGuid = SystemExtension.BuildUpSupplierGUID;
            string supplierName = "BuildUp";

            // The result of UpdateSupplierDatabase is returned to Main, which ignores it.
            SolriTia.ClientUI.UpdateManager um = new SolriTia.ClientUI.UpdateManager();
            return um.UpdateSupplierDatabase(supplierGuid, supplierName, true, false);
        }

        /// <summary>
        /// The display name is the text after the first underscore. For example, "12_Acme" gives
        /// "Acme", and "12" gives "Supplier". The full string is passed on as the GUID.
        /// </summary>
        static bool UpdateSupplier(string supplierGuid)
        {
            string supplierName = "Supplier";
            // Only the first underscore counts, so "12_Acme_Ltd" gives "Acme_Ltd".
            int i = supplierGuid.IndexOf('_');
            if (i > -1)
            {
                supplierName = supplierGuid.Substring(i + 1);
            }

            // The first call passes true, true. If it returns false, the second call, after a
            // pause, passes true, false.
            SolriTia.ClientUI.UpdateManager um = new SolriTia.ClientUI.UpdateManager();
            //try normal update first, and if no success silently, try to redownload everything
            if (!um.UpdateSupplierDatabase(supplierGuid, supplierName, true, true))
            {
                // The five-second pause separates the failed first attempt from the retry.
                System.Threading.Thread.Sleep(5000);
                return um.UpdateSupplierDatabase(supplierGuid, supplierName, true, false);
            }
            return true;
        }

        //Check XML files and create them if they don't exist.
        public static void CheckXmlFiles()
        {
            // Creates an empty InstalledSuppliers dataset file if none exists. An existing file is
            // not read or changed.
            string path = Helpers.GetInstalledSuppliersDatasetPath();
            if (!File.Exists(path))
            {
                var dataset = new InstalledSuppliersDataset();
                dataset.WriteXml(path);
            }

            // The user settings file is created only if missing. The positional row values are the
            // defaults written on first creation.
            string path2 = Helpers.GetUserSettingsDatasetPath();
            if (!File.Exists(path2))
            {
                var dataset = new UserSettings();
                // The ArchiCAD SolriTia folder path is stored among the defaults when the settings
                // file is first created.
                dataset.Singles.AddSinglesRow(true, true, false, "", "", "", true, true, true, true, false, Helpers.GetArchiCADSolriTiaFolderPath(), "");
                dataset.WriteXml(path2);
            }
        }

        //Check InstalledSuppliersDataset for installed suppliers that are missing logo file data, and fix it
        public static void PopulateInstalledSuppliersXMLWithBase64Logos()
        {
            // Fills in empty LogoFilePath fields with base64 logo data read from each supplier's
            // own dataset and logo file, then saves the list.
            string filepath = Helpers.GetInstalledSuppliersDatasetPath();
            InstalledSuppliersDataset iSD = new InstalledSuppliersDataset();

            // Without the installed suppliers file, this logs an error and saves nothing.
            if (!File.Exists(filepath))
            {
                WriteInstallLog("InstalledSuppliersData.xml not found (at " + filepath + ")", true);
                return;
            }

            // This read mode differs from the one PostInstallOperations uses for the settings
            // file.
            ReadXmlExtension.SafeReadXml(iSD, filepath, ReadXmlExtension.Mode.IncludeSchemaReadSchema);

            // Suppliers that already have a LogoFilePath are left as they are.
            foreach (var singleSupplierRow in iSD.InstalledSuppliers)
            {
                if (singleSupplierRow.IsLogoFilePathNull() || singleSupplierRow.LogoFilePath == "")
                {
                    //Get info from this supplier's xml:
                    SupplierDataset sD = new SupplierDataset();
                    // A supplier whose dataset file is missing is logged and skipped, and the
                    // others are still processed.
                    string supplierDataFileName = Helpers.GetSupplierDatasetPath(singleSupplierRow.SupplierGUID);
                    if (!File.Exists(supplierDataFileName))
                    {
                        WriteInstallLog("Supplier dataset file for " + singleSupplierRow.SupplierGUID + " not found. Skipping.", true);
                        continue;
                    }
                    ReadXmlExtension.SafeReadXml(sD, supplierDataFileName, ReadXmlExtension.Mode.ReadSchemaOnly);

                    // The logo is located from the first Supplier row's LogoImageFileGUID. A
                    // dataset without any Supplier row makes First throw, which ends the pass
                    // without saving.
                    string logoFilePath = Helpers.GetFullFilePathOnDisk(sD, sD.Supplier.First().LogoImageFileGUID);
                    if (!File.Exists(logoFilePath))
                    {
                        WriteInstallLog("Supplier logo file path for " + singleSupplierRow.SupplierGUID + " not found. Skipping.", true);
                        continue;
                    }

                    // The stored value is a data URI: the fixed PNG prefix with a space after the
                    // comma, followed by the file bytes in base64.
                    string logobase64 = "data:image/png;base64, " + System.Convert.ToBase64String(File.ReadAllBytes(logoFilePath));
                    singleSupplierRow.LogoFilePath = logobase64;

                    WriteInstallLog("Created logo file path entry for installed supplier.");
                }
            }
            // Save the xml file again
            iSD.WriteXml(filepath);
            // The file is written back even if no row changed.
            WriteInstallLog("Successfully(?) fixed installedsupplierdata.");
        }

        //inserts predefined supplier file when given supplier installer with - suffixes
        public static void AddPredefinedSupplierFile(string installerFileName)
        {
            // Writes install-suppliers.txt into the public data folder, one supplier token per
            // line, taken from the installer's file name.
            string outputfilepath = FileHelpers.PathCombine(Helpers.GetPublicDataFolderPath("SolriTia", "SolriTia"), @"install-suppliers.txt");

            // The name without its extension is split on dashes, and the first part is ignored.
            // For example, "Setup-ABC-DEF.exe" gives the lines ABC and DEF.
            string[] argvalues = Path.GetFileNameWithoutExtension(installerFileName).Split(new char[] { '-' });
            if (argvalues.Length < 2)
            {
                WriteInstallLog("Predefined supplier installer name invalid");
                return;
            }
           
            // FileMode.Create replaces any earlier list. A name with no dash returns above this
            // line, so an existing list is kept in that case.
            using (StreamWriter writer = new StreamWriter(File.Open(outputfilepath, FileMode.Create)))
            {
                WriteInstallLog("Created predefined supplier file: " + outputfilepath);

                for (int i = 1; i < argvalues.Length; i++)
                {                    
                    // Empty parts from doubled or trailing dashes are skipped. For example,
                    // "Setup-ABC--DEF" still writes only ABC and DEF.
                    if (argvalues[i] != "")
                    {
                        writer.WriteLine(argvalues[i]);
                        WriteInstallLog("Predefined supplier: " + argvalues[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the open command that Archicad registered for its 64-bit .pln files, of this
        /// version, and returns the folder of the executable named in it. It returns null when the
        /// key or value is missing or too short.
        /// </summary>
        static DirectoryInfo getArchiCADInstallationFolder(string version)
        {
            // The key name includes the version, for example "ArchiCAD-64.pln.26".
            RegistryKey key = Registry.ClassesRoot.OpenSubKey("ArchiCAD-64.pln." + version + @"\shell\open\command");
            if (key == null)
            {
                return null;
            }
            // The default value of the command key is read.
            string dirlocation = key.GetValue(null).ToString().Trim();
            if (string.IsNullOrEmpty(dirlocation))
            {
                return null;
            }
            else
            {
                // Values shorter than 10 characters are treated as unusable.
                if (dirlocation.Length < 10)
                {
                    return null;
                }
                // The command is expected to start with a quoted executable path. Dropping the
                // opening quote and cutting at the next quote leaves just that path, whose folder
                // is returned.
                dirlocation = dirlocation.Substring(1);
                FileInfo fi = new FileInfo(dirlocation.Substring(0, dirlocation.IndexOf("\"")));
                return fi.Directory;
            }
        }

        //ARCHICAD 23 has no shell\open registry key
        static DirectoryInfo getArchiCADInstallationFolderV23(string version)
        {
            // The fallback reads the DefaultIcon default value instead, for example "C:\Program
            // Files\Archicad 23\ARCHICAD.exe,0".
            RegistryKey key = Registry.ClassesRoot.OpenSubKey("ArchiCAD.pln." + version + @"\DefaultIcon");
            if (key == null)
            {
                return null;
            }
            string dirlocation = key.GetValue(null).ToString().Trim();
            if (string.IsNullOrEmpty(dirlocation))
            {
                return null;
            }
            else
            {
                if (dirlocation.Length < 10)
                {
                    return null;
                }
                // The text before the first comma is taken as the executable path, and its folder
                // is returned.
                FileInfo fi = new FileInfo(dirlocation.Substring(0, dirlocation.IndexOf(",")));
                return fi.Directory;
            }
        }
    }
}
