/*
 * Reads and writes the ProdLib extended data on a drawing object: the application name followed by
 * three strings, stored in the order supplier GUID, item GUID, drawing path. Writing registers the
 * application name first, inside the active document's transactions.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace ProdLib_AcadExtension
{
	public class XDataHelper
	{
		public static bool GetXData(DBObject obj, out string supplierGuid, out string itemGuid, out string dwgPath)
		{
			// Outputs start empty, so a failed or missing read leaves them empty and the method
			// returns false.
			supplierGuid = itemGuid = dwgPath = "";
			if (obj == null)
				return false;

			try
			{
				ResultBuffer prodlib_data = obj.GetXDataForApplication("ProdLib");
				if (prodlib_data != null)
				{
					int index = 0;
					ResultBufferEnumerator e = prodlib_data.GetEnumerator();
					while (e.MoveNext())
					{
						TypedValue rb = e.Current;

						// Position 0 must be the ProdLib application name or reading stops;
						// positions 1 to 3 fill the outputs when they hold strings, and anything
						// past position 3 is ignored. A non-string entry still advances the
						// position and leaves its output empty.
						if (index > 3 || (index == 0 && (rb.TypeCode != (int)DxfCode.ExtendedDataRegAppName || rb.Value.ToString() != "ProdLib")))
							break;
						if (rb.TypeCode == (int)DxfCode.ExtendedDataAsciiString)
						{
							switch (index)
							{
								case 1:
									supplierGuid = rb.Value.ToString();
									break;
								case 2:
									itemGuid = rb.Value.ToString();
									break;
								case 3:
									dwgPath = rb.Value.ToString();
									break;
								default:
									break;
							}
						}
						index++;
					}
					prodlib_data.Dispose();
				}
			}
			catch (System.Exception ex)
			{
			}

			// Success means only that a supplier GUID was found; the other outputs may still be
			// empty.
			return supplierGuid != "";
		}

		public static bool SetXData(ObjectId objId, string supplierGuid, string itemGuid, string dwgPath)
		{
			// Refuses invalid ids and empty strings; e.g. an empty path returns false without
			// touching the object.
			if (!objId.IsValid || supplierGuid == "" || itemGuid == "" || dwgPath == "")
				return false;

			try
			{
				using (Transaction tr = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
				{
					DBObject acObj = tr.GetObject(objId, OpenMode.ForWrite);
					// Runs its own transaction nested in the outer one, so the application name is
					// registered before the XData that names it is assigned.
					AddRegAppTableRecord("ProdLib");
					ResultBuffer rb = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "ProdLib"), new TypedValue((int)DxfCode.ExtendedDataAsciiString, supplierGuid), new TypedValue((int)DxfCode.ExtendedDataAsciiString, itemGuid), new TypedValue((int)DxfCode.ExtendedDataAsciiString, dwgPath));
					acObj.XData = rb;
					rb.Dispose();
					tr.Commit();
                }

				return true;
			}
			catch (System.Exception ex)
			{
			}
			return false;
		}

		private static void AddRegAppTableRecord(string regAppName)
		{
			Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			Autodesk.AutoCAD.EditorInput.Editor ed = doc.Editor;
			Database db = doc.Database;
			using (Transaction tr = doc.TransactionManager.StartTransaction())
			{
				RegAppTable rat = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForRead, false);
				if (!rat.Has(regAppName))
				{
					rat.UpgradeOpen();
					RegAppTableRecord ratr = new RegAppTableRecord();
					ratr.Name = regAppName;
					rat.Add(ratr);
					tr.AddNewlyCreatedDBObject(ratr, true);
				}
				tr.Commit();
			}
		}
	}
}
