/*
 * Builds a throwaway data folder and a stubbed Revit host for the plug-in's tests, and undoes both
 * on disposal. The constructor points the machine-wide data_path registry value at a fresh temp
 * folder. It writes the main and custom supplier and installed-supplier datasets through the
 * Helpers path getters and gives three suppliers a logo. It then creates the application,
 * document, view and UI objects and starts the add-in type found by reflection. Tests use
 * ProcessActions and Run after construction, and Dispose restores the earlier registry value and
 * deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ElreRia;
using Microsoft.Win32;
using VeldeVo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriteRia.Tests
{
    /// <summary>
    /// The host's part, as the Revit example program plays it: a data folder (through the registry value
    /// the setup program writes) with an installed supplier, the pre-installed BuildUp library and one of
    /// "My libraries", one project with a view, and the add-in started from its manifest.
    /// </summary>
    public class RevitSession : IDisposable
    {
        const string Key = @"SOFTWARE\SolriTia\SolriTia";
        /// <summary>
        /// A new GUID per session keeps the folder unique, so two sessions never share files.
        /// </summary>
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "BriteRiaTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read before the constructor overwrites the value; when this is null, Dispose deletes
        /// data_path instead of writing one back.
        /// </summary>
        readonly string _previousDataPath = RegistryHelpers.ReadRegistryValue(@"hkey_local_machine\" + Key, "data_path", null) as string;
        /// <summary>
        /// Assembly.GetType returns null for a name it can't find, and then the constructor's
        /// CreateInstance call throws.
        /// </summary>
        public static readonly Type AppType = typeof(CommandClass).Assembly.GetType("BriteRia.ApplicationClass");

        public RevitSession()
        {
            Directory.CreateDirectory(DataFolder);
            // The registry value is set before any Helpers path getter below is called.
            SetDataPath(DataFolder);

            var solritia = new SolriTiaDataset();
            // The three suppliers differ in the CAD software field: one Revit, one All (with the
            // true flag), and one AutoCAD.
            solritia.Suppliers.AddSuppliersRow("sup-a", "Acme Doors", 3, "", "", false, "", (int)ConstsAndEnums.CADSoftware.Revit, "", "", "", "", "", "en", "", "", "", "", "", 0, "", true, "", 0, 0, "", "");
            solritia.Suppliers.AddSuppliersRow("Supplier_BuildUp", "BuildUp", 5, "", "", true, "", (int)ConstsAndEnums.CADSoftware.All, "", "", "", "", "", "en", "", "", "", "", "", 0, "", true, "", 0, 0, "", "");
            solritia.Suppliers.AddSuppliersRow("sup-acad", "Bolt", 6, "", "", false, "", (int)ConstsAndEnums.CADSoftware.AutoCAD, "", "", "", "", "", "en", "", "", "", "", "", 0, "", true, "", 0, 0, "", "");
            solritia.WriteXml(Helpers.GetSolriTiaDatasetPath());
            var installed = new InstalledSuppliersDataset();
            // Every supplier, the AutoCAD one included, is marked installed, with indexes 0, 1 and
            // 2.
            installed.InstalledSuppliers.AddInstalledSuppliersRow("i1", "sup-a", 0, "", 0, true, "", "");
            installed.InstalledSuppliers.AddInstalledSuppliersRow("i2", "Supplier_BuildUp", 1, "", 0, true, "", "");
            installed.InstalledSuppliers.AddInstalledSuppliersRow("i3", "sup-acad", 2, "", 0, true, "", "");
            installed.WriteXml(Helpers.GetInstalledSuppliersDatasetPath());
            var custom = new SolriTiaDataset();
            custom.Suppliers.AddSuppliersRow("my-1", "Mine", 1, "", "", false, "", (int)ConstsAndEnums.CADSoftware.All, "", "", "", "", "", "en", "", "", "", "", "", 0, "", true, "", 0, 0, "", "");
            custom.WriteXml(Helpers.GetCustomSolriTiaDatasetPath());
            var customInstalled = new InstalledSuppliersDataset();
            // The custom installed row carries DataFolder in one of its path fields.
            customInstalled.InstalledSuppliers.AddInstalledSuppliersRow("c1", "my-1", 0, "", 0, true, DataFolder, "");
            customInstalled.WriteXml(Helpers.GetCustomInstalledSuppliersDatasetPath());
            // sup-acad gets no logo; only these three do.
            foreach (string supplier in new[] { "sup-a", "Supplier_BuildUp", "my-1" })
            {
                // The logo path has a backslash, which System.Drawing under Mono takes literally.
                string logo = Helpers.GetSupplierSmallLogoPath(supplier);
                Directory.CreateDirectory(Path.GetDirectoryName(logo));
                using (var file = File.Create(logo))
                    new System.Drawing.Bitmap(32, 32).Save(file, System.Drawing.Imaging.ImageFormat.Png);
                // Where the separator is '/', this backslash name is one plain entry in
                // DataFolder. The symlink makes it resolve to the real Suppliers/<id> folder, so
                // the logo is found either way.
                string literal = Path.Combine(DataFolder, @"Suppliers\" + supplier);
                if (Path.DirectorySeparatorChar == '/')
                    Process.Start("ln", "-s \"" + Path.Combine(DataFolder, "Suppliers", supplier) + "\" \"" + literal + "\"").WaitForExit();
            }

            // Order matters: the document and its view are made active before the UI wrappers are
            // built, and OnStartup runs last. A failed startup fails the constructor through the
            // assert.
            Application = new Application("2023");
            Document = new Document(Application, Path.Combine(DataFolder, "Project1.rvt"));
            Document.ActiveView = new View(Document) { Name = "Level 1" };
            Application.ActiveDocument = Document;
            UIApplication = new UIApplication(Application);
            Controlled = new UIControlledApplication(UIApplication, new AddInId(Guid.NewGuid()));
            App = (IExternalApplication)Activator.CreateInstance(AppType);
            Assert.Equal(Result.Succeeded, App.OnStartup(Controlled));
        }

        public Application Application { get; }
        public Document Document { get; }
        public UIApplication UIApplication { get; }
        public UIControlledApplication Controlled { get; }
        public IExternalApplication App { get; }

        public static Queue<ActionInformation> ProcessActions
        {
            // The field is static, so what it holds lasts beyond one session within the same test
            // process.
            get { return (Queue<ActionInformation>)AppType.GetField("ProcessActions").GetValue(null); }
        }

        /// <summary>A command of the plug-in run as the host runs it, on the current selection.</summary>
        public Result Run(IExternalCommand command)
        {
            string message = "";
            // An empty ElementSet stands for no selection; any message the command sets is
            // discarded.
            return command.Execute(new ExternalCommandData(UIApplication), ref message, new ElementSet());
        }

        static void SetDataPath(string path)
        {
            // CreateSubKey opens the key or creates it. DeleteValue with false doesn't throw when
            // the value is already missing.
            using (var key = Registry.LocalMachine.CreateSubKey(Key))
            {
                if (path == null)
                    key.DeleteValue("data_path", false);
                else
                    key.SetValue("data_path", path);
            }
        }

        public void Dispose()
        {
            SetDataPath(_previousDataPath);
            // Only IOException is swallowed, so a folder that can't be deleted doesn't fail the
            // test; other exceptions still propagate.
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
