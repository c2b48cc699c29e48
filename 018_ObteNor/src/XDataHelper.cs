/*
 * Stores and recovers three strings in an entity's extended data under the registered application
 * SolriTia, using its own transactions on the active drawing. SetXData registers the application
 * name if needed and then writes the data. GetXData reads the stored values back by position and
 * reports success only when a supplier GUID was found.
 */
using System;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ElreRia;
using ZwSoft.Windows;
using SolriTia.Logger;

namespace ObteNor
{
    /// <summary>
    /// Reads and writes the "SolriTia" extended data on an entity: supplier GUID, item GUID and
    /// drawing path, in that order.
    /// </summary>
    public class XDataHelper
    {
        /// <summary>
        /// The outputs start as empty strings and stay empty for any value not found; an invalid id
        /// or any exception also yields false.
        /// </summary>
        public static bool GetXData(ObjectId objId, out string supplierGuid, out string itemGuid, out string dwgPath)
        {
            supplierGuid = itemGuid = dwgPath = "";
            if (!objId.IsValid)
                return false;

            Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            try
            {
                using (Transaction tr = doc.TransactionManager.StartTransaction())
                {
                    using (ResultBuffer rb = tr.GetObject(objId, OpenMode.ForRead).GetXDataForApplication("SolriTia"))
                    {
                        if (rb != null)
                        {
                            // Position 0 holds the application name (code 1001), and positions 1
                            // to 3 hold the strings (code 1000) in the order SetXData writes them.
                            int xDataIndex = 0;
                            foreach (TypedValue value in rb)
                            {
                                // Stops at the first entry unless it is the "SolriTia" application
                                // name, and reads no further than the four entries written by
                                // SetXData.
                                if (xDataIndex > 3 || (xDataIndex == 0 && (value.TypeCode != 1001 || value.Value.ToString() != "SolriTia")))
                                {
                                    break;
                                }

                                // A value of another type still advances the position, so its slot
                                // stays empty.
                                if (value.TypeCode == 1000)
                                {
                                    switch (xDataIndex)
                                    {
                                        case 1: supplierGuid = value.Value.ToString(); break;
                                        case 2: itemGuid = value.Value.ToString(); break;
                                        case 3: dwgPath = value.Value.ToString(); break;
                                    }
                                }

                                ++xDataIndex;
                            }
                        }
                    }
                }
            }
            catch (Exception) {}
            // Success depends only on the supplier GUID; the item GUID and path may still be
            // empty.
            return supplierGuid != "";
        }

        public static bool SetXData(ObjectId objId, string supplierGuid, string itemGuid, string dwgPath)
        {
            // The id must be valid and all three strings non-empty; otherwise nothing is written
            // and false is returned.
            if (!objId.IsValid || supplierGuid == "" || itemGuid == "" || dwgPath == "")
                return false;

            try
            {
                Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

                using (Transaction tr = doc.TransactionManager.StartTransaction())
                {
                    DBObject obj = tr.GetObject(objId, OpenMode.ForWrite);
                    // Extended data can name an application only once it is in the RegApp table;
                    // this registration runs in its own transaction, nested inside this one.
                    AddRegAppTableRecord("SolriTia");
                    using (ResultBuffer rb = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, "SolriTia"),
                                                                          new TypedValue((int)DxfCode.ExtendedDataAsciiString, supplierGuid),
                                                                          new TypedValue((int)DxfCode.ExtendedDataAsciiString, itemGuid),
                                                                          new TypedValue((int)DxfCode.ExtendedDataAsciiString, dwgPath)))
                    {
                        // Assigning XData under this application name replaces any earlier
                        // SolriTia values on the object.
                        obj.XData = rb;
                    }

                    tr.Commit();
                }
                // Reached only after the commit; any exception gives false instead.
                return true;
            }
            catch (Exception) {}
            return false;
        }

        private static void AddRegAppTableRecord(string regAppName)
        {
            Document doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor edt = doc.Editor;
            Database db = doc.Database;

            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                RegAppTable tbl;
                tbl = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForRead, false);

                // The table is opened for read and upgraded only when the name is missing, so an
                // existing registration is left unchanged.
                if (!tbl.Has(regAppName))
                {
                    tbl.UpgradeOpen();
                    RegAppTableRecord regAppTblRec = new RegAppTableRecord();
                    regAppTblRec.Name = regAppName;
                    tbl.Add(regAppTblRec);
                    // Registers the new record with the transaction so it is committed or
                    // discarded along with it.
                    tr.AddNewlyCreatedDBObject(regAppTblRec, true);
                }
                tr.Commit();
            }
        }
    }
}
