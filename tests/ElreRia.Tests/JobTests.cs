/*
 * Exercises ElreRia code: user configuration storage, mapping file types to alternatives and their
 * CAD support, loading an extension DLL, and the SafeReadXml modes. The configuration and
 * SafeReadXml tests run inside a Library instance, which points the data folder at a temp folder
 * until it is disposed. The extension test compiles a small ICADExtension at run time with
 * CSharpCodeProvider and loads it by path.
 */
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.IO;
using System.Linq;
using ElreRia;
using Microsoft.CSharp;
using VeldeVo;
using Xunit;

namespace ElreRia.Tests
{
    public class JobTests
    {
        [Fact]
        public void UserConfigurationsAreSavedListedRenamedMovedLoadedAndDeleted()
        {
            using (var lib = new Library())
            {
                // The root GUID serves as the parent for new folders and as the target of the
                // move.
                string root = UserConfigurationManager.LoadTree().GUID;
                string folder = UserConfigurationManager.CreateFolder("Walls", root);
                var conf = new UserConfiguration("First");
                conf.UserEditedPropertyValues["item1"] = new System.Collections.Generic.Dictionary<string, string> { { "Width", "300" } };
                Assert.True(UserConfigurationManager.Save(conf, folder));

                var walls = Assert.Single(UserConfigurationManager.LoadTree().Children);
                Assert.Equal("Walls", walls.Name);
                Assert.Equal("First", Assert.Single(walls.Children).Name);
                // Only configurations are counted; the Walls folder is not.
                Assert.Equal(1, UserConfigurationManager.GetConfigurationsCount());

                // Renaming a configuration keeps its GUID.
                Assert.Equal(conf.GUID, UserConfigurationManager.Rename("Second", conf.GUID));
                Assert.True(UserConfigurationManager.Move(conf.GUID, root));
                var loaded = UserConfigurationManager.LoadConfiguration(conf.GUID);
                Assert.Equal("Second", loaded.Name);
                Assert.Equal("300", loaded.UserEditedPropertyValues["item1"]["Width"]);
                // After the move to the root, the Walls folder has no children left.
                Assert.Empty(UserConfigurationManager.LoadTree().Children.Single(c => c.GUID == folder).Children);

                // Renaming a folder returns its new id, which is used below to delete it. Renaming
                // Roofs to Floors, a name already taken, returns null.
                string renamed = UserConfigurationManager.Rename("Floors", folder);
                Assert.NotNull(renamed);
                Assert.Null(UserConfigurationManager.Rename("Floors", UserConfigurationManager.CreateFolder("Roofs", root)));
                Assert.True(UserConfigurationManager.Delete(conf.GUID));
                Assert.True(UserConfigurationManager.Delete(renamed));
                // Second and Floors are deleted, so only Roofs remains under the root.
                Assert.Equal(new[] { "Roofs" }, UserConfigurationManager.LoadTree().Children.Select(c => c.Name));
                // a folder id outside the configurations folder is refused
                Assert.False(UserConfigurationManager.Save(conf, Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(@"\etc"))));
            }
        }

        [Fact]
        public void FileTypesMapToAlternativesAndCadSupport()
        {
            Alternative.AlternativeTypes type;
            ConstsAndEnums.StructuralTypes structural;
            // Filetype_rfabeam maps to a Revit component with a steel structural type.
            Alternative.getAlternativeTypesWithFileTypeGUID("Filetype_rfabeam", out type, out structural);
            Assert.Equal(Alternative.AlternativeTypes.RevitComponent, type);
            Assert.Equal(ConstsAndEnums.StructuralTypes.Steel, structural);

            var revit = new Alternative { AlternativeType = type, StructuralType = structural, FilePath = @"C:\lib\beam.rfa" };
            // The category comes from the attachment type, and the functionality is then set for
            // one CAD host.
            revit.setAlternativeFileTypeAndCategory("atttype_cadmodel");
            revit.setAlternativeFunctionality(ConstsAndEnums.CADSoftware.Revit);
            Assert.Equal(Alternative.AlternativeCategories.Revit, revit.AlternativeCategory);
            Assert.Equal(Alternative.AlternativeFunctionalities.Insert, revit.AlternativeFunctionality);

            // A shape file with a text-document attachment type gets pdf as its file type, Open
            // rather than Insert, and is active.
            var shape = new Alternative { AlternativeType = Alternative.AlternativeTypes.ShapeFile };
            shape.setAlternativeFileTypeAndCategory("atttype_textdocument");
            shape.setAlternativeFunctionality(ConstsAndEnums.CADSoftware.ArchiCAD);
            Assert.Equal("pdf", shape.Filetype);
            Assert.Equal(Alternative.AlternativeFunctionalities.Open, shape.AlternativeFunctionality);
            Assert.True(shape.IsActive);

            // BricsCAD's structural edition takes concrete Revit components only from version 2018 on
            var concrete = ConstsAndEnums.StructuralTypes.Concrete;
            // Trace: concrete is rejected at 2017 and accepted at 2018, while steel is still
            // rejected at 2018.
            Assert.False(Alternative.IsAlternativeSupportedBy(type, concrete, ConstsAndEnums.CADSoftware.BricsCADStructural, 2017));
            Assert.True(Alternative.IsAlternativeSupportedBy(type, concrete, ConstsAndEnums.CADSoftware.BricsCADStructural, 2018));
            Assert.False(Alternative.IsAlternativeSupportedBy(type, structural, ConstsAndEnums.CADSoftware.BricsCADStructural, 2018));
        }

        [Fact]
        public void ACadExtensionDllIsLoadedAndRun()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ElreRiaExt_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The extension throws for "fail", so the error path can be checked.
            string dll = Compile(dir, "Ext", "public class Ext : VeldeVo.ICADExtension { public string Execute(object c, string p) { if (p == \"fail\") throw new System.Exception(\"bad input\"); return \"done:\" + p; } }");

            // A successful call returns Execute's string unchanged.
            Assert.Equal("done:p1", ExtensionsTools.LaunchCADExtension(new ExtensionCallData { DllFilePath = dll, Parameters = "p1" }));
            string error = ExtensionsTools.LaunchCADExtension(new ExtensionCallData { DllFilePath = dll, Parameters = "fail" });
            // A thrown exception comes back as a string, not as an exception: a fixed prefix and
            // the DLL path, with the exception's message included.
            Assert.StartsWith("Error in Execute()-method. File: " + dll, error);
            Assert.Contains("bad input", error);
        }

        static string Compile(string dir, string name, string source)
        {
            var options = new CompilerParameters { OutputAssembly = Path.Combine(dir, name + ".dll") };
            options.ReferencedAssemblies.Add(typeof(ICADExtension).Assembly.Location);
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(options, source);
            // All compiler errors are joined into the assertion message.
            Assert.False(result.Errors.HasErrors, string.Join("\n", result.Errors.Cast<CompilerError>().Select(e => e.ErrorText)));
            return options.OutputAssembly;
        }

        [Fact]
        public void SafeReadXmlReadsGoodFilesAndHandlesMissingAndBrokenOnesByMode()
        {
            using (var lib = new Library())
            {
                // The installed suppliers file written by Library, in which inst1 points to sup1.
                string good = Helpers.GetInstalledSuppliersDatasetPath();
                string missing = Path.Combine(lib.DataFolder, "missing.xml");
                string broken = Path.Combine(lib.DataFolder, "broken.xml");
                File.WriteAllText(broken, "<InstalledSuppliersDataset><InstalledSuppliers>");

                var ds = new InstalledSuppliersDataset();
                Assert.True(ds.SafeReadXml(good));
                Assert.Equal("sup1", ds.InstalledSuppliers.FindByGUID("inst1").SupplierGUID);

                // Trace by mode for a missing file: IncreaseVersion returns false and creates
                // nothing, CREATE_CATCH_SILENT returns false but creates the file, and ForceSchema
                // throws FileNotFoundException.
                Assert.False(new InstalledSuppliersDataset().SafeReadXml(missing, ReadXmlExtension.Mode.IncreaseVersion));
                Assert.False(File.Exists(missing));
                Assert.False(new InstalledSuppliersDataset().SafeReadXml(missing, ReadXmlExtension.Mode.CREATE_CATCH_SILENT));
                Assert.True(File.Exists(missing));
                Assert.Throws<FileNotFoundException>(() => new SolriTiaDataset().SafeReadXml(Path.Combine(lib.DataFolder, "none.xml"), ReadXmlExtension.Mode.ForceSchema));

                // The truncated file throws under the default mode and under IgnoreSchema with
                // SortColumns. StackCorruptionWorkaround returns false instead, and an empty path
                // with All also returns false.
                Assert.ThrowsAny<Exception>(() => new InstalledSuppliersDataset().SafeReadXml(broken));
                Assert.ThrowsAny<Exception>(() => new InstalledSuppliersDataset().SafeReadXml(broken, ReadXmlExtension.Mode.IgnoreSchema | ReadXmlExtension.Mode.SortColumns));
                Assert.False(new UserSettings().SafeReadXml(broken, ReadXmlExtension.Mode.StackCorruptionWorkaround));
                Assert.False(new UserSettings().SafeReadXml("", ReadXmlExtension.Mode.All));
            }
        }
    }
}
