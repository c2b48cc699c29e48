/*
 * Tests the path and query helpers against a sample supplier library that each test builds with
 * `new Library()` and disposes when its using block ends. `Read` and `ReadSolriTia` load that
 * library's datasets, and the query helpers take those datasets plus item or category GUIDs.
 * Returned paths go through `Library.Unix` before comparison, so expected values are built with
 * Path.Combine or forward slashes. Some tests change shared state: the static
 * `Helpers.UseWorkingFolder` flag, the data path, or XML files written beside the data. Only the
 * client-settings test puts things back, in a finally block.
 */
using System.IO;
using System.Linq;
using ElreRia;
using Xunit;

namespace ElreRia.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void PathsResolveUnderTheRegistryDataFolder()
        {
            using (var lib = new Library())
            {
                var ds = lib.Read();
                // Supplier files live under DataFolder/Suppliers/<supplier>/Files, and folder rows
                // add their names as nested directories below it.
                string files = Path.Combine(lib.DataFolder, "Suppliers", "sup1", "Files");
                Assert.Equal(lib.SupplierDatasetPath, Library.Unix(Helpers.GetSupplierDatasetPath("sup1")));
                // file_pdf sits in folder B, whose parent is A, so its path nests both names:
                // Files/A/B/doc.pdf.
                Assert.Equal(Path.Combine(files, "A", "B", "doc.pdf"), Library.Unix(Helpers.GetFullFilePathOnDisk(ds, "file_pdf")));
                Assert.Equal(Path.Combine(files, "logo.png"), Library.Unix(Helpers.GetSupplierLogoPath(ds)));
                Assert.Equal(Path.Combine(files, "A", "B"), Library.Unix(Helpers.GetFullFolderPathOnDisk(ds, "fold_b")));

                // With the flag set, the dataset path moves to a workingfolder subfolder of the
                // supplier, with the file name SupplierData.xml.
                Helpers.UseWorkingFolder = true;
                Assert.Equal(Path.Combine(lib.DataFolder, "Suppliers", "sup1", "workingfolder", "SupplierData.xml"), Library.Unix(Helpers.GetSupplierDatasetPath("sup1")));
            }
        }

        [Fact]
        public void ACustomLibraryIsFoundThroughTheCustomInstalledList()
        {
            using (var lib = new Library())
            {
                var custom = new InstalledSuppliersDataset();
                // The custom installed row carries the library's own folder, so its dataset is
                // looked up there and not under the data folder.
                custom.InstalledSuppliers.AddInstalledSuppliersRow("inst2", "mylib", 0, "", 0, true, "/home/user/MyLib", "");
                custom.WriteXml(Helpers.GetCustomInstalledSuppliersDatasetPath());

                // Looking up by supplier GUID 'mylib' and by installed row 'inst2' both reach the
                // same file under the row's folder.
                Assert.Equal("/home/user/MyLib/SolriTia.MyLib.Files/SupplierData.xml", Library.Unix(Helpers.GetSupplierDatasetPath("mylib")));
                Assert.Equal("/home/user/MyLib/SolriTia.MyLib.Files/SupplierData.xml", Library.Unix(Helpers.GetCustomSupplierDatasetPath("inst2")));
            }
        }

        [Fact]
        public void WithoutRegistryValueTheCentralizedPathOfClientSettingsIsUsed()
        {
            using (var lib = new Library())
            {
                string settingsPath = Helpers.GetClientSettingsDatasetPath();
                var settings = new ClientSettings();
                // The Singles row holds a centralized folder, DataFolder/central, for the shared
                // data.
                settings.Singles.AddSinglesRow(true, lib.DataFolder + "/central");
                settings.WriteXml(settingsPath);
                // Clearing the data path means the lookup can only fall back to the client
                // settings written just above.
                Library.SetDataPath(null);
                // The finally block removes the settings file and restores the data path, so other
                // tests again resolve paths under the temporary folder.
                try
                {
                    Assert.Equal(lib.DataFolder + "/central/InstalledSuppliersData.xml", Library.Unix(Helpers.GetInstalledSuppliersDatasetPath()));
                }
                finally
                {
                    File.Delete(settingsPath);
                    Library.SetDataPath(lib.DataFolder);
                }
            }
        }

        [Fact]
        public void ASupplierIsReadAndQueriedWithInheritanceAndOverrides()
        {
            using (var lib = new Library())
            {
                var ds = lib.Read();
                var solritia = lib.ReadSolriTia();
                Assert.Equal("Child", ds.Categories.FindByGUID(ds.Items.FindByGUID("item1").ParentCategoryGUID).Name);

                // attachments: the item's own, then each ancestor's, nearest first
                Assert.Equal(new[] { "att_item", "att_child", "att_root" }, Helpers.GetAllAttachments(ds, "item1").Select(a => a.GUID));

                // property values: grouped by property type in type order, the nearest value wins,
                // an override replaces the value, a NotInheritable value stays with its category
                var groups = Helpers.GetPropertyValuesWithInfo(ds, solritia, "item1", "en");
                // Each group is a list of values for one property type, and its first entry names
                // the type.
                Assert.Equal(new[] { "General", "Dimensions" }, groups.Select(g => g[0].PropertyTypeName));
                var color = Assert.Single(groups[0]);
                Assert.Equal("blue", color.FinalValue);
                // The override replaces the inherited value, and the result records that it did.
                Assert.True(color.IsValueOverridden);
                var width = Assert.Single(groups[1]);
                Assert.Equal("200", width.FinalValue);
                Assert.Equal("mm", width.UnitName);
                // Millimetres carry a factor of 0.001, compared to six decimal places.
                Assert.Equal(0.001, width.UnitFactor, 6);
                Assert.Equal(new[] { "Color", "Width" }, Helpers.GetPropertyValuesByName(ds, "item1").Keys.OrderBy(k => k));

                // sub-items: inherited from the category, an override for this item wins
                var subitems = Helpers.GetAllSubItems(ds, "item1", true);
                // The final values are keyed by sub-item GUID; si1 keeps its inherited quantity
                // and si2 takes this item's override.
                var values = Helpers.GetSubItemsFinalValues(ds, solritia, subitems, "item1");
                Assert.Equal("2", values["si1"].Quantity);
                Assert.Equal("5", values["si2"].Quantity);
                Assert.Equal("Screw", values["si2"].Name);
                Assert.Equal("pcs", values["si2"].UnitName);

                // product images: one per language, the nearest first
                Assert.Equal(new[] { "pi_child_en", "pi_root_fi" }, Helpers.GetAllProductImages(ds, "item1").Select(p => p.GUID));
            }
        }

        [Fact]
        public void ASubItemWhoseItemIsMissingKeepsItsValues()
        {
            using (var lib = new Library())
            {
                var ds = lib.Read();
                var row = ds.SubItems.NewRow();
                // The row is filled through untyped indexers, and its ItemGUID points at no item
                // in the dataset.
                row["GUID"] = "si3"; row["ParentGUID"] = "item1"; row["ItemGUID"] = "gone"; row["Index"] = "3"; row["Quantity"] = "4";
                ds.SubItems.Rows.Add(row);

                var subitems = Helpers.GetAllSubItems(ds, "item1", true);
                var values = Helpers.GetSubItemsFinalValues(ds, lib.ReadSolriTia(), subitems, "item1");

                // Callers look up every sub-item they listed.
                Assert.Equal(subitems.Select(s => s.GUID).OrderBy(g => g), values.Keys.OrderBy(g => g));
                // With no item to take a name from, the name comes back as an empty string while
                // the row's own quantity stays.
                Assert.Equal("", values["si3"].Name);
                Assert.Equal("4", values["si3"].Quantity);
            }
        }

        [Fact]
        public void InheritanceStopsWhereTheLibraryBlocksIt()
        {
            using (var lib = new Library())
            {
                var ds = lib.Read();
                // An override row with these flags for prop_w on item1 removes that property from
                // the item's list.
                ds.OverriddenPropertyValues.AddOverriddenPropertyValuesRow("ov2", "item1", "prop_w", "", true, "", false);
                Assert.DoesNotContain(Helpers.GetAllItemProperties(ds, "item1", "en"), v => v.PropertyGUID == "prop_w");

                // Disabling inheritance on the parent category empties item1's list, while the
                // category itself still lists its own prop_w.
                ds.Categories.FindByGUID("cat_child")["DisablePropertyInheriting"] = true;
                Assert.Empty(Helpers.GetAllItemProperties(ds, "item1", "en"));
                Assert.Equal(new[] { "prop_w" }, Helpers.GetAllItemProperties(ds, "cat_child", "en").Select(v => v.PropertyGUID));
            }
        }

        [Fact]
        public void DeletingAFolderRemovesItsFilesFromDiskAndLibrary()
        {
            using (var lib = new Library())
            {
                var ds = lib.Read();
                string pdf = Library.Unix(Helpers.GetFullFilePathOnDisk(ds, "file_pdf"));
                // The PDF is created on disk first so that its removal by the delete calls can be
                // observed.
                Directory.CreateDirectory(Path.GetDirectoryName(pdf));
                File.WriteAllText(pdf, "pdf");

                // Attachments in the folder are removed before the folder itself, both with the
                // flag set.
                Helpers.DeleteAttachmentsInFolder(ds, "fold_a", true);
                Helpers.DeleteFolder(ds, "fold_a", true);

                Assert.False(File.Exists(pdf));
                Assert.Null(ds.Files.FindByGUID("file_pdf"));
                // Deleting fold_a also removed its child fold_b, and of the attachments only the
                // item's own remains.
                Assert.Empty(ds.Folders);
                Assert.Equal(new[] { "att_item" }, ds.Attachments.Select(a => a.GUID));
            }
        }
    }
}
