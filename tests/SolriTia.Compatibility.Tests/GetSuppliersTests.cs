using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using Xunit;

namespace SolriTia.Compatibility.Tests
{
    /// <summary>
    /// Runs SolriTia.Compatibility.exe /getsuppliers on a data folder of its own (the registry value
    /// data_path lives in a registry folder of its own, MONO_REGISTRY_PATH). The catalogue holds a
    /// SketchUp and Revit supplier, a Revit-only supplier (both installed, with their small logos)
    /// and a SketchUp supplier that is not installed. The program checks that the standalone program
    /// lies beside it, as in an installation; a blank file stands in for it here.
    /// </summary>
    public class GetSuppliersTests : IDisposable
    {
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        readonly string root = Path.Combine(Path.GetTempPath(), "CompatibilityTests_" + Guid.NewGuid().ToString("N"));
        string Data { get { return Path.Combine(root, "data"); } }

        public GetSuppliersTests()
        {
            string key = Path.Combine(root, "registry", "LocalMachine", "software", "solritia", "solritia");
            Directory.CreateDirectory(key);
            Directory.CreateDirectory(Data);
            File.WriteAllText(Path.Combine(key, "values.xml"),
                new XElement("values", new XElement("value", new XAttribute("name", "data_path"), new XAttribute("type", "string"), Data)).ToString());
            if (!File.Exists(Path.Combine(Bin, "SolriTia.StandAlone.exe")))
                File.WriteAllBytes(Path.Combine(Bin, "SolriTia.StandAlone.exe"), new byte[0]);

            new XElement("SolriTiaDataset",
                Supplier("sup_su", "Sketch Supplier", 64 | 4),
                Supplier("sup_rvt", "Revit Supplier", 4),
                Supplier("sup_new", "Not Installed", 64)).Save(Path.Combine(Data, "SolriTiaData.xml"));
            new XElement("InstalledSuppliersDataset",
                Installed("sup_su"), Installed("sup_rvt"), Installed("sup_gone")).Save(Path.Combine(Data, "InstalledSuppliersData.xml"));
            foreach (var guid in new[] { "sup_su", "sup_rvt" })
            {
                Directory.CreateDirectory(Path.Combine(Data, "Suppliers", guid, "Files"));
                File.WriteAllBytes(Path.Combine(Data, "Suppliers", guid, "Files", "logo32.png"), new byte[] { 1, 2, (byte)guid.Length });
            }
        }

        static XElement Supplier(string guid, string name, int platforms)
        {
            return new XElement("Suppliers", new XElement("GUID", guid), new XElement("Name", name), new XElement("CADPlatforms", platforms));
        }

        static XElement Installed(string guid)
        {
            return new XElement("InstalledSuppliers", new XElement("GUID", "i_" + guid), new XElement("SupplierGUID", guid));
        }

        public void Dispose() { try { Directory.Delete(root, true); } catch (IOException) { } }

        string[] Run(string args)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "SolriTia.Compatibility.exe") + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "registry");
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        [Fact]
        public void InstalledSuppliersOfThePlatformArePrintedAsJsonWithTheirLogos()
        {
            string line = Assert.Single(Run("/getsuppliers installed json"));
            const string prefix = "external_outputvalue_supplierlist=";
            Assert.StartsWith(prefix, line);
            var supplier = Assert.Single(new JavaScriptSerializer().Deserialize<List<Dictionary<string, object>>>(line.Substring(prefix.Length)));
            Assert.Equal("sup_su", supplier["Guid"]);
            Assert.Equal("Sketch Supplier", supplier["Name"]);
            Assert.Equal(Convert.ToBase64String(new byte[] { 1, 2, 6 }), supplier["Logo"]);
        }

        [Fact]
        public void ThePlatformGetsItsSuppliersFromTheWholeCatalogueOrOnlyTheInstalledOnes()
        {
            // without a filter word every catalogue supplier of the platform is listed
            Assert.Equal(new[] { "GUID\t\tName", "sup_su\t\tSketch Supplier", "sup_new\t\tNot Installed" }, Run("/getsuppliers table"));
            Assert.Equal(new[] { "GUID\t\tName", "sup_su\t\tSketch Supplier" }, Run("/getsuppliers installed table"));
            // a bare /cad keeps the default platform and does not swallow the switch after it
            Assert.Equal(new[] { "GUID\t\tName", "sup_su\t\tSketch Supplier" }, Run("/cad /getsuppliers installed table"));
        }
    }
}
