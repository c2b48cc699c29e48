using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using ElreRia;
using SolriTia.IPCCommon;
using VeldeVo;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace ProdLib_AcadExtension
{
	/// <summary>
	/// The commands the plug-in's toolbar sends (PRODLIB_SHOWUI from a supplier item, BP from the button
	/// itself) and the insert of a supplier's drawing as a block, which the main window and WebLib ask for.
	/// </summary>
	public class AcadCommands
	{
		[CommandMethod("PRODLIB_MAIN", "PRODLIB_SHOWUI", CommandFlags.Transparent)]
		public void PRODLIB_SHOWUI()
		{
			IPCProcessTools.SetClientWindowHwnd(Application.MainWindow.Handle);
			if (IPCWrapper_MainWindow.windowRunning)
				return;

			Document doc = Application.DocumentManager.MdiActiveDocument;
			string supplierGuid = doc.Editor.GetString(new PromptStringOptions("\nSupplier: ") { AllowSpaces = false }).StringResult;
			if (supplierGuid == "")
				return;

			IPCWrapper_MainWindow wrapper_mainWindow = new IPCWrapper_MainWindow();
			if (wrapper_mainWindow.Cancelled)
				return;

			wrapper_mainWindow.CadSoftware = ConstsAndEnums.CADSoftware.AUTOCAD;
			wrapper_mainWindow.SoftwareVersion = GetCadSoftwareVersion();
			IPCWrapper_MainWindow.MainSupplierGUID = supplierGuid;
			wrapper_mainWindow.OnInsertRequested += (sender, e) => InsertDwgAsBlock(e.FullFilename, e.SupplierGUID, e.ItemGUID, e.PropertyValueInfos, e.EnableDoNotSetCADParametersForAttachment);
			wrapper_mainWindow.Show();
		}

		[CommandMethod("PRODLIB_MAIN", "BP", CommandFlags.Session)]
		public void BP()
		{
			new WebLibCommandClass(Application.MainWindow.Handle).Execute();
		}

		private static decimal _cadSoftwareVersion;
		public static decimal GetCadSoftwareVersion()
		{
			if (_cadSoftwareVersion == 0)
				_cadSoftwareVersion = Convert.ToDecimal(Application.Version.Major + "." + Application.Version.Minor, CultureInfo.InvariantCulture);
			return _cadSoftwareVersion;
		}

		/// <summary>
		/// Reads the drawing (DXF or DWG) in as a block named after the file, asks for the insertion point and
		/// rotation, places a reference to it in the current space, sets its dynamic properties from the item's
		/// double values and marks it with the "ProdLib" XData. Cancelling a prompt leaves the drawing as it was.
		/// </summary>
		public static void InsertDwgAsBlock(string dwgPath, string supplierGuid, string itemGuid, Dictionary<string, PropertyValueInfo> propertyValues, bool enableDoNotSetCADParametersForAttachment)
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;
			using (doc.LockDocument())
			{
				Database db = doc.Database;
				ObjectId blockRefId;
				using (Transaction tr = db.TransactionManager.StartTransaction())
				{
					ObjectId blockId;
					using (Database source = new Database(false, true))
					{
						if (Path.GetExtension(dwgPath).ToLower() == ".dxf")
							source.DxfIn(dwgPath, FileHelpers.PathCombine(Helpers.GetApplicationDataFolderPath("SolriTia", "SolriTia"), "DxfInLog.txt"));
						else
							source.ReadDwgFile(dwgPath, FileShare.Read, false, "");
						blockId = db.Insert(Path.GetFileNameWithoutExtension(dwgPath).Trim(' '), source, true);
					}

					PromptPointResult point = doc.Editor.GetPoint(new PromptPointOptions("\nSpecify the insertion point: "));
					if (point.Status != PromptStatus.OK)
						return;
					PromptDoubleResult rotation = doc.Editor.GetAngle(new PromptAngleOptions("\nSpecify the rotation: ") { UseBasePoint = true, BasePoint = point.Value });
					if (rotation.Status != PromptStatus.OK)
						return;

					// The picked point and angle are in the user coordinate system.
					var blockRef = new BlockReference(point.Value, blockId) { Rotation = rotation.Value };
					blockRef.TransformBy(doc.Editor.CurrentUserCoordinateSystem);
					blockRefId = ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(blockRef);
					tr.AddNewlyCreatedDBObject(blockRef, true);

					if (blockRef.IsDynamicBlock && propertyValues != null)
					{
						foreach (DynamicBlockReferenceProperty property in blockRef.DynamicBlockReferencePropertyCollection)
						{
							foreach (PropertyValueInfo valueInfo in propertyValues.Values)
							{
								bool excluded = enableDoNotSetCADParametersForAttachment && valueInfo.PropertyValueRow != null && valueInfo.PropertyValueRow.DoNotSetCADParameter;
								if (!excluded && valueInfo.AutoCADPropertyName == property.PropertyName && valueInfo.ValueTypeGUID == "valuetype_double")
									property.Value = double.Parse(valueInfo.FinalValue.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture);
							}
						}
					}
					tr.Commit();
				}

				XDataHelper.SetXData(blockRefId, supplierGuid, itemGuid, dwgPath);
			}
		}
	}
}
