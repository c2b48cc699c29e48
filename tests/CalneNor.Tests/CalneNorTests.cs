/*
 * Runs CalneNor.exe through the shared Machine fixture and checks what each command-line switch
 * leaves in files and in the HKLM registry. Run forwards arguments and an optional home folder to
 * Machine.Run and drops the request log. Value and CreateKeys read and lay out registry keys. Each
 * test prepares files or keys, runs one switch and asserts on the result. Plug-in files a test
 * adds beside the executable are deleted in finally blocks, while the registry keys tests create
 * are not removed here.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using UpdateChecker.Tests;
using Xunit;

namespace CalneNor.Tests
{
    /// <summary>
    /// CalneNor.exe as the installer runs it, with the switches that work on files and the registry.
    /// The CAD plug-ins it registers are found beside it, as built; a test adds an empty older one.
    /// </summary>
    public class CalneNorTests : IClassFixture<Machine>
    {
        readonly Machine _m;

        public CalneNorTests(Machine machine)
        {
            _m = machine;
        }

        /// <summary>
        /// Drops the request log, for tests that only check files and keys.
        /// </summary>
        string Run(string arguments, string home = null)
        {
            string requests;
            return _m.Run("CalneNor.exe", arguments, out requests, home);
        }

        /// <summary>
        /// Convert.ToString turns a missing value into an empty string, not null, so the
        /// Assert.Null checks pass only when the key itself is absent.
        /// </summary>
        static string Value(string key, string name)
        {
            using (var k = Registry.LocalMachine.OpenSubKey(key))
                return k == null ? null : Convert.ToString(k.GetValue(name));
        }

        /// <summary>
        /// Each key is created along with any missing parents, and its handle is closed at once.
        /// </summary>
        static void CreateKeys(params string[] keys)
        {
            foreach (var key in keys)
                Registry.LocalMachine.CreateSubKey(key).Close();
        }

        [Fact]
        public void PostInstallCopiesTheInstallersLibrariesIntoTheDataFolder()
        {
            // Installer layout: the setup exe, with a SolriTiaLibraries folder beside it holding
            // two datasets, one supplier folder and the web UI.
            string installer = Path.Combine(_m.Root, "setup");
            string libraries = Path.Combine(installer, "SolriTiaLibraries");
            _m.WriteFile(Path.Combine(installer, "SolriTia-Setup.exe"), "");
            _m.WriteFile(Path.Combine(libraries, "InstalledSuppliersData.xml"), "<InstalledSuppliersDataset><InstalledSuppliers><GUID>i1</GUID><SupplierGUID>sup1</SupplierGUID></InstalledSuppliers><InstalledSuppliers><GUID>i2</GUID><SupplierGUID>sup2</SupplierGUID></InstalledSuppliers></InstalledSuppliersDataset>");
            _m.WriteFile(Path.Combine(libraries, "SolriTiaData.xml"), "<SolriTiaDataset />");
            _m.WriteFile(Path.Combine(libraries, "Suppliers", "sup2", "SupplierData.xml"), "<SupplierDataset />");
            _m.WriteFile(Path.Combine(libraries, "webUI", "index.html"), "page");
            // Installed before: sup1 (kept as it is) and a setting that hides the libraries-updated prompt.
            string installed = Path.Combine(_m.Data, "InstalledSuppliersData.xml");
            // An existing row for sup1 with GUID old and Index 3; the installer also lists sup1
            // (as i1) and sup2 (as i2).
            _m.WriteFile(installed, "<InstalledSuppliersDataset><InstalledSuppliers><GUID>old</GUID><SupplierGUID>sup1</SupplierGUID><Index>3</Index></InstalledSuppliers></InstalledSuppliersDataset>");
            string settings = Path.Combine(_m.Root, "appdata", "SolriTia", "SolriTia", "Settings.xml");
            _m.WriteFile(settings, "<UserSettings><Singles><ShowUpdateLibrariesPromptInLibraryManager2>false</ShowUpdateLibrariesPromptInLibraryManager2></Singles></UserSettings>");
            // The desktop whose shortcuts it repoints.
            string home = Path.Combine(_m.Root, "home");
            _m.WriteFile(Path.Combine(home, "Desktop", "notes.txt"), "");

            string requests;
            // Called on Machine directly so the request log is kept; the home argument supplies
            // the desktop.
            _m.Run("CalneNor.exe", "/il \"" + Path.Combine(installer, "SolriTia-Setup.exe") + "\"", out requests, home);

            Assert.Contains("GET /Addresses.xml 200", requests); // UpdateChecker.exe libraries ran first
            var rows = XDocument.Load(installed).Root.Elements("InstalledSuppliers");
            // Trace: sup1 is already installed, so its old row stays with Index 3 and i1 is not
            // added; sup2 is new, so i2 is appended, giving old then i2.
            Assert.Equal(new[] { "old", "i2" }, rows.Select(r => (string)r.Element("GUID")));
            Assert.Equal("3", (string)rows.First().Element("Index"));
            Assert.Equal("<SolriTiaDataset />", File.ReadAllText(Path.Combine(_m.Data, "SolriTiaData.xml")));
            Assert.True(File.Exists(Path.Combine(_m.Data, "Suppliers", "sup2", "SupplierData.xml")));
            Assert.Equal("page", File.ReadAllText(Path.Combine(_m.Data, "webUI", "index.html")));
            // The prompt setting, false before the run, is expected to be true afterwards.
            Assert.Equal("true", (string)XDocument.Load(settings).Root.Element("Singles").Element("ShowUpdateLibrariesPromptInLibraryManager2"));
            Assert.True(Directory.Exists(Path.Combine(_m.Root, "DMD")));
        }

        [Fact]
        public void InstallBcRegistersTheNewestPluginNotNewerThanEachBricsCAD()
        {
            // The plug-in as built lies beside CalneNor.exe; an older one is laid out for the test.
            string[] plugins = { "SolriTia_BcadExtension_19.dll", "SolriTia_BcadExtension_21.dll" };
            // An empty file under the _19 name gives two candidates, 19 and the built 21.
            File.WriteAllText(Path.Combine(Machine.Dir, plugins[0]), "");
            const string bcad = @"Software\Bricsys\BricsCAD\";
            // Keys for versions 16, 18, 20, 21 and 22 as x64, plus 22 as x86; the 21 key uses a
            // German locale.
            CreateKeys(bcad + @"V16x64\en_US", bcad + @"V18x64\en_US", bcad + @"V20x64\en_US", bcad + @"V21x64\de_DE", bcad + @"V22x64\en_US", bcad + @"V22x86\en_US");
            try
            {
                Run("/installbc");
            }
            finally
            {
                // Deleted in finally so a failing run doesn't leave the extra plug-in behind for
                // other tests.
                File.Delete(Path.Combine(Machine.Dir, plugins[0]));
            }

            // Trace: version 20 gets _19, the newest not above 20; versions 21 and 22 get _21.
            // Version 18 has no plug-in at or below it, since 19 is above it.
            Assert.Equal(Path.Combine(Machine.Dir, plugins[0]), Value(bcad + @"V20x64\en_US\Applications\SolriTia", "Loader"));
            Assert.Equal(Path.Combine(Machine.Dir, plugins[1]), Value(bcad + @"V21x64\de_DE\Applications\SolriTia", "Loader"));
            Assert.Equal(Path.Combine(Machine.Dir, plugins[1]), Value(bcad + @"V22x64\en_US\Applications\SolriTia", "Loader"));
            // LoadCtrls and Description are checked for one version only.
            Assert.Equal("2", Value(bcad + @"V22x64\en_US\Applications\SolriTia", "LoadCtrls"));
            Assert.Equal("SolriTia - The Product Library for Designers", Value(bcad + @"V22x64\en_US\Applications\SolriTia", "Description"));
            // Older than 2017, no plug-in for it, or not 64-bit: left alone.
            Assert.Null(Value(bcad + @"V16x64\en_US\Applications\SolriTia", "Loader"));
            Assert.Null(Value(bcad + @"V18x64\en_US\Applications\SolriTia", "Loader"));
            Assert.Null(Value(bcad + @"V22x86\en_US\Applications\SolriTia", "Loader"));
        }

        [Fact]
        public void InstallZwcadRegistersTheMatchingOrNewestOlderPlugin()
        {
            // The plug-in as built lies beside CalneNor.exe; an older one is laid out for the test.
            string[] plugins = { "ObteNor_2020.dll", "ObteNor_2021.dll" };
            // Candidates are 2020 (added empty) and 2021 (as built).
            File.WriteAllText(Path.Combine(Machine.Dir, plugins[0]), "");
            const string zwcad = @"SOFTWARE\ZWSOFT\ZWCAD\";
            // Trace: 2021 takes its exact match, and 2022 has none, so it takes the newest older
            // plug-in, 2021. 2019 is older than both and stays unregistered.
            CreateKeys(zwcad + @"2019\en-US\Applications", zwcad + @"2021\en-US\Applications", zwcad + @"2022\zh-CN\Applications");
            try
            {
                Run("/installzwcad");
            }
            finally
            {
                File.Delete(Path.Combine(Machine.Dir, plugins[0]));
            }

            Assert.Equal(Path.Combine(Machine.Dir, plugins[1]), Value(zwcad + @"2021\en-US\Applications\SolriTia", "LOADER"));
            Assert.Equal(Path.Combine(Machine.Dir, plugins[1]), Value(zwcad + @"2022\zh-CN\Applications\SolriTia", "LOADER"));
            // The value names for this host are upper case: LOADER, MANAGED and LOADCTRLS.
            Assert.Equal("1", Value(zwcad + @"2022\zh-CN\Applications\SolriTia", "MANAGED"));
            Assert.Equal("2", Value(zwcad + @"2022\zh-CN\Applications\SolriTia", "LOADCTRLS"));
            Assert.Null(Value(zwcad + @"2019\en-US\Applications\SolriTia", "LOADER"));
        }

        [Fact]
        public void InstallZwcadCreatesTheApplicationsKeyOfALanguageThatHasNone()
        {
            const string zwcad = @"SOFTWARE\ZWSOFT\ZWCAD\2024\";
            // Only the language key exists, so the run has to create Applications and SolriTia
            // below it. 2024 has no exact plug-in, so the expected loader is the newest one, 2021.
            CreateKeys(zwcad + "fr-FR");

            Run("/installzwcad");

            Assert.Equal(Path.Combine(Machine.Dir, "ObteNor_2021.dll"), Value(zwcad + @"fr-FR\Applications\SolriTia", "LOADER"));
        }

        [Fact]
        public void UninstallRemovesTheCADRegistrationsAndTheArchiCADAddOn()
        {
            const string bcad = @"Software\Bricsys\BricsCAD\V23x64\en_US\Applications";
            const string zwcad = @"SOFTWARE\ZWSOFT\ZWCAD\2023\en-US\Applications";
            // The sibling Other key must survive, so only the SolriTia key may be removed.
            CreateKeys(bcad + @"\SolriTia", bcad + @"\Other", zwcad + @"\SolriTia");
            // ArchiCAD 26 as the shell knows it; its add-ons lie mostly under Add-Ons, where SolriTia's went.
            string archicad = Path.Combine(_m.Root, "ArchiCAD 26");
            // The default value is the open command with the quoted executable path inside the
            // install folder.
            using (var key = Registry.ClassesRoot.CreateSubKey(@"ArchiCAD-64.pln.26\shell\open\command"))
                key.SetValue("", "\"" + Path.Combine(archicad, "ArchiCAD.exe") + "\" \"%1\"");
            string addon = Path.Combine(archicad, "Add-Ons", "ProdLib", "SolriTia_ArchiCAD26_Extension.apx");
            // Of the three .apx files, only SolriTia's is asserted removed and only the one
            // outside Add-Ons is asserted kept; the Import one is not checked.
            foreach (var apx in new[] { addon, Path.Combine(archicad, "Add-Ons", "Import", "a.apx"), Path.Combine(archicad, "Goodies", "b.apx") })
                _m.WriteFile(apx, "");

            Run("/uninstall");

            Assert.Null(Registry.LocalMachine.OpenSubKey(bcad + @"\SolriTia"));
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(bcad + @"\Other"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(zwcad + @"\SolriTia"));
            Assert.False(File.Exists(addon));
            Assert.True(File.Exists(Path.Combine(archicad, "Goodies", "b.apx")));
        }

        [Fact]
        public void ConfigurePluginPathsPointsTheRevitAddinsAtTheInstallFolder()
        {
            // Mono's common application data folder is /usr/share.
            string autodesk = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Autodesk");
            // The test writes into a real system folder, so it refuses to run if that folder
            // already exists and deletes it in finally.
            Assert.False(Directory.Exists(autodesk), autodesk + " exists already");
            string addins = Path.Combine(autodesk, "Revit", "Addins");
            try
            {
                // An older manifest naming the assembly by bare file name; the run is expected to
                // prefix the install folder joined with '/'.
                _m.WriteFile(Path.Combine(addins, "2018", "SolriTia.addin"), "<Assembly>PrireNo.dll</Assembly>");
                // The manifest as built, beside the plug-in it names.
                Directory.CreateDirectory(Path.Combine(addins, "2024"));
                // The 2024 manifest as built is expected to end up naming BriteRia_2023.dll in the
                // install folder, and that file must exist.
                File.Copy(Path.Combine(Machine.Dir, "SolriTia.addin"), Path.Combine(addins, "2024", "SolriTia.addin"));

                Run("/configurepluginpaths \"" + Machine.Dir + "\"");

                Assert.Equal("<Assembly>" + Machine.Dir + "/PrireNo.dll</Assembly>", File.ReadAllText(Path.Combine(addins, "2018", "SolriTia.addin")));
                string plugin = XDocument.Load(Path.Combine(addins, "2024", "SolriTia.addin")).Descendants("Assembly").Single().Value;
                Assert.Equal(Path.Combine(Machine.Dir, "BriteRia_2023.dll"), plugin);
                Assert.True(File.Exists(plugin));
            }
            finally
            {
                Directory.Delete(autodesk, true);
            }
        }

        [Fact]
        public void FixInstalledSuppliersDataPutsEachMissingLogoInline()
        {
            // Three rows: logo1 has no logo but a supplier dataset, logo2 already has an inline
            // logo, and nodata has no supplier folder at all.
            string installed = Path.Combine(_m.Data, "InstalledSuppliersData.xml");
            _m.WriteFile(installed, "<InstalledSuppliersDataset>" +
                "<InstalledSuppliers><GUID>a</GUID><SupplierGUID>logo1</SupplierGUID></InstalledSuppliers>" +
                "<InstalledSuppliers><GUID>b</GUID><SupplierGUID>logo2</SupplierGUID><LogoFilePath>data:image/png;base64, AA==</LogoFilePath></InstalledSuppliers>" +
                "<InstalledSuppliers><GUID>c</GUID><SupplierGUID>nodata</SupplierGUID></InstalledSuppliers></InstalledSuppliersDataset>");
            // The logo is found through LogoImageFileGUID f1, then the Files row logo.png in
            // folder d1 (Images), then Files/Images/logo.png under the supplier folder.
            _m.WriteFile(Path.Combine(_m.Data, "Suppliers", "logo1", "SupplierData.xml"), "<SupplierDataset><Supplier><GUID>logo1</GUID><LogoImageFileGUID>f1</LogoImageFileGUID></Supplier>" +
                "<Folders><GUID>d1</GUID><Name>Images</Name></Folders><Files><GUID>f1</GUID><Filename>logo.png</Filename><FolderGUID>d1</FolderGUID></Files></SupplierDataset>");
            // Arbitrary bytes; the test only needs their Base64 form to appear after the data-URI
            // prefix.
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            Directory.CreateDirectory(Path.Combine(_m.Data, "Suppliers", "logo1", "Files", "Images"));
            File.WriteAllBytes(Path.Combine(_m.Data, "Suppliers", "logo1", "Files", "Images", "logo.png"), png);

            Run("/fixinstalledsuppliersdata");

            var logos = XDocument.Load(installed).Root.Elements("InstalledSuppliers").Select(r => (string)r.Element("LogoFilePath")).ToArray();
            // Expected: logo1 inlined from its file, logo2 unchanged, and nodata still without a
            // LogoFilePath element, which reads as null.
            Assert.Equal(new[] { "data:image/png;base64, " + Convert.ToBase64String(png), "data:image/png;base64, AA==", null }, logos);
        }

        [Fact]
        public void PredefinedSupplierListsTheSuppliersInTheInstallersName()
        {
            string list = Path.Combine(_m.Data, "install-suppliers.txt");

            // From SolriTia-sup1--sup2.exe the expected list is sup1 then sup2, one per line, in
            // install-suppliers.txt in the data folder.
            Run("/predefinedsupplier SolriTia-sup1--sup2.exe");
            Assert.Equal(new[] { "sup1", "sup2" }, File.ReadAllLines(list));

            // A name without suppliers is refused and the list is left as it is.
            Run("/predefinedsupplier SolriTiaSetup.exe");
            Assert.Equal(new[] { "sup1", "sup2" }, File.ReadAllLines(list));
        }
    }
}
