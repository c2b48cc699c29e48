/*
 * Stores and reads three strings as extended entity data under the registered application name
 * ProdLib: a supplier GUID, an item GUID and a drawing path. SetXData registers the name in the
 * active drawing if needed and writes all three inside a transaction. GetXData reads them back by
 * position and reports whether a supplier GUID was found.
 */
using Bricscad.ApplicationServices;
using System;
using Teigha.DatabaseServices;
using Bricscad_App = Bricscad.ApplicationServices.Application;

namespace ProdLib_BcadExtension
{
    public class XDataHelper
    {
        const string REG_APP_NAME = "ProdLib";

        /// <summary>
        /// Expects the layout SetXData writes: the app name at position 0 and strings at positions
        /// 1 to 3. A value of another type at those positions is skipped but still counts, which
        /// keeps the fields aligned. Any exception keeps whatever was read so far, and the result
        /// is true only when a supplier GUID was found.
        /// </summary>
        public static bool GetXData(DBObject obj, out string supplierGuid, out string itemGuid, out string dwgPath)
        {
            supplierGuid = itemGuid = dwgPath = "";
            if (obj == null)
                return false;

            try
            {
                ResultBuffer buffer = obj.GetXDataForApplication(REG_APP_NAME);
                if (buffer != null)
                {
                    int idx = 0;
                    foreach (TypedValue value in buffer)
                    {
                        if (idx > 3)
                            break;
                        // If the buffer does not begin with the ProdLib app name, nothing is read.
                        if (idx == 0 && (value.TypeCode != (int)DxfCode.ExtendedDataRegAppName || value.Value.ToString() != REG_APP_NAME))
                            break;

                        if (value.TypeCode == (int)DxfCode.ExtendedDataAsciiString)
                        {
                            switch (idx)
                            {
                                case 1:
                                    supplierGuid = value.Value.ToString();
                                    break;
                                case 2:
                                    itemGuid = value.Value.ToString();
                                    break;
                                case 3:
                                    dwgPath = value.Value.ToString();
                                    break;
                            }
                        }
                        idx++;
                    }
                    buffer.Dispose();
                }
            }
            catch (Exception)
            {
            }

            return supplierGuid != "";
        }

        public static bool SetXData(ObjectId objId, string supplierGuid, string itemGuid, string dwgPath)
        {
            // Nothing is written unless the id is valid and all three strings are non-empty.
            if (!objId.IsValid || supplierGuid == "" || itemGuid == "" || dwgPath == "")
                return false;

            try
            {
                using (Transaction tr = Bricscad_App.DocumentManager.MdiActiveDocument.TransactionManager.StartTransaction())
                {
                    DBObject obj = tr.GetObject(objId, OpenMode.ForWrite);
                    // XData can only be attached under an application name registered in the
                    // drawing's RegApp table, so registration must come before the assignment.
                    AddRegAppTableRecord(REG_APP_NAME);
                    ResultBuffer buffer = new ResultBuffer(
                        new TypedValue((int)DxfCode.ExtendedDataRegAppName, REG_APP_NAME),
                        new TypedValue((int)DxfCode.ExtendedDataAsciiString, supplierGuid),
                        new TypedValue((int)DxfCode.ExtendedDataAsciiString, itemGuid),
                        new TypedValue((int)DxfCode.ExtendedDataAsciiString, dwgPath));
                    // Assigning XData replaces this object's existing ProdLib data, so repeated
                    // calls overwrite rather than append.
                    obj.XData = buffer;
                    buffer.Dispose();
                    tr.Commit();
                }
                return true;
            }
            catch (Exception)
            {
            }

            // Reached only when an exception was thrown inside the transaction; the error itself
            // is discarded.
            return false;
        }

        /// <summary>
        /// Opens the table for read and upgrades to write only when the name is missing, so an
        /// existing registration is left as is. It uses its own transaction, which is nested inside
        /// SetXData's when called from there.
        /// </summary>
        static void AddRegAppTableRecord(string regAppName)
        {
            Document doc = Bricscad_App.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                RegAppTable regAppTable = (RegAppTable)tr.GetObject(db.RegAppTableId, OpenMode.ForRead, false);
                if (!regAppTable.Has(regAppName))
                {
                    regAppTable.UpgradeOpen();
                    RegAppTableRecord record = new RegAppTableRecord();
                    record.Name = regAppName;
                    regAppTable.Add(record);
                    tr.AddNewlyCreatedDBObject(record, true);
                }
                tr.Commit();
            }
        }
    }
}
