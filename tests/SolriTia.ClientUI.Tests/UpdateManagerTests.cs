using System;
using System.IO;
using System.Linq;
using ElreRia;
using VeldeVo;
using UpdateChecker.Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolriTia.ClientUI.Tests
{
    /// <summary>
    /// 011 UpdateManager against the web service's replacement. The library update
    /// (UpdateSupplierDatabase) and the setup download (DownloadAndInstallLatestSetup) open WPF
    /// windows first, which Mono cannot: their server calls are made here through the methods they
    /// call, with the requests they build.
    /// </summary>
    [Collection("Machine")]
    public class UpdateManagerTests
    {
        readonly Machine _m;

        public UpdateManagerTests(Machine machine)
        {
            _m = machine;
            _m.TakeRequests();
        }

        [Fact]
        public void WebUIClassificationsAndMaterialsAreFetchedWhereTheirChecksumDiffers()
        {
            string v = SolriTiaVersion.GetVersionString();
            _m.WriteFile(Path.Combine(_m.Web, "standalone_file_updater_version/" + v + "/webUI/index.html"), "new page");
            _m.WriteFile(Path.Combine(_m.Web, "standalone_file_updater_version/" + v + "/webUI/js/app.js"), "same script");
            _m.WriteFile(Path.Combine(_m.Web, "standalone_classifications_updater/ClassificationData.xml"), "<Classifications />");
            _m.WriteFile(Path.Combine(_m.Web, "standalone_materials_updater_version/" + v + "/Products/p1.xml"), "<Product />");
            Directory.CreateDirectory(Path.Combine(_m.Data, "webUI", "js"));
            File.WriteAllText(Path.Combine(_m.Data, "webUI", "index.html"), "old page"); // its checksum is wrong
            File.WriteAllText(Path.Combine(_m.Data, "webUI", "js", "app.js"), "same script");

            var testmode = Path.Combine(_m.Data, "testmode.txt");
            File.WriteAllText(testmode, "");
            Assert.False(UpdateManager.updateDataFiles());
            Assert.Empty(_m.TakeRequests());
            File.Delete(testmode);

            Assert.True(UpdateManager.updateDataFiles());
            Assert.Equal("new page", File.ReadAllText(Path.Combine(_m.Data, "webUI", "index.html")));
            Assert.Equal("<Classifications />", File.ReadAllText(Path.Combine(_m.Data, "ClassificationData.xml")));
            Assert.Equal("<Product />", File.ReadAllText(Path.Combine(_m.Data, "Materials", "Products", "p1.xml")));
            var downloads = _m.TakeRequests().Where(r => r.Contains("getfile.php") || r.Contains("getclassifications.php")).ToArray();
            Assert.Equal(3, downloads.Length);
            Assert.Contains(downloads, r => r.Contains("index.html"));
            Assert.DoesNotContain(downloads, r => r.Contains("app.js"));

            // All files now match their checksums: nothing is fetched again.
            Assert.True(UpdateManager.updateDataFiles());
            Assert.DoesNotContain(_m.TakeRequests(), r => r.Contains("getfile.php") || r.Contains("getclassifications.php"));
        }

        // CheckForSoftwareUpdates and DownloadAndInstallLatestSetup declare their WPF windows, so Mono
        // compiles neither; the version file they read is fetched and read as 008 Desktop does.
        [Fact]
        public void TheLatestSoftwareVersionIsFetchedAndRead()
        {
            foreach (var dir in new[] { "solritia", "solritiax86" })
                _m.WriteFile(Path.Combine(_m.Web, "software/" + dir + "/versioninfo.xml"), "<versioninfo><latestversion><buildnumber>4.2.0.0</buildnumber></latestversion></versioninfo>");

            Assert.True(UpdateManager.GetSoftwareVersionFileFromServer());
            Assert.Equal(new Version(4, 2, 0, 0), UpdateManager.GetSoftwareVersionFromFile());

            foreach (var dir in new[] { "solritia", "solritiax86" })
                _m.WriteFile(Path.Combine(_m.Web, "software/" + dir + "/versioninfo.xml"), "<versioninfo><latestversion><buildnumber>latest</buildnumber></latestversion></versioninfo>");
            Assert.True(UpdateManager.GetSoftwareVersionFileFromServer());
            Assert.Equal(new Version(0, 0), UpdateManager.GetSoftwareVersionFromFile());
        }

        // The main window's answer to the page's version checks (its CheckLibraryVersion and
        // CheckSoftwareVersion cases), which the bridge's poll hands back once.
        [Fact]
        public void TheBridgesVersionChecksAreAnsweredForItsPoll()
        {
            _m.WriteFile(Path.Combine(_m.Data, "Suppliers", "sup3", "SupplierData.xml"),
                "<SupplierDataset><Supplier><GUID>sup3</GUID><DatabaseDate>2024-01-15</DatabaseDate></Supplier></SupplierDataset>");
            var solritia = new SolriTiaDataset();
            solritia.ReadXml(new StringReader("<SolriTiaDataset><Suppliers><GUID>sup3</GUID><Name>Supplier 3</Name><DatabaseDate>2024-03-01</DatabaseDate></Suppliers></SolriTiaDataset>"));
            var bridge = new ObjectForScripting(new CADData(), new LibrarySettings(), new PropertyValues(), ConstsAndEnums.CADSoftware.Revit, 2024, new UserSettings());
            ThreadMessageHandler.MessageQueue.Clear();
            Action answer = () =>
            {
                ActionInformation check = ThreadMessageHandler.MessageQueue.Dequeue();
                if (check.Action == ActionInformation.Actions.CheckLibraryVersion)
                    check.Data = "sup3"; // the page's supplier, which setSupplierGUID gets through the main window (WPF)
                UpdateManager.CheckVersion(bridge, solritia, check);
            };

            // The SolriTia dataset dates the library later than its installed database, then the same.
            bridge.requestLibraryVersionCheck();
            Assert.Equal("Awaiting", bridge.pollLibraryVersion());
            answer();
            Assert.Equal(new[] { "True", "Undefined" }, new[] { bridge.pollLibraryVersion(), bridge.pollLibraryVersion() });
            solritia.Suppliers.FindByGUID("sup3").DatabaseDate = "2024-01-15";
            bridge.requestLibraryVersionCheck();
            answer();
            Assert.Equal("False", bridge.pollLibraryVersion());

            // The server's latest build, newer than this one, then older.
            foreach (var build in new[] { "99.0.0.0", "1.0.0.0" })
            {
                foreach (var dir in new[] { "solritia", "solritiax86" })
                    _m.WriteFile(Path.Combine(_m.Web, "software/" + dir + "/versioninfo.xml"), "<versioninfo><latestversion><buildnumber>" + build + "</buildnumber></latestversion></versioninfo>");
                bridge.requestSoftwareVersionCheck();
                answer();
                Assert.Equal(build == "99.0.0.0" ? "True" : "False", bridge.pollSoftwareVersion());
            }
        }

        [Fact]
        public void ALibraryUpdateFetchesTheDatabase()
        {
            _m.WriteFile(Path.Combine(_m.Web, "Suppliers/sup1/SupplierData.xml"),
                "<SupplierDataset><Supplier><GUID>sup1</GUID><Name>Supplier 1</Name></Supplier></SupplierDataset>");

            // The metadata, as UpdateSupplierDatabase fetches it.
            Helpers.DownloadSupplierDatabaseCheckFilesNotLocked("sup1", false, true, "tester@users.example", null);
            var ds = new SupplierDataset();
            ds.SafeReadXml(Helpers.GetSupplierDatasetPath("sup1"), ReadXmlExtension.Mode.MStreamEncoded);
            Assert.Contains("\"supplier\":\"sup1\"", File.ReadAllText(Path.Combine(_m.Web, "received", "storeversion.jsonl")));

            // Platforms the user has not installed are not downloaded; an unknown supplier has no database.
            File.WriteAllText(Path.Combine(_m.Data, "Suppliers", "sup1", "InstalledPlatforms.txt"), "_acadRow false\n_revitRow true\n");
            Assert.Equal(new[] { "_acadRow" }, Helpers.GetExcludedPlatforms("sup1"));
            Assert.Throws<Exception>(() => Helpers.DownloadSupplierDatabaseCheckFilesNotLocked("nosuch", false, false, "", null));

            // A supplier installed for the first time is registered for the user; one with BuildUp
            // configurations updates BuildUp first.
            Assert.True(UpdateManager.registerUserDatabase("tester%40users.example", "sup1"));
            Assert.Contains("tester@users.example", File.ReadAllText(Path.Combine(_m.Web, "received", "RegisterUser.jsonl")));
            Assert.False(UpdateManager.IsBuildUpEnabledSupplier("sup1"));
            var files = Path.Combine(_m.Data, "Suppliers", "sup1", "Files");
            Directory.CreateDirectory(Path.Combine(files, "BuildUp"));
            File.WriteAllText(Path.Combine(files, "BuildUp", "DefaultConfigurations.xml"), "");
            Assert.True(UpdateManager.IsBuildUpEnabledSupplier("sup1"));
        }
    }

    [CollectionDefinition("Machine")]
    public class MachineCollection : ICollectionFixture<Machine> { }
}
