using System.Globalization;
using ElreRia;
using Tekla.Structures;
using VeldeVo;
using Xunit;

namespace ProdLib_TeklaExtension.Tests
{
    /// <summary>
    /// A CAD-extension call from the window runs the extension's Execute; the supplier lists; the
    /// host version the window is given.
    /// </summary>
    public class ProgramTests : TeklaSession
    {
        public ProgramTests(Machine machine) : base(machine) { }

        [Fact]
        public void CadExtensionCallRunsTheExtensionsExecute()
        {
            // The handler hands the result to MainWindow.UpdateExtensionCallData, a WPF window's
            // member that Mono cannot load; this is the part beneath it.
            var call = new ExtensionCallData { DllFilePath = typeof(Extension).Assembly.Location, Parameters = "width=20", CADSoftware = ConstsAndEnums.CADSoftware.Tekla };

            // The expected string is what Extension.Execute below returns for these Parameters, so
            // the call has to reach that class through the assembly named in DllFilePath, which is
            // this test assembly.
            Assert.Equal("ran width=20", ExtensionsTools.LaunchCADExtension(call));
        }

        [Theory]
        [InlineData("2018i", "2018.1")]
        [InlineData("2017 SR1", "2017.0")]
        public void TeklaVersionBecomesANumber(string version, string number)
        {
            TeklaStructuresHost.ProgramVersion = version;
            // InvariantCulture keeps the decimal separator a dot on any machine, so the number
            // compares as text.
            Assert.Equal(number, Program.GetTeklaVersion().ToString(CultureInfo.InvariantCulture));
        }

        [Fact]
        public void SupplierListsHoldTheTeklaSuppliers()
        {
            var solritia = new SolriTiaDataset();
            // The catalogue holds Beta (Tekla), Acad (AutoCAD only), Alpha (both platforms) and
            // Pre (Tekla, preinstalled).
            AddSupplier(solritia, "s_beta", "Beta", ConstsAndEnums.CADSoftware.Tekla, false);
            AddSupplier(solritia, "s_acad", "Acad", ConstsAndEnums.CADSoftware.AutoCAD, false);
            // CADPlatforms is a flags value, so Alpha carries the Tekla bit alongside AutoCAD and
            // is expected among the Tekla suppliers.
            AddSupplier(solritia, "s_alpha", "Alpha", ConstsAndEnums.CADSoftware.Tekla | ConstsAndEnums.CADSoftware.AutoCAD, false);
            AddSupplier(solritia, "s_pre", "Pre", ConstsAndEnums.CADSoftware.Tekla, true);
            solritia.WriteXml(Helpers.GetSolriTiaDatasetPath());
            var installed = new InstalledSuppliersDataset();
            // Only s_beta, s_acad and s_alpha are marked installed; s_pre is absent here and still
            // turns up in _preinstalled through its PreInstalled flag.
            foreach (string supplier in new[] { "s_beta", "s_acad", "s_alpha" })
                installed.InstalledSuppliers.AddInstalledSuppliersRow("i_" + supplier, supplier, 0, "", 0, true, "", "");
            installed.WriteXml(Helpers.GetInstalledSuppliersDatasetPath());
            var custom = new SolriTiaDataset();
            AddSupplier(custom, "c_mine", "Mine", ConstsAndEnums.CADSoftware.Tekla, false);
            custom.WriteXml(Helpers.GetCustomSolriTiaDatasetPath());
            var customInstalled = new InstalledSuppliersDataset();
            var row = (InstalledSuppliersDataset.InstalledSuppliersRow)customInstalled.InstalledSuppliers.NewRow();
            row.GUID = "i_mine";
            row.SupplierGUID = "c_mine";
            customInstalled.InstalledSuppliers.Rows.Add(row);
            customInstalled.WriteXml(Helpers.GetCustomInstalledSuppliersDatasetPath());

            var lists = new SuppliersLists(ConstsAndEnums.CADSoftware.Tekla);

            Assert.True(lists.ReadXml());
            // Beta was added before Alpha, yet Alpha comes first, so the list is expected in name
            // order; Acad is dropped as non-Tekla and Pre goes to its own list.
            Assert.Equal(new[] { "Alpha", "Beta" }, lists._suppliers.ConvertAll(s => s.Name));
            Assert.Equal(new[] { "Pre" }, lists._preinstalled.ConvertAll(s => s.Name));
            Assert.Equal(new[] { "Mine" }, lists._custom.ConvertAll(s => s.Name));
        }

        static void AddSupplier(SolriTiaDataset dataset, string guid, string name, ConstsAndEnums.CADSoftware platforms, bool preinstalled)
        {
            // The row is filled through NewRow, which sets only the columns the lists read; the
            // platform flags are stored as their int value.
            var row = (SolriTiaDataset.SuppliersRow)dataset.Suppliers.NewRow();
            row.GUID = guid;
            row.Name = name;
            row.CADPlatforms = (int)platforms;
            row.PreInstalled = preinstalled;
            dataset.Suppliers.Rows.Add(row);
        }
    }

    /// <summary>A CAD extension, as a supplier ships one in a .dll.</summary>
    public class Extension : ICADExtension
    {
        public string Execute(object commanddata, string parameters)
        {
            // The parameters are echoed back so the test can see they reached the extension;
            // commanddata is not used.
            return "ran " + parameters;
        }
    }
}
