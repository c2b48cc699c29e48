/*
 * AutoCAD extension entry point that adds a ProdLib menu button to the quick access toolbar and
 * logs copy or paste of tagged block references. Initialize hooks the active document's database
 * and the document manager, so each activated document holds one ObjectAppended subscription and a
 * destroyed one loses it. The toolbar button is built once, on the first Idle event, from the
 * installed suppliers list matched against the supplier dataset; each supplier that supports
 * AutoCAD becomes a menu item sending its own command. Terminate removes the application-level
 * handlers again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Drawing;

using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Interop;

using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;

using ProdLib_AcadExtension_2014.Properties;
using System.Data;
using ElreRia;

using SolriTia.Logger;
using static VeldeVo.ConstsAndEnums;
using DaldeVo;


namespace ProdLib_AcadExtension
{
	public class ExtApp : IExtensionApplication
	{
		private const string appText = "ProdLib";
		private const string appDesc = "ProdLib";
		private const string smallFile = "logo.ico";
		/// <summary>
		/// Command string the toolbar button itself sends through AutoCADCommandHandler, which
		/// appends the trailing space.
		/// </summary>
		private const string bpCmd = "_.BP";

		public void Initialize()
		{
			ComponentManager.ApplicationMenu.Opening += this.ApplicationMenu_Opening;//for every new ribbon being opened to add menu
			var doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			// Only the document active at load time is hooked here; documents activated later are
			// hooked by DocumentManager_DocumentActivated.
			if (doc != null)
				doc.Database.ObjectAppended += new ObjectEventHandler(Database_ObjectAppended);

			Autodesk.AutoCAD.ApplicationServices.Application.Idle += new EventHandler(Application_OnIdle);
			Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentActivated += DocumentManager_DocumentActivated;
			Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentToBeDestroyed += DocumentManager_DocumentToBeDestroyed;
		}

		private void DocumentManager_DocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
		{
			if (e == null || e.Document == null)
			{
				return;
			}
			e.Document.Database.ObjectAppended -= Database_ObjectAppended;
		}

		private void DocumentManager_DocumentActivated(object sender, DocumentCollectionEventArgs e)
		{
			if (e == null || e.Document == null)
			{
				return;
			}
			// Removing before adding keeps a single subscription when a document is activated
			// again; removing a handler that is not attached has no effect.
			e.Document.Database.ObjectAppended -= Database_ObjectAppended;
			e.Document.Database.ObjectAppended += Database_ObjectAppended;
		}

		private void Database_ObjectAppended(object sender, ObjectEventArgs e)
		{
			try
			{
				var doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
				if (doc == null)
				{
					return;
				}
				if (doc.CommandInProgress == null)
				{
					return;
				}
				// Only objects appended while a command whose name contains PASTE or COPY is
				// running get past this point, compared in upper case; e.g. PASTECLIP or COPYBASE
				// pass, while INSERT returns here.
				if (!doc.CommandInProgress.ToUpper().Contains("PASTE") && !doc.CommandInProgress.ToUpper().Contains("COPY"))
					return;

				var dbObject = e.DBObject;
				if (dbObject != null && dbObject.IsReadEnabled)
				{
					var blockRef = dbObject as BlockReference;
					string supplierGuid, filePath, itemGuid;
					// Block references whose name starts with "A$" are skipped, and a block is
					// logged only when GetXData finds a non-empty first ProdLib string on it.
					if (blockRef != null && blockRef.BlockName != null && 
						!(blockRef.BlockName.StartsWith("A$")) &&
						XDataHelper.GetXData(blockRef, out supplierGuid, out filePath, out itemGuid))
					{
						Logger.Log(filePath, CADSoftware.AUTOCAD.ToString() + " " + AcadCommands.GetCadSoftwareVersion().ToString(), itemGuid, StructuralTypes.COLUMN, true);
					}
				}
			}
			catch (System.Exception ex)
			{
			}
		}

		public void Terminate()
		{
			ComponentManager.ApplicationMenu.Opening -= this.ApplicationMenu_Opening;//for every new ribbon being opened to add menu
			Autodesk.AutoCAD.ApplicationServices.Application.Idle -= new EventHandler(Application_OnIdle);
			Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentActivated -= DocumentManager_DocumentActivated;
			Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentToBeDestroyed -= DocumentManager_DocumentToBeDestroyed;
		}

		/// <summary>
		/// Runs on the first Idle event only: it unsubscribes itself before adding the toolbar
		/// button, so later idle events do nothing.
		/// </summary>
		private void Application_OnIdle(object sender, EventArgs e)
		{
			Autodesk.AutoCAD.ApplicationServices.Application.Idle -= new EventHandler(Application_OnIdle);

			AddQuickAccessToolbarItem();
		}

		private void ApplicationMenu_Opening(object sender, EventArgs e)
		{
			// One-shot as well: the handler removes itself on the first menu opening.
			ComponentManager.ApplicationMenu.Opening -= this.ApplicationMenu_Opening;

			AddApplicationMenu();
		}

		private void AddApplicationMenu()
		{
		}

		/// <summary>
		/// The button is added even when the installed suppliers file or the supplier dataset file
		/// is missing; it then simply has no menu items.
		/// </summary>
		private void AddQuickAccessToolbarItem()
		{
			QuickAccessToolBarSource quickAccessToolBar = ComponentManager.QuickAccessToolBar;
			if (quickAccessToolBar == null)
				return;

			RibbonMenuButton rMenuButton = new RibbonMenuButton();
			rMenuButton.Id = "RibbonMenuButton_ProdLib";
			rMenuButton.Text = "ProdLib";
			rMenuButton.Description = "ProdLib";
			rMenuButton.Id = "ProdLib_button";

			rMenuButton.Image = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(Resources.logo_16.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(16, 16));

			if (File.Exists(Helpers.GetInstalledSuppliersDatasetPath()))
			{
				InstalledSuppliersDataset insSuppliers = null;
				try
				{
					insSuppliers = new InstalledSuppliersDataset();
					insSuppliers.SafeReadXml(Helpers.GetInstalledSuppliersDatasetPath());
				}
				catch
				{
					MessageBox.Show("Error: " + Helpers.GetInstalledSuppliersDatasetPath() + " is not a valid xml-file", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
				}

				string prodlibDatasetPath = Helpers.GetSolriTiaDatasetPath();

				var prodlibDataset = new SolriTiaDataset();
				if (File.Exists(prodlibDatasetPath))
				{
					try
					{
						prodlibDataset.SafeReadXml(prodlibDatasetPath, ReadXmlExtension.Mode.IgnoreSchema | ReadXmlExtension.Mode.SortColumns);
					}
					catch
					{
						MessageBox.Show("Error: " + prodlibDatasetPath + " is not a valid xml-file", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
					}

					List<SolriTiaDataset.SuppliersRow> suppliersRows = new List<SolriTiaDataset.SuppliersRow>();

					// Matches by GUID: each installed supplier keeps the first dataset supplier
					// with the same GUID, installed GUIDs absent from the dataset are dropped, and
					// duplicates in the dataset collapse to one entry.
					foreach (InstalledSuppliersDataset.InstalledSuppliersRow row in insSuppliers.InstalledSuppliers)
					{
						var supplierRows = from suppliersrow in prodlibDataset.Suppliers.Cast<SolriTiaDataset.SuppliersRow>()
						                   where suppliersrow.GUID == row.SupplierGUID
						                   select suppliersrow;
						if (supplierRows.Count() > 0)
							suppliersRows.Add(supplierRows.First());
					}
					// Sorted by name so the menu lists suppliers alphabetically, e.g. names B, A,
					// C become A, B, C.
					suppliersRows.Sort((SolriTiaDataset.SuppliersRow emp1, SolriTiaDataset.SuppliersRow emp2) => emp1.Name.CompareTo(emp2.Name));
					foreach (SolriTiaDataset.SuppliersRow suppliersRow in suppliersRows)
					{
						// CADPlatforms is a bit mask; a supplier gets a menu item only when the
						// AutoCAD bit is set, and a null mask excludes it.
						if (suppliersRow.IsCADPlatformsNull() || (suppliersRow.CADPlatforms & (int)CADSoftware.AutoCAD) == 0)
							continue;
						ImageSource supplierSmallLogoBitmap = UIHelpers.ImageToImageSource(Helpers.GetSupplierSmallLogoImage(suppliersRow.GUID));

						RibbonMenuItem item1 = new RibbonMenuItem();
						item1.Id = "ribbonMenuItemID_" + suppliersRow.Name;
						item1.Text = suppliersRow.Name;
						item1.Id = "ProdLib_" + item1.Text;
						item1.Image = supplierSmallLogoBitmap;
						// The trailing space ends the command line input, so a click runs
						// PRODLIB_SHOWUI with the supplier GUID as its argument through
						// MyAdskCommandHandler.
						item1.CommandParameter = "PRODLIB_SHOWUI " + suppliersRow.GUID + " ";
						item1.ToolTip = "Launch " + suppliersRow.Name + " User Interface";
						item1.CommandHandler = new MyAdskCommandHandler();

						rMenuButton.Items.Add(item1);
					}

					suppliersRows.Clear();
				}
			}

			// The button's own click sends bpCmd, while each item keeps its own handler set above.
			rMenuButton.CommandHandler = new AutoCADCommandHandler(bpCmd);

			quickAccessToolBar.AddStandardItem(rMenuButton);
		}

		/// <summary>
		/// Loads the first frame of an .ico file from the assembly's folder, or returns null when
		/// that file does not exist.
		/// </summary>
		private ImageSource GetIcon(string ico)
		{
			string filePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + ico;
			if (File.Exists(filePath))
			{
				using (Stream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					return new IconBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default).Frames[0];
				}
			}

			return null;
		}
	}
}
