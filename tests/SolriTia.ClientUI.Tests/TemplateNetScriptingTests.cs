/*
 * Tests TemplateNetScripting, the object the template page calls into, on the paths that work
 * without the main window. The constructor builds a fresh bridge for each test, with the supplier
 * set to sup2 and one user edit that sets Width on cat_root to 150. Each test hands it a supplier
 * dataset and a SolriTia dataset, built from XML strings by the static helpers at the end. Results
 * come back as JSON strings, which JavaScriptSerializer reads into the template model types. The
 * Machine collection fixture supplies the data folder that the Helpers paths resolve to.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using ElreRia;
using SolriTia.TemplateEngine.Models;
using UpdateChecker.Tests;
using VeldeVo;
using Xunit;

namespace SolriTia.ClientUI.Tests
{
    /// <summary>
    /// The templateNet bridge (TemplateNetScripting) as the page calls it, for the parts that run
    /// without the main window: the template pages from pagedef.json, the category page data, the
    /// alternatives of a category, and which property values the item page hides.
    /// </summary>
    [Collection("Machine")]
    public class TemplateNetScriptingTests
    {
        readonly Machine _m;
        readonly TemplateNetScripting _tns;

        public TemplateNetScriptingTests(Machine machine)
        {
            _m = machine;
            var edits = new PropertyValues();
            // Edits are keyed by category GUID and then by the modified parameter name; the
            // category test expects this 150 as Width's final value, while the dataset holds 100.
            edits["cat_root"] = new Dictionary<string, string> { { Helpers.ModifyParameterName("Width"), "150" } };
            _tns = new TemplateNetScripting(new CADData(), new LibrarySettings(), edits, ConstsAndEnums.CADSoftware.Revit, 2024, new UserSettings());
            // This sets the supplier whose pagedef.json the page-definition tests look for.
            _tns.setSimpleSupplierGUID("sup2");
        }

        [Fact]
        public void TemplatePagesAreReadFromTheSuppliersPagedefJson()
        {
            var pagedef = Helpers.GetSupplierPageDefFile("sup2");
            // With no pagedef.json on disk, the TPD reader gives null, while the LT reader gives
            // an object with an empty list.
            Assert.Null(_tns.getPageDefinitionAsTPD());
            Assert.Empty(_tns.getPageDefinitionAsLT().TemplatePageDefinition);

            // The supplier folder may not exist yet in the machine's data folder.
            Directory.CreateDirectory(Path.GetDirectoryName(pagedef));
            // One page holding every field the next assert reads, including a modules map with the
            // key header.
            File.WriteAllText(pagedef, "{\"TemplatePageDefinition\":[{\"Name\":\"Front\",\"pageType\":\"category\",\"layout\":\"grid\",\"nodeGUID\":\"cat_root\",\"modules\":{\"header\":\"logo\"}}]}");
            var page = _tns.getPageDefinitionAsTPD().Single();
            Assert.Equal(new[] { "category", "grid", "cat_root", "logo" }, new[] { page.pageType, page.layout, page.nodeGUID, page.modules["header"] });
            Assert.Equal("Front", _tns.getPageDefinitionAsLT().TemplatePageDefinition.Single().Name);
            // The file is removed so that APageDefinitionFileThatIsMissingGivesAnEmptyPage, which
            // uses the same data folder, finds no file.
            File.Delete(pagedef);
        }

        [Fact]
        public void ACategoryPageCarriesItsChildrenAndTheUsersValuesAndItsItemsAlternatives()
        {
            var ds = new SupplierDataset();
            // cat_root has the child cat_child, and cat_other is a second top-level category;
            // item1 sits in cat_root and item2 in cat_child; Width has the value 100 on cat_root.
            ds.ReadXml(new StringReader("<SupplierDataset>" +
                "<Supplier><GUID>sup2</GUID><Name>Supplier 2</Name></Supplier>" +
                Category("cat_root", "") + Category("cat_child", "cat_root") + Category("cat_other", "") +
                Item("item1", "cat_root") + Item("item2", "cat_child") +
                "<Properties><GUID>prop_w</GUID><Name>Width</Name><PropertyTypeGUID>pt_dim</PropertyTypeGUID><ValueTypeGUID>valuetype_string</ValueTypeGUID><UnitGUID>unit_mm</UnitGUID><UnitTypeGUID></UnitTypeGUID></Properties>" +
                "<PropertyValues><GUID>pv1</GUID><ParentGUID>cat_root</ParentGUID><PropertyGUID>prop_w</PropertyGUID><Value>100</Value><UIEditingMode>0</UIEditingMode><CADPlatforms>0</CADPlatforms><NotInheritable>false</NotInheritable><IsProjectProperty>false</IsProjectProperty></PropertyValues>" +
                "</SupplierDataset>"));
            var solritia = new SolriTiaDataset();
            // Rows.Add takes column values in table order; these rows match the UnitGUID and
            // PropertyTypeGUID that Width names.
            solritia.Units.Rows.Add("unit_mm", "mm", "0,001");
            solritia.PropertyTypes.Rows.Add("pt_dim", "Dimensions", 1);
            _tns.setSupplierDataset(ds);
            _tns.setSolriTiaDataset(solritia);

            var front = new JavaScriptSerializer().Deserialize<CategoryTemplate>(_tns.getSupplierFrontpage());
            // The front page lists only categories that have no parent, in dataset order.
            Assert.Equal(new[] { "cat_root", "cat_other" }, front.ChildCategories.Select(c => c.GUID));

            var page = new JavaScriptSerializer().Deserialize<CategoryTemplate>(_tns.getSupplierCategory("cat_root"));
            // Only direct children are listed, so item2, which sits in cat_child, is not among
            // cat_root's ChildItems.
            Assert.Equal("cat_child", page.ChildCategories.Single().GUID);
            Assert.Equal("item1", page.ChildItems.Single().GUID);
            Assert.Equal("100", page.PropertyValues.Single().Value);
            var width = page.PropertyValueInfos.First().propertyValueInfos.Single();
            // FinalValue carries the user's edit of 150 from the constructor, while PropertyValues
            // above still reports the dataset's 100.
            Assert.Equal(new[] { "Width", "150" }, new[] { width.PropertyName, width.FinalValue });

            // The alternatives of the category's own items only, once the last request has answered.
            _tns.alternatives.AddRange(new[] { new Alternative { ItemGUID = "item1" }, new Alternative { ItemGUID = "item2" }, null });
            // Of item1, item2 and the null entry, only item1 belongs to cat_root, so one
            // alternative comes back, and the null entry is passed over without error.
            Assert.Single(new JavaScriptSerializer().Deserialize<List<Alternative>>(_tns.pollAlternativesFilterByCategory("cat_root")));
            // Raising the request id marks a newer request as pending, so the poll after it gives
            // an empty string.
            _tns.alternativeRequestId++;
            Assert.Equal("", _tns.pollAlternativesFilterByCategory("cat_root"));
        }

        [Fact]
        public void AnEditableValueIsShownAndACalculatedOneHiddenByBothPropertyReaders()
        {
            var ds = new SupplierDataset();
            // Width's value uses the EditEnabled mode and Depth's the onlyCalculated mode, both on
            // item1.
            ds.ReadXml(new StringReader("<SupplierDataset>" + Category("cat_root", "") + Item("item1", "cat_root") +
                Property("prop_w", "Width") + Property("prop_d", "Depth") +
                Value("pv_w", "prop_w", (int)ConstsAndEnums.VisualiseProperty.EditEnabled) + Value("pv_d", "prop_d", (int)PropertyValuesStatics.UIEditingModes.onlyCalculated) +
                "</SupplierDataset>"));
            var solritia = new SolriTiaDataset();
            // Only the property type is added, because these properties name no unit.
            solritia.PropertyTypes.Rows.Add("pt_dim", "Dimensions", 1);

            // The item page (MainWindow) shows a value that is not hidden and is editable or read-only.
            foreach (var values in new[] { Helpers.GetPropertyValuesWithInfo(ds, solritia, "item1", "en"), TemplateNetScripting.GetPropertyValuesWithInfo(ds, solritia, "item1", "en") })
            {
                // Both readers return groups of values; they are flattened and keyed by name, and
                // ToDictionary would throw if a name appeared twice.
                var hidden = values.SelectMany(g => g).ToDictionary(v => v.PropertyName, v => v.HideProperty);
                Assert.False(hidden["Width"]);
                // An onlyCalculated value is hidden, and both readers have to agree on that.
                Assert.True(hidden["Depth"]);
            }
        }

        [Fact]
        public void APageDefinitionFileThatIsMissingGivesAnEmptyPage()
        {
            // This checks the precondition: the pagedef test deletes its file, so none is left for
            // sup2.
            Assert.False(File.Exists(Helpers.GetSupplierPageDefFile("sup2")));
            // A missing file gives an empty string, not null.
            Assert.Equal("", _tns.getPageDefinition());
        }

        [Fact]
        public void APropertyWithoutUnitAndACategoryHiddenOnlyFromTheNewUIAreListed()
        {
            var ds = new SupplierDataset();
            // cat_root is written out in full here so it can carry ExcludeFromNewUI, which the
            // Category helper does not write.
            ds.ReadXml(new StringReader("<SupplierDataset>" +
                "<Categories><GUID>cat_root</GUID><Name>cat_root</Name><Index>0</Index><CADPlatforms>0</CADPlatforms><IsDivider>false</IsDivider><ExcludeFromNewUI>true</ExcludeFromNewUI></Categories>" +
                Item("item1", "cat_root") + Property("prop_w", "Width") + Value("pv_w", "prop_w", (int)ConstsAndEnums.VisualiseProperty.EditEnabled) +
                "</SupplierDataset>"));
            var solritia = new SolriTiaDataset();
            solritia.PropertyTypes.Rows.Add("pt_dim", "Dimensions", 1);
            _tns.setSupplierDataset(ds);
            _tns.setSolriTiaDataset(solritia);

            // ExcludeFromNewUI set to true still gives ExcludeFromWebView false, so the category
            // stays on the front page.
            Assert.False(new JavaScriptSerializer().Deserialize<CategoryTemplate>(_tns.getSupplierFrontpage()).ChildCategories.Single().ExcludeFromWebView);
            var width = new JavaScriptSerializer().Deserialize<ItemTemplate>(_tns.getSupplierItem("item1", true, true)).Properties.Single();
            // The Property helper writes no UnitGUID or UnitTypeGUID element, and the item page
            // reports both as empty strings rather than null.
            Assert.Equal(new[] { "Width", "", "" }, new[] { width.Name, width.UnitGUID, width.UnitTypeGUID });
        }

        static string Property(string guid, string name)
        {
            // Every property gets the type pt_dim, the row each test adds to its SolriTia dataset.
            return "<Properties><GUID>" + guid + "</GUID><Name>" + name + "</Name><PropertyTypeGUID>pt_dim</PropertyTypeGUID><ValueTypeGUID>valuetype_string</ValueTypeGUID></Properties>";
        }

        static string Value(string guid, string property, int uiEditingMode)
        {
            // Each value hangs on item1 with the value 1; only the property and the editing mode
            // change.
            return "<PropertyValues><GUID>" + guid + "</GUID><ParentGUID>item1</ParentGUID><PropertyGUID>" + property + "</PropertyGUID><Value>1</Value><UIEditingMode>" + uiEditingMode +
                "</UIEditingMode><CADPlatforms>0</CADPlatforms><NotInheritable>false</NotInheritable><IsProjectProperty>false</IsProjectProperty></PropertyValues>";
        }

        static string Category(string guid, string parent)
        {
            // An empty parent leaves out ParentCategoryGUID, which makes the category a top-level
            // one on the front page.
            return "<Categories><GUID>" + guid + "</GUID><Name>" + guid + "</Name>" + (parent == "" ? "" : "<ParentCategoryGUID>" + parent + "</ParentCategoryGUID>") +
                "<Index>0</Index><CADPlatforms>0</CADPlatforms><IsDivider>false</IsDivider></Categories>";
        }

        static string Item(string guid, string parent)
        {
            // Items always name a parent category, unlike categories.
            return "<Items><GUID>" + guid + "</GUID><Name>" + guid + "</Name><ParentCategoryGUID>" + parent + "</ParentCategoryGUID><Index>0</Index><CADPlatforms>0</CADPlatforms></Items>";
        }
    }
}
