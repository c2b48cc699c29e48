/*
 * Installs a BricsCAD plug-in that, at the first idle after loading, rewrites and loads a partial
 * menu with one entry per installed supplier whose platform mask includes BricsCAD. The
 * PRODLIB_SHOWUI command takes a supplier GUID, opens the library window over IPC and subscribes
 * the insert handler, which reads the requested drawing in as a block and places it. Unloading the
 * plug-in stops the IPC server processes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using ElreRia;
using SolriTia.IPCCommon;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using VeldeVo;
using Application = Bricscad.ApplicationServices.Application;

namespace ProdLib_BcadExtension
{
    /// <summary>
    /// The plug-in's start: on the first idle it writes the partial menu with one item per installed
    /// BricsCAD supplier and loads it; each item runs PRODLIB_SHOWUI with the supplier GUID, which opens
    /// the library window and inserts what it asks for.
    /// </summary>
    public class ApplicationClass : IExtensionApplication
    {
        /// <summary>
        /// The trailing space ends the command name in a menu macro, so text placed after it is
        /// read as input to the command's first prompt.
        /// </summary>
        public static string COMMAND_PRODLIB_SHOWUI = "PRODLIB_SHOWUI ";
        public static string _supplierItemDescription = "Launch {0} User Interface";

        private static string _cuiFile = "prodlib4bcad.cui";
        private static string _menuName = "ProdLib";

        public void Initialize()
        {
            // The menu is built at idle rather than here; the handler unsubscribes itself first,
            // so the menu is built once per load.
            Application.Idle += Application_OnIdle;
        }

        public void Terminate()
        {
            IPCManager.StopAllServerProcesses();
        }

        private void Application_OnIdle(object sender, EventArgs e)
        {
            Application.Idle -= Application_OnIdle;
            CreateOrUpdateMenu();
        }

        [CommandMethod("PRODLIB_MAIN", "PRODLIB_SHOWUI", CommandFlags.Transparent)]
        public void PRODLIB_SHOWUI()
        {
            IPCProcessTools.SetClientWindowHwnd(Application.MainWindow.Handle);
            // A set running flag makes a repeated call return before any prompt.
            if (IPCWrapper_MainWindow.windowRunning)
            {
                return;
            }

            Document doc = Application.DocumentManager.MdiActiveDocument;
            // With AllowSpaces false, a space ends the answer like Enter; an empty answer returns
            // without opening a window.
            string supplierGuid = doc.Editor.GetString(new PromptStringOptions("\nSupplier: ") { AllowSpaces = false }).StringResult;
            if (supplierGuid == "")
            {
                return;
            }

            IPCWrapper_MainWindow wrapper_mainWindow = new IPCWrapper_MainWindow();
            if (wrapper_mainWindow.Cancelled)
            {
                return;
            }

            BcadTools.ReadBcadVersion(out decimal bcadVer, out decimal prodLibSoftVer);
            wrapper_mainWindow.CadSoftware = ConstsAndEnums.CADSoftware.BricsCAD;
            wrapper_mainWindow.SoftwareVersion = prodLibSoftVer;
            IPCWrapper_MainWindow.MainSupplierGUID = supplierGuid;
            // Each insert request from the window is handled by window_OnInsertRequested.
            wrapper_mainWindow.OnInsertRequested += window_OnInsertRequested;
            wrapper_mainWindow.Show();
        }

        /// <summary>
        /// Reads the requested drawing (DXF or DWG) in as a block named after the file, asks for the
        /// insertion point, places a reference to it in the current space and marks it with the "ProdLib"
        /// XData. Cancelling the prompt leaves the drawing as it was.
        /// </summary>
        private void window_OnInsertRequested(object sender, InsertRequestEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // The request arrives as an event, outside a command, so the document must be locked
            // before its database is changed.
            using (doc.LockDocument())
            {
                Database db = doc.Database;
                ObjectId blockRefId;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    ObjectId blockId;
                    // The source database has no default drawing and is disposed once Insert has
                    // copied its contents into a block definition.
                    using (Database source = new Database(false, true))
                    {
                        if (Path.GetExtension(e.FullFilename).ToLower() == ".dxf")
                        {
                            source.DxfIn(e.FullFilename, FileHelpers.PathCombine(Helpers.GetApplicationDataFolderPath("SolriTia", "SolriTia"), "DxfInLog.txt"));
                        }
                        else
                        {
                            source.ReadDwgFile(e.FullFilename, FileShare.Read, false, "");
                        }
                        // The block is named after the file: " Desk A.dwg" gives " Desk A",
                        // trimmed to "Desk A".
                        blockId = db.Insert(Path.GetFileNameWithoutExtension(e.FullFilename).Trim(' '), source, true);
                    }

                    PromptPointResult point = doc.Editor.GetPoint(new PromptPointOptions("\nSpecify the insertion point: "));
                    if (point.Status != PromptStatus.OK)
                    {
                        // Leaving before Commit aborts the transaction, so the block definition
                        // inserted above is rolled back too and no XData is written.
                        return;
                    }

                    // The picked point is used as the position as it stands: no rotation prompt
                    // and no UCS transform.
                    var blockRef = new BlockReference(point.Value, blockId);
                    blockRefId = ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(blockRef);
                    tr.AddNewlyCreatedDBObject(blockRef, true);
                    tr.Commit();
                }

                // XData is written after the commit, on the id of the committed reference.
                XDataHelper.SetXData(blockRefId, e.SupplierGUID, e.ItemGUID, e.FullFilename);
            }
        }

        public void CreateOrUpdateMenu()
        {
            try
            {
                dynamic bcadApp = Application.AcadApplication;
                // Any loaded group with the same name is unloaded first, so the rewritten file can
                // be loaded in its place.
                foreach (var menuGroup in bcadApp.MenuGroups)
                {
                    if (menuGroup.Name == _menuName)
                    {
                        menuGroup.Unload();
                    }
                }

                PartialCUICreator creator = new PartialCUICreator(Path.Combine(Helpers.GetPublicDMDFolderPath(), _cuiFile));
                creator.CreateMenuGroup(_menuName);
                foreach (SolriTiaDataset.SuppliersRow supplier in GetSuppliers())
                {
                    creator.AddMenuItem(supplier);
                }
                creator.Save();
                bcadApp.MenuGroups.Load(creator._path);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>The installed suppliers that have the BricsCAD platform, sorted by name.</summary>
        private static List<SolriTiaDataset.SuppliersRow> GetSuppliers()
        {
            var installedSuppliers = new InstalledSuppliersDataset();
            installedSuppliers.SafeReadXml(Helpers.GetInstalledSuppliersDatasetPath());
            var solriTiaDataset = new SolriTiaDataset();
            solriTiaDataset.SafeReadXml(Helpers.GetSolriTiaDatasetPath());

            var installedGuids = installedSuppliers.InstalledSuppliers.Select(row => row.SupplierGUID).ToList();
            // CADPlatforms is a bit mask; a supplier is kept when its BricsCAD bit is set,
            // whatever other bits it has, and when its GUID is among the installed ones.
            return solriTiaDataset.Suppliers
                .Where(supplier => installedGuids.Contains(supplier.GUID) && !supplier.IsCADPlatformsNull() && (supplier.CADPlatforms & (int)ConstsAndEnums.CADSoftware.BricsCAD) > 0)
                .OrderBy(supplier => supplier.Name)
                .ToList();
        }

        /// <summary>
        /// Puts a line break after the first word: "Acme Office Chairs" gives "Acme\nOffice
        /// Chairs"; one word, or an empty string, comes back unchanged; "A  B" (two spaces) gives
        /// "A\n B".
        /// </summary>
        public static string FixName(string name)
        {
            var split = name.Split(' ');
            return split.Count() == 1 ? split.First() : split.First() + "\n" + split.Skip(1).Aggregate((a, b) => a + " " + b);
        }
    }
}
