/*
 * Builds a one-supplier library in a fresh temp data folder for ElreRia tests and removes it on
 * Dispose. The constructor sets the HKLM data_path value and turns Helpers.UseWorkingFolder off.
 * It then writes SolriTiaData.xml, InstalledSuppliersData.xml and Suppliers/sup1/SupplierData.xml.
 * Read and ReadSolriTia load the files back and assert that reading succeeded. Dispose resets
 * UseWorkingFolder and restores the earlier data_path value, deleting it if there was none.
 */
using System;
using System.IO;
using ElreRia;
using Microsoft.Win32;
using VeldeVo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElreRia.Tests
{
    /// <summary>
    /// A small supplier library on disk: the data folder is set through the registry value the
    /// setup program writes, and holds SolriTiaData.xml, InstalledSuppliersData.xml and one
    /// supplier with a category tree, items, files, attachments, property values and sub-items.
    /// </summary>
    public class Library : IDisposable
    {
        public const string Key = @"SOFTWARE\SolriTia\SolriTia";
        /// <summary>
        /// A new GUID per instance keeps each library's folder separate.
        /// </summary>
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ElreRiaTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read before the constructor overwrites the value; null makes Dispose delete it.
        /// </summary>
        readonly string _previousDataPath = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\" + Key, "data_path", null) as string;

        public Library()
        {
            Directory.CreateDirectory(DataFolder);
            SetDataPath(DataFolder);
            // Reset before any Helpers path getter is called below.
            Helpers.UseWorkingFolder = false;

            var solritia = new SolriTiaDataset();
            solritia.Suppliers.AddSuppliersRow("sup1", "Supplier 1", 1, "", "", false, "", int.MaxValue, "2024-01-01", "", "", "", "", "en", "", "", "", "", "", 0, "", true, "", 0, int.MaxValue, "", "");
            // Unit factors are stored as strings with a comma decimal separator: 0,001 for mm and
            // 1 for pcs.
            solritia.Units.Rows.Add("unit_mm", "mm", "0,001");
            solritia.Units.Rows.Add("unit_pcs", "pcs", "1");
            // Two property types, Dimensions (1) and General (0), used by the properties below.
            solritia.PropertyTypes.Rows.Add("pt_dim", "Dimensions", 1);
            solritia.PropertyTypes.Rows.Add("pt_gen", "General", 0);
            solritia.WriteXml(Helpers.GetSolriTiaDatasetPath());

            var installed = new InstalledSuppliersDataset();
            installed.InstalledSuppliers.AddInstalledSuppliersRow("inst1", "sup1", 1, "", 0, true, "", "");
            installed.WriteXml(Helpers.GetInstalledSuppliersDatasetPath());

            var ds = new SupplierDataset();
            // The supplier's logo field names file_logo, one of the Files rows added below.
            ds.Supplier.AddSupplierRow("sup1", "Supplier 1", "file_logo", "", "", "2024-01-01", "", "", "", "All areas", "", "", "", "", "", "", "", "", "", "", "", "", false, 0, false);
            // Category tree: cat_root with child cat_child; item1 goes in the child and item2 in
            // the root.
            AddCategory(ds, "cat_root", "Root", "");
            AddCategory(ds, "cat_child", "Child", "cat_root");
            AddItem(ds, "item1", "Beam", "cat_child", "unit_mm");
            AddItem(ds, "item2", "Screw", "cat_root", "unit_pcs");
            // Folder B is nested in A; doc.pdf lies in B and logo.png at the top level.
            ds.Folders.AddFoldersRow("fold_a", "A", "");
            ds.Folders.AddFoldersRow("fold_b", "B", "fold_a");
            ds.Files.AddFilesRow("file_pdf", "doc.pdf", "", 3, "fold_b");
            ds.Files.AddFilesRow("file_logo", "logo.png", "", 3, "");
            // item1 carries the logo as an attachment, and both categories carry the same pdf.
            AddAttachment(ds, "att_item", "item1", "file_logo");
            AddAttachment(ds, "att_child", "cat_child", "file_pdf");
            AddAttachment(ds, "att_root", "cat_root", "file_pdf");
            ds.Properties.AddPropertiesRow("prop_w", "Width", "", "pt_dim", "valuetype_string", "unit_mm", "", "", "", "", "", "");
            ds.Properties.AddPropertiesRow("prop_c", "Color", "", "pt_gen", "valuetype_string", "", "", "", "", "", "", "");
            ds.Properties.AddPropertiesRow("prop_x", "Secret", "", "pt_gen", "valuetype_string", "", "", "", "", "", "", "");
            // Width is 100 on the root and 200 on the child. Color is red on the root and
            // overridden to blue for item1. Secret is the only value marked NotInheritable.
            AddValue(ds, "pv_root_w", "cat_root", "prop_w", "100", false);
            AddValue(ds, "pv_child_w", "cat_child", "prop_w", "200", false);
            AddValue(ds, "pv_root_c", "cat_root", "prop_c", "red", false);
            AddValue(ds, "pv_root_x", "cat_root", "prop_x", "hidden", true);
            ds.OverriddenPropertyValues.AddOverriddenPropertyValuesRow("ov1", "item1", "prop_c", "blue", false, "", false);
            // Both sub-items refer to item2: si1 on item1 (index 1, quantity 2) and si2 on the
            // child category (index 2, quantity 3), with si2 overridden to quantity 5 for item1.
            AddSubItem(ds, "si1", "item1", "1", "2");
            AddSubItem(ds, "si2", "cat_child", "2", "3");
            // Filled through untyped columns, so columns left unset keep their DataTable defaults.
            var over = ds.OverriddenSubItems.NewRow();
            over["GUID"] = "osi"; over["SubItemGUID"] = "si2"; over["ParentCategoryOrItemGUID"] = "item1"; over["OverriddenQuantity"] = "5";
            ds.OverriddenSubItems.Rows.Add(over);
            // English images on both categories and a Finnish one on the root only.
            AddImage(ds, "pi_root_en", "cat_root", "en");
            AddImage(ds, "pi_child_en", "cat_child", "en");
            AddImage(ds, "pi_root_fi", "cat_root", "fi");

            // The Suppliers/sup1 folder has to exist before WriteXml can create the file.
            Directory.CreateDirectory(Path.GetDirectoryName(SupplierDatasetPath));
            ds.WriteXml(SupplierDatasetPath);
        }

        public string SupplierDatasetPath { get { return Path.Combine(DataFolder, "Suppliers", "sup1", "SupplierData.xml"); } }

        public static void SetDataPath(string path)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(Key))
            {
                if (path == null) key.DeleteValue("data_path", false);
                else key.SetValue("data_path", path);
            }
        }

        /// <summary>
        /// Replaces every backslash with a slash and changes nothing else.
        /// </summary>
        public static string Unix(string path) { return path.Replace('\\', '/'); }

        public SupplierDataset Read()
        {
            var ds = new SupplierDataset();
            // Reads with IncludeSchema and fails the test if the read reports false.
            Assert.True(ds.SafeReadXml(Helpers.GetSupplierDatasetPath("sup1"), ReadXmlExtension.Mode.IncludeSchema));
            return ds;
        }

        public SolriTiaDataset ReadSolriTia()
        {
            var ds = new SolriTiaDataset();
            Assert.True(ds.SafeReadXml(Helpers.GetSolriTiaDatasetPath()));
            return ds;
        }

        static void AddCategory(SupplierDataset ds, string guid, string name, string parent)
        {
            var row = (SupplierDataset.CategoriesRow)ds.Categories.NewRow();
            row.GUID = guid; row.Name = name; row.ParentCategoryGUID = parent; row.Index = 0;
            ds.Categories.AddCategoriesRow(row);
        }

        static void AddItem(SupplierDataset ds, string guid, string name, string category, string unit)
        {
            ds.Items.AddItemsRow(guid, name, "", category, "", 0, int.MaxValue, false, "", unit, "", false, "", "", "", false, false, true, false, 0, false, false);
        }

        static void AddAttachment(SupplierDataset ds, string guid, string parent, string file)
        {
            ds.Attachments.AddAttachmentsRow(guid, parent, "Filetype_pdf", file, guid, "atttype_textdocument", "", 0, 0, "", "", "", "", "", "", "");
        }

        static void AddValue(SupplierDataset ds, string guid, string parent, string property, string value, bool notInheritable)
        {
            var row = ds.PropertyValues.NewRow();
            row["GUID"] = guid; row["ParentGUID"] = parent; row["PropertyGUID"] = property; row["Value"] = value; row["NotInheritable"] = notInheritable;
            // Only Width carries a unit, mm; the other values get an empty unit.
            row["UnitGUID"] = property == "prop_w" ? "unit_mm" : "";
            ds.PropertyValues.Rows.Add(row);
        }

        static void AddSubItem(SupplierDataset ds, string guid, string parent, string index, string quantity)
        {
            var row = ds.SubItems.NewRow();
            // Every sub-item refers to item2, and Index and Quantity go into the row as strings.
            row["GUID"] = guid; row["ParentGUID"] = parent; row["ItemGUID"] = "item2"; row["Index"] = index; row["Quantity"] = quantity;
            ds.SubItems.Rows.Add(row);
        }

        static void AddImage(SupplierDataset ds, string guid, string parent, string language)
        {
            var row = ds.ProductImages.NewRow();
            row["GUID"] = guid; row["ParentGUID"] = parent; row["Language"] = language;
            ds.ProductImages.Rows.Add(row);
        }

        public void Dispose()
        {
            // Reset so that a test which turned working folders on doesn't pass that setting to
            // the next test.
            Helpers.UseWorkingFolder = false;
            SetDataPath(_previousDataPath);
            // Only IOException is ignored, so an undeletable folder doesn't fail the test.
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
