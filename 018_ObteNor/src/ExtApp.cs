/*
 * Hooks the add-in into the CAD session: it adds a Quick Access Toolbar button with one entry per
 * installed supplier, and it logs block references created by a copy or explode. Initialize
 * subscribes to the active drawing's database events and to document activation and destruction,
 * so each drawing the user switches to gets the same database handlers. A copy is tracked in three
 * steps: BeginDeepClone sets the shared copy_begin_record flag, ObjectAppended gathers new block
 * references into copy_ids while the flag is set, and DeepCloneEnded logs those carrying SolriTia
 * extended data before clearing both. The toolbar is built on the first idle event after
 * Initialize.
 */
using System;
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.Windows;
using System.Collections.Generic;
using SolriTia.Logger;
using VeldeVo;
using ElreRia;

namespace ObteNor
{
    public class ExtApp
    {
        /// <summary>
        /// Host application object; its SOLRITIA_LOAD is called from the first idle event.
        /// </summary>
        private ApplicationClass _appClass;
        /// <summary>
        /// Handles of block references appended during the current copy. The field is static, so
        /// all open drawings share it. A HashSet keeps a block that is appended twice from being
        /// logged twice.
        /// </summary>
        public static HashSet<IntPtr> copy_ids = new HashSet<IntPtr>();
        /// <summary>
        /// True from the start of a copy or explode clone until DeepCloneEnded runs; while it is
        /// false, ObjectAppended ignores every object.
        /// </summary>
        public static bool copy_begin_record = false;

        const string appText = "SolriTia";
        const string appDesc = "SolriTia";
        const string smallFile = "logo.ico";
        const string bpCmd = "_.BP";
        
        public ExtApp(ApplicationClass ac)
        {
            _appClass = ac;
        }

        /// <summary>
        /// Call once at load. If no drawing is open yet, the database handlers are attached later
        /// by DocumentManager_DocumentActivated.
        /// </summary>
        public void Initialize()
        {
            Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            if (doc != null)
            {
                doc.Database.ObjectAppended += Database_ObjectAppended;
                doc.Database.BeginDeepClone += Database_BeginDeepClone;
                doc.Database.DeepCloneEnded += Database_DeepCloneEnded;
            }
            ZwSoft.ZwCAD.ApplicationServices.Application.Idle += Application_OnIdle;
            ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.DocumentActivated += DocumentManager_DocumentActivated;
            ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.DocumentToBeDestroyed += DocumentManager_DocumentToBeDestroyed;
        }

        /// <summary>
        /// Removes only the application and document-manager subscriptions;
        /// DocumentManager_DocumentToBeDestroyed drops the database handlers for each closing
        /// drawing.
        /// </summary>
        public void Terminate()
        {
            ZwSoft.ZwCAD.ApplicationServices.Application.Idle -= Application_OnIdle;
            ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.DocumentActivated -= DocumentManager_DocumentActivated;
            ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.DocumentToBeDestroyed -= DocumentManager_DocumentToBeDestroyed;
        }

        /// <summary>
        /// Detaches the three database handlers from a closing drawing so its database no longer
        /// calls into this object.
        /// </summary>
        private void DocumentManager_DocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
        {
            if (e == null || e.Document == null)
                return;
            e.Document.Database.ObjectAppended -= Database_ObjectAppended;
            e.Document.Database.BeginDeepClone -= Database_BeginDeepClone;
            e.Document.Database.DeepCloneEnded -= Database_DeepCloneEnded;
        }

        private void DocumentManager_DocumentActivated(object sender, DocumentCollectionEventArgs e)
        {
            if (e == null || e.Document == null)
                return;

            // Removing ObjectAppended before adding it keeps a drawing that is activated again
            // from holding two subscriptions to that handler.
            e.Document.Database.ObjectAppended -= Database_ObjectAppended;
            e.Document.Database.ObjectAppended += Database_ObjectAppended;
            e.Document.Database.BeginDeepClone += Database_BeginDeepClone;
            e.Document.Database.DeepCloneEnded += Database_DeepCloneEnded;
        }

        private static void Database_BeginDeepClone(object sender, IdMappingEventArgs e)
        {
            var db = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            // Only copy and explode clones start recording; any other clone context leaves the
            // flag unchanged.
            if (e.IdMapping.DeepCloneContext == DeepCloneType.Copy || e.IdMapping.DeepCloneContext == DeepCloneType.Explode)
            {
                copy_begin_record = true;
            }
        }

        private static void Database_DeepCloneEnded(object sender, EventArgs e)
        {
            var db = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            // Outside a recorded clone this does nothing, so clones of other kinds never log.
            if (copy_begin_record)
            {
                copy_begin_record = false;
                foreach (IntPtr id in copy_ids)
                {
                    // Each stored handle is turned back into an ObjectId. Blocks without SolriTia
                    // extended data make GetXData return false and are skipped; each remaining
                    // block is logged once as a single item with its item GUID and drawing path.
                    if (XDataHelper.GetXData(new ObjectId(id), out string supplierGuid, out string itemGuid, out string filePath))
                    {
                        string clientVersion = $"ZWCad {ApplicationClass.GetCadSoftwareVersion()}";
                        Logger.Log(itemGuid, clientVersion, filePath, ConstsAndEnums.StructuralTypes.Single, true);
                    }
                }
                copy_ids.Clear();
            }
        }

        private void Database_ObjectAppended(object sender, ObjectEventArgs e)
        {
            if (!copy_begin_record)  return;

            // Any exception while inspecting the object is swallowed, so that object is simply not
            // recorded and the copy goes on.
            try
            {
                var db = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
                DBObject ent = e.DBObject;
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    if (ent.IsReadEnabled)
                    {
                        BlockReference blkRef = ent as BlockReference;
                        if (blkRef != null && copy_begin_record)
                        {
                            // The raw handle is stored rather than the ObjectId; DeepCloneEnded
                            // rebuilds the ObjectId from it.
                            copy_ids.Add(blkRef.Id.OldIdPtr);
                        }
                    }
                    trans.Commit();
                }
            }
            catch (System.Exception)
            {

            }
        }

        
        void Application_OnIdle(object sender, EventArgs e)
        {
            // Unsubscribing first means the toolbar setup and SOLRITIA_LOAD run only once, on the
            // first idle event.
            ZwSoft.ZwCAD.ApplicationServices.Application.Idle -= Application_OnIdle;
            AddQuickAccessToolbarItem();
            _appClass.SOLRITIA_LOAD();
        }

        void AddQuickAccessToolbarItem()
        {
            var qat = ComponentManager.QuickAccessToolBar;
            if (qat != null)
            {
                var button = new RibbonMenuButton();
                button.Id = "RibbonMenuButton_SolriTia";
                button.Text = appText;
                button.Description = appDesc;
                // This second assignment replaces the ID set three lines above, so the button ends
                // up with the ID SolriTia_button.
                button.Id = "SolriTia_button";
                button.Image = DaldeVo.UIHelpers.ImageToImageSource(ObteNor.Properties.Resources.logo_16);

                var regMngPath = ElreRia.Helpers.GetInstalledSuppliersDatasetPath();
                // Supplier entries are added only when both the installed-suppliers file and the
                // SolriTia dataset file exist; otherwise the button is added with no entries.
                if (System.IO.File.Exists(regMngPath))
                {
                    ElreRia.InstalledSuppliersDataset newDS = null;
                    try
                    {
                        newDS = new ElreRia.InstalledSuppliersDataset();
                        // Read errors here and below are ignored, and the code continues with
                        // whatever the dataset then holds.
                        newDS.SafeReadXml(regMngPath, ElreRia.ReadXmlExtension.Mode.ReadWrite);
                    }
                    catch { }
                    var path = ElreRia.Helpers.GetSolriTiaDatasetPath();
                    var solriTiaDS = new ElreRia.SolriTiaDataset();
                    if (System.IO.File.Exists(path))
                    {
                        try
                        {
                            solriTiaDS.SafeReadXml(path, ElreRia.ReadXmlExtension.Mode.IncrementalRead);
                        }
                        catch { }
                        var filteredList = new System.Collections.Generic.List<ElreRia.SolriTiaDataset.SuppliersRow>();
                        foreach (var row in newDS.InstalledSuppliers)
                        {
                            // Finds the SolriTia supplier row whose GUID matches the installed
                            // supplier. An installed supplier with no matching row is skipped, and
                            // when several rows match, only the first is kept.
                            var expression = solriTiaDS.Suppliers.Cast<ElreRia.SolriTiaDataset.SuppliersRow>().Where<ElreRia.SolriTiaDataset.SuppliersRow>(suppliersrow => suppliersrow.GUID == row.SupplierGUID);
                            if (expression.Count() > 0)
                            {
                                filteredList.Add(expression.First());
                            }
                        }
                        // Entries appear in name order, using the culture-sensitive comparison of
                        // string.CompareTo.
                        filteredList.Sort((emp1, emp2) => emp1.Name.CompareTo(emp2.Name));
                        foreach (var row in filteredList)
                        {
                            // Only suppliers whose platform flags include ZwCAD are listed.
                            if (!row.IsCADPlatformsNull() && (row.CADPlatforms & (int)ConstsAndEnums.CADSoftware.ZWCAD) > 0)
                            {
                                var ico = ElreRia.Helpers.GetSupplierSmallLogoImage(row.GUID);
                                System.Windows.Media.ImageSource img = DaldeVo.UIHelpers.ImageToImageSource(ico);
                                var item = new RibbonMenuItem { Id = "ribbonMenuItemID_" + row.Name, Text = row.Name };
                                // The item ID is "SolriTia_" plus the supplier name, replacing the
                                // ID given above.
                                item.Id = "SolriTia_" + item.Text;
                                item.Image = img;
                                // The trailing space ends the GUID argument so the command line
                                // runs it; MyAdskCommandHandler sends this text when the entry is
                                // clicked.
                                item.CommandParameter = "SOLRITIA_SHOWUI " + row.GUID + " ";
                                item.CommandHandler = new MyAdskCommandHandler();
                                button.Items.Add(item);
                            }
                        }
                        filteredList.Clear();
                    }
                }

                // Clicking the button itself, rather than one of its entries, sends _.BP to the
                // command line.
                button.CommandHandler = new AutoCADCommandHandler(bpCmd);
                qat.AddStandardItem(button);
            }
        }

        /// <summary>
        /// Loads the named .ico file from the folder holding this assembly and returns its first
        /// frame, or null when no such file exists.
        /// </summary>
        System.Windows.Media.ImageSource GetIcon(string ico)
        {
            var loc = System.Reflection.Assembly.GetExecutingAssembly().Location;
            var fn = System.IO.Path.GetDirectoryName(loc) + "\\" + ico;

            System.Windows.Media.ImageSource imageSource;
            if (System.IO.File.Exists(fn))
            {
                using (var stream = new System.IO.FileStream(fn, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    imageSource = new System.Windows.Media.Imaging.IconBitmapDecoder(stream,
                        System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                        System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
                }
            }
            else
            {
                return null;
            }

            return imageSource;
        }
    }
}
