/*
 * Drives the helper executable once per action as a separate mono process and checks its JSON
 * reply. The registry value for the data folder is written by hand as a values.xml file, and
 * MONO_REGISTRY_PATH is given only to the child in Run, not to this process. Run serializes the
 * action's data, quotes it as one argument, and parses the child's whole standard output into a
 * dictionary whose Status and Message the tests check. InstallTemplates copies the shipped
 * template tree into the data folder; without it CreateMyLib fails, as the last test shows.
 * Catalog and Names read a library's SupplierData.xml for comparison.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using Xunit;

namespace SolriTia.NodeDotNetHelpers.Tests
{
    /// <summary>
    /// Runs SolriTia.NodeDotNetHelpers.exe as the Node.js front end does, `exe Action json`, on a
    /// data folder of its own: the registry value data_path lives in a registry folder of its own
    /// (MONO_REGISTRY_PATH), and the data folder holds the webUI template files shipped with MyLibrary.
    /// </summary>
    public class MyLibTests : IDisposable
    {
        /// <summary>
        /// The executable, the SolriTiaLibraries template folder and ClientSettings.xml are all
        /// looked up here.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// It builds the argument and reads the reply; small JSON integers come back as int, which
        /// Status unboxes.
        /// </summary>
        static readonly JavaScriptSerializer Json = new JavaScriptSerializer();
        readonly string root = Path.Combine(Path.GetTempPath(), "MyLibTests_" + Guid.NewGuid().ToString("N"));
        string Data { get { return Path.Combine(root, "data"); } }
        string Lib { get { return Path.Combine(root, "lib"); } }

        public MyLibTests()
        {
            // The child's registry key folder under the MONO_REGISTRY_PATH that Run passes it.
            string key = Path.Combine(root, "registry", "LocalMachine", "software", "solritia", "solritia");
            Directory.CreateDirectory(key);
            // This yields a single string value named data_path that holds the data folder.
            File.WriteAllText(Path.Combine(key, "values.xml"),
                new XElement("values", new XElement("value", new XAttribute("name", "data_path"), new XAttribute("type", "string"), Data)).ToString());
            Directory.CreateDirectory(Data);
        }

        /// <summary>
        /// A failed cleanup is ignored so it can't fail a test.
        /// </summary>
        public void Dispose() { try { Directory.Delete(root, true); } catch (IOException) { } }

        void InstallTemplates()
        {
            string source = Path.Combine(Bin, "SolriTiaLibraries");
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(Data, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        Dictionary<string, object> Run(string action, object data = null)
        {
            string args = action;
            // The JSON's quotes are backslash-escaped and the whole is wrapped in quotes, so
            // {"name":"Mine"} is passed as "{\"name\":\"Mine\"}", a single argument.
            if (data != null)
                args += " \"" + Json.Serialize(data).Replace("\"", "\\\"") + "\"";
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "SolriTia.NodeDotNetHelpers.exe") + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "registry");
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                // Output is read to the end before waiting, so a full pipe cannot stall the child;
                // the trimmed output must be exactly one JSON object.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return Json.Deserialize<Dictionary<string, object>>(output.Trim());
            }
        }

        static int Status(Dictionary<string, object> result) { return (int)result["Status"]; }

        XElement Catalog(string lib)
        {
            // Each library keeps its catalogue in a SolriTia.MyLib.Files folder inside the library
            // folder.
            return XElement.Load(Path.Combine(lib, "SolriTia.MyLib.Files", "SupplierData.xml"));
        }

        static string[] Names(XElement catalog, string table)
        {
            // Sorting makes the comparison independent of element order.
            return catalog.Elements(table).Select(x => (string)x.Element("Name")).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void AMyLibIsCreatedListedUpdatedAndRemoved()
        {
            InstallTemplates();
            Directory.CreateDirectory(Path.Combine(Lib, "sub"));
            // notes.txt and setup.exe are the files expected to be left out; sub/c.rfa should land
            // in the "sub" category.
            foreach (var name in new[] { "a.dwg", "b.pdf", "notes.txt", "setup.exe", @"sub/c.rfa" })
                File.WriteAllText(Path.Combine(Lib, name), "x");

            var created = Run("CreateMyLib", new { path = Lib, name = "Mine" });
            Assert.Equal(0, Status(created)); // Succeeded
            // On success, Message carries the new library's guid, which update and remove need.
            string guid = (string)created["Message"];
            // Only the file types a library shows become items, one category per folder
            var catalog = Catalog(Lib);
            Assert.Equal(new[] { "a.dwg", "b.pdf", "c.rfa" }, Names(catalog, "Items"));
            Assert.Equal(new[] { "Rootfiles", "sub" }, Names(catalog, "Categories"));

            // The same folder is refused even under a different name.
            var again = Run("CreateMyLib", new { path = Lib, name = "Other" });
            Assert.Equal(1, Status(again)); // Failed
            Assert.Equal("A library already exists from this directory", again["Message"]);

            var listed = Run("GetMyLibs");
            Assert.Equal(3, Status(listed)); // OK
            // Message is itself JSON text, so it is parsed a second time.
            var lib = Assert.Single(Json.Deserialize<List<Dictionary<string, object>>>((string)listed["Message"]));
            Assert.Equal(guid, lib["guid"]);
            Assert.Equal("Mine", lib["name"]);
            Assert.Equal(Lib, lib["path"]);

            File.WriteAllText(Path.Combine(Lib, "sub", "d.dxf"), "x");
            // Captured before the update to show that the supplier GUID survives it.
            string supplier = (string)catalog.Element("Supplier").Element("GUID");
            var updated = Run("UpdateMyLib", new { path = Lib, name = "Mine", guid });
            Assert.Equal(0, Status(updated));
            catalog = Catalog(Lib);
            Assert.Equal(new[] { "a.dwg", "b.pdf", "c.rfa", "d.dxf" }, Names(catalog, "Items"));
            Assert.Equal(supplier, (string)catalog.Element("Supplier").Element("GUID"));

            Assert.Equal(0, Status(Run("RemoveMyLib", new { guid })));
            Assert.Equal("[]", Run("GetMyLibs")["Message"]);
        }

        [Fact]
        public void GetMyLibsListsTheLocalLibrariesWhenTheSettingsLeaveCentralStorageUnset()
        {
            InstallTemplates();
            string guid = (string)Run("CreateMyLib", new { path = Lib, name = "Mine" })["Message"];
            // The settings beside the program name a central folder but do not switch it on.
            string settings = Path.Combine(Bin, "ClientSettings.xml");
            // This file sits beside the program in the shared build folder, so finally removes it
            // even if an assertion fails.
            File.WriteAllText(settings, "<ClientSettings><Singles><CentralizedDataPath>" + root + "</CentralizedDataPath></Singles></ClientSettings>");
            try
            {
                var listed = Run("GetMyLibs");
                Assert.Equal(3, Status(listed)); // OK
                Assert.Equal(guid, Assert.Single(Json.Deserialize<List<Dictionary<string, object>>>((string)listed["Message"]))["guid"]);
            }
            finally
            {
                File.Delete(settings);
            }
        }

        [Fact]
        public void AnUpdatedMyLibKeepsItsIndex()
        {
            InstallTemplates();
            string first = Path.Combine(root, "first"), second = Path.Combine(root, "second");
            string guid = (string)Run("CreateMyLib", new { path = first, name = "First" })["Message"];
            // Libraries are indexed 1 and 2 in creation order, and the update below must keep
            // "First 1".
            Run("CreateMyLib", new { path = second, name = "Second" });

            File.WriteAllText(Path.Combine(first, "a.dwg"), "x");
            Assert.Equal(0, Status(Run("UpdateMyLib", new { path = first, name = "First", guid })));

            // Searched anywhere under the data folder; Single also asserts that there is exactly
            // one such file.
            var suppliers = XElement.Load(Directory.GetFiles(Data, "CustomSolriTiaData.xml", SearchOption.AllDirectories).Single()).Elements("Suppliers");
            Assert.Equal(new[] { "First 1", "Second 2" }, suppliers.Select(x => x.Element("Name").Value + " " + x.Element("Index").Value).OrderBy(x => x));
        }

        [Fact]
        public void MissingFoldersAndFilesAreReported()
        {
            // Runs before the templates are installed.
            var noTemplates = Run("CreateMyLib", new { path = Lib, name = "Mine" });
            Assert.Equal(1, Status(noTemplates));
            Assert.StartsWith("Path '", (string)noTemplates["Message"]);

            // A folder that does not exist yet is created with the library's own folder in it...
            InstallTemplates();
            string guid = (string)Run("CreateMyLib", new { path = Lib, name = "Mine" })["Message"];
            Assert.True(Directory.Exists(Path.Combine(Lib, "SolriTia.MyLib.Files")));
            Assert.Empty(Catalog(Lib).Elements("Items"));

            // ...and once it is gone, updating reports it
            Directory.Delete(Lib, true);
            // The folder was deleted above, so the update finds no directory.
            var updated = Run("UpdateMyLib", new { path = Lib, name = "Mine", guid });
            Assert.Equal(1, Status(updated));
            Assert.StartsWith("Directory missing!", (string)updated["Message"]);

            // With no data, Run passes the raw text as the argument, so the child receives text
            // that is not JSON.
            Assert.Equal(2, Status(Run("CreateMyLib \"not json\""))); // Error
        }
    }
}
