/*
 * Runs UpdateChecker.exe's libraries, software and datafiles jobs against the web service that
 * Machine starts. The tests write the server's files into its web folder, then check what lands in
 * the data folder and which requests the server logged. The fixture is shared, so files written by
 * one test remain for the others.
 */
using System.IO;
using VeldeVo;
using Xunit;

namespace UpdateChecker.Tests
{
    /// <summary>
    /// UpdateChecker.exe as 008 and 016 start it, with each of its jobs, against the web service's
    /// replacement.
    /// </summary>
    public class UpdateCheckerTests : IClassFixture<Machine>
    {
        readonly Machine _m;

        public UpdateCheckerTests(Machine machine)
        {
            _m = machine;
        }

        [Fact]
        public void LibrariesFetchesTheLibraryDatasetWhenMissingOrItsHashDiffers()
        {
            // The library dataset's local copy in the data folder, which the libraries job creates
            // or replaces.
            string local = Path.Combine(_m.Data, "SolriTiaData.xml");
            _m.WriteFile(Path.Combine(_m.Web, "SolriTiaData.xml"), "<SolriTiaDataset><Suppliers><GUID>sup1</GUID><Name>Supplier 1</Name></Suppliers></SolriTiaDataset>");

            // Missing: fetched. The data files are then checked too (the datafiles job).
            string requests;
            // Run first clears older logged requests and then returns only those answered during
            // this run.
            _m.Run("UpdateChecker.exe", "libraries", out requests);
            // The request carries the version string from SolriTiaVersion and asks for
            // storeversion=true.
            Assert.Contains("GET /GetDatabase?supplierguid=SolriTia&version=" + SolriTiaVersion.GetVersionString() + "&storeversion=true", requests);
            Assert.Contains("<Name>Supplier 1</Name>", File.ReadAllText(local));
            Assert.True(File.Exists(Path.Combine(_m.Data, "Addresses.xml")));

            // The same as the server's: its hash matches and it is not fetched again.
            _m.Run("UpdateChecker.exe", "libraries", out requests);
            // Log lines end with the answer's status, so 200 shows the hash file was served.
            Assert.Contains("GET /downloads/prodlib/prodlibdatahash.txt 200", requests);
            Assert.DoesNotContain("/GetDatabase", requests);

            // Another one on the server: fetched again.
            _m.WriteFile(Path.Combine(_m.Web, "SolriTiaData.xml"), "<SolriTiaDataset><Suppliers><GUID>sup1</GUID><Name>Supplier 2</Name></Suppliers></SolriTiaDataset>");
            // The server copy's contents changed, and the job fetches it again.
            _m.Run("UpdateChecker.exe", "libraries", out requests);
            Assert.Contains("/GetDatabase?supplierguid=SolriTia", requests);
            Assert.Contains("<Name>Supplier 2</Name>", File.ReadAllText(local));
        }

        [Fact]
        public void SoftwareFetchesTheLatestVersionFile()
        {
            string info = "<versioninfo><latestversion><buildnumber>4.2.0.0</buildnumber></latestversion></versioninfo>";
            _m.WriteFile(Path.Combine(_m.Web, "software", "solritia", "versioninfo.xml"), info);
            // The same contents are in both folders, so the saved file equals info whichever
            // folder the job reads.
            _m.WriteFile(Path.Combine(_m.Web, "software", "solritiax86", "versioninfo.xml"), info);

            string requests;
            // The software job prints nothing.
            Assert.Equal("", _m.Run("UpdateChecker.exe", "software", out requests));
            Assert.Equal(info, File.ReadAllText(Path.Combine(_m.Data, "LatestSoftwareVersion.xml")));
        }

        [Fact]
        public void DatafilesFetchesTheWebUIFilesAndPrintsTheResult()
        {
            string version = SolriTiaVersion.GetVersionString();
            // Web UI and product files sit under a folder named by the current version string.
            _m.WriteFile(Path.Combine(_m.Web, "standalone_file_updater_version", version, "webUI", "index.html"), "page");
            _m.WriteFile(Path.Combine(_m.Web, "standalone_classifications_updater", "ClassificationData.xml"), "<Classifications />");
            _m.WriteFile(Path.Combine(_m.Web, "standalone_materials_updater_version", version, "Products", "p1.xml"), "<Product />");

            string requests;
            // The job's whole output must be exactly True, with no trailing newline.
            Assert.Equal("True", _m.Run("UpdateChecker.exe", "datafiles", out requests));
            Assert.Equal("page", File.ReadAllText(Path.Combine(_m.Data, "webUI", "index.html")));
        }
    }
}
